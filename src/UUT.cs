/*
 * Wraps a UUT description read from an ATML XML file and exposes its name, UUID, version and
 * physical interface port names. Loading from a file goes through AtmlFileIO with schema
 * validation enabled.
 */
using NationalInstruments.PinMapFramework.InstrumentLibrary.ATML;
using NationalInstruments.PinMapFramework.InstrumentLibrary.Utilities;
using System.Collections.Generic;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary
{
    internal class UUT
    {
        private readonly UUTDescription14 mUutDescription;

        public string Name => mUutDescription.name;
        public string Uuid => mUutDescription.uuid;
        public string Version => mUutDescription.version;

        public UUT(UUT source) : this(source.mUutDescription)
        {
        }

        public UUT(string atmlFileName) : this(AtmlFileIO<UUTDescription14>.LoadFromXml(atmlFileName, new FileStream()))
        {
        }

        internal UUT(UUTDescription14 uutDescription)
        {
            mUutDescription = uutDescription;
        }

        /// <summary>
        /// Interface entries that are not PhysicalInterfacePorts are skipped. Port names from all
        /// matching entries are appended in document order, with duplicates kept.
        /// </summary>
        public string[] GetPortList()
        {
            var portList = new List<string>();
            foreach (object item in mUutDescription.Interface)
            {
                var physicalInterfacePorts = item as PhysicalInterfacePorts;

                if (physicalInterfacePorts != null)
                {
                    foreach (PhysicalInterfacePortsPort port in physicalInterfacePorts.Port)
                    {
                        portList.Add(port.name);
                    }
                }
            }
            return portList.ToArray();
        }
    }
}
