/*
 * Declares two instrument contracts built on IInstrument: one reads and writes user properties as
 * strings keyed by model resource and name, the other looks up resource names, model resources and
 * their properties.
 */
using NationalInstruments.PinMapFramework.InstrumentLibrary.ATML;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary
{
    public interface IInstrumentConfigure : IInstrument
    {
        PropertyItemList[] GetUserProperties();
        /// <summary>
        /// Reports its outcome through the bool return, unlike SetPropertyValue.
        /// </summary>
        bool TrySetPropertyValue(string modelResource, string name, string propertyValue);
        void SetPropertyValue(string modelResource, string name, string propertyValue);
    }

    public interface IInstrumentConsumer : IInstrument
    {
        string GetResourceName(string modelResource);

        string[] GetModelResourceNames();

        PropertyItem[] GetPropertiesForResourceName(string resourceName);

        PropertyItem[] GetPropertiesForModelResource(string modelResource);

        PropertyItem[] GetPropertiesForInstrument();

        /// <summary>
        /// Returns both arrays through out parameters rather than a return value.
        /// </summary>
        void GetModelResourcesConnectedToInstrumentPort(string instrumentPort, out string[] modelResource, out string[] resourcePort);
    }
}
