/*
 * Adds extension helpers: a case-insensitive ordinal string comparison, and port-name lookups for
 * models and instruments. Both lookups pass their user property lists to one shared routine, which
 * collects every port name listed in PortListProperty items.
 */
using System;
using System.Linq;
using NationalInstruments.PinMapFramework.InstrumentLibrary.ATML;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary
{
    public static class StringExtension
    {
        internal static bool EqualsOrdinalIgnoreCase(this string objA, string objB)
        {
            return string.Equals(objA, objB, StringComparison.OrdinalIgnoreCase);
        }
    }

    public static class ModelExtension
    {
        internal static string[] GetUserDefinedPortNames(this Model model)
        {
            return CommonFunctionality.GetPortNamesFromPortListProperties(model.GetUserProperties());
        }
    }

    public static class InstrumentExtension
    {
        internal static string[] GetUserDefinedPortNames(this Instrument instrument)
        {
            return CommonFunctionality.GetPortNamesFromPortListProperties(instrument.GetUserProperties());
        }
    }

    internal static class CommonFunctionality
    {
        /// <summary>
        /// Null input gives an empty array. Otherwise the property lists are flattened and only
        /// PortListProperty items are kept, so their port names come out in list order with
        /// duplicates kept.
        /// </summary>
        internal static string[] GetPortNamesFromPortListProperties(PropertyItemList[] propertyItemLists)
        {
            return propertyItemLists == null
                ? new string[0]
                : propertyItemLists
                    .SelectMany(propertyItemList => propertyItemList.Properties)
                    .OfType<PortListProperty>()
                    .SelectMany(propertyItem => propertyItem.PortNames)
                    .ToArray();
        }
    }
}
