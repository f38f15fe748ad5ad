/*
 * Holds a system's instrument data keyed by instrument name, refusing a second entry under a name
 * already present and letting callers look entries up by name.
 */
using NationalInstruments.PinMapFramework.InstrumentLibrary.ATML.SysDescription;
using NationalInstruments.PinMapFramework.InstrumentLibrary.Utilities;
using NationalInstruments.PinMapFramework.Properties;
using System.Collections.Generic;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary
{
    internal class SystemInstrumentsLibrary
    {
        /// <summary>
        /// Uses the default string comparer, so names match case-sensitively, unlike the
        /// case-insensitive model dictionary.
        /// </summary>
        private Dictionary<string, InstrumentData> mSystemInstrumentsData = new Dictionary<string, InstrumentData>();

        public void Add(InstrumentData instrumentData)
        {
            // Checking first turns a duplicate name into an InstrumentLibraryException with a
            // library message rather than the ArgumentException that Dictionary.Add throws.
            if (InstrumentExists(instrumentData.instrumentName))
            {
                throw new InstrumentLibraryException(string.Format(ErrorMessages.ErrorSystemContainsDuplicateInstrumentName, instrumentData.instrumentName));
            }

            mSystemInstrumentsData.Add(instrumentData.instrumentName, instrumentData);
        }

        public bool TryGetInstrument(string instrumentName, out InstrumentData instrumentData)
        {
            return mSystemInstrumentsData.TryGetValue(instrumentName, out instrumentData);
        }

        private bool InstrumentExists(string instrumentName)
        {
            return mSystemInstrumentsData.ContainsKey(instrumentName);
        }
    }
}
