using NationalInstruments.PinMapFramework.InstrumentLibrary.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary
{
    /// <summary>
    /// Holds the networks of a model, each a list of ports wired together. Networks that share a port
    /// are joined, so together they form the model's connectivity graph.
    /// </summary>
    internal class NetworkList
    {
        #region member variables
        private readonly List<List<AtmlPort>> mNetworks = new List<List<AtmlPort>>();
        #endregion

        /// <summary>
        /// Adds one network whose ports are wired together.
        /// </summary>
        /// <param name="interfaceList">The ports of the network.</param>
        internal void AddInterfaceList(List<AtmlPort> interfaceList)
        {
            mNetworks.Add(new List<AtmlPort>(interfaceList));
        }

        /// <summary>
        /// Gets every resource port that the instrument port reaches through the networks.
        /// </summary>
        /// <param name="instrumentPort">The instrument port name.</param>
        /// <param name="resource">The model resource of each reached port.</param>
        /// <param name="resourcePort">The reached resource ports, aligned by index with <paramref name="resource"/>.</param>
        /// <returns><c>true</c> if the instrument port reaches at least one resource port, <c>false</c> otherwise.</returns>
        internal bool GetResourcesAssociatedWithInstrumentPort(string instrumentPort, out string[] resource, out string[] resourcePort)
        {
            List<AtmlPort> reachedPorts = new List<AtmlPort> { new AtmlInstrumentPort(instrumentPort) };
            List<List<AtmlPort>> remainingNetworks = new List<List<AtmlPort>>(mNetworks);

            // Each pass joins every remaining network that shares a port with those reached so far,
            // until no network is left to join.
            bool joinedNetwork = true;
            while (joinedNetwork)
            {
                List<List<AtmlPort>> joinedNetworks = remainingNetworks
                    .Where(network => network.Any(port => reachedPorts.Any(reached => PortsAreEqual(port, reached))))
                    .ToList();
                foreach (List<AtmlPort> network in joinedNetworks)
                {
                    remainingNetworks.Remove(network);
                    foreach (AtmlPort port in network)
                    {
                        if (!reachedPorts.Any(reached => PortsAreEqual(port, reached)))
                            reachedPorts.Add(port);
                    }
                }
                joinedNetwork = joinedNetworks.Count > 0;
            }

            AtmlResourcePort[] resourcePorts = reachedPorts.OfType<AtmlResourcePort>().ToArray();
            resource = resourcePorts.Select(port => port.ResourceName).ToArray();
            resourcePort = resourcePorts.Select(port => port.PortName).ToArray();
            return resourcePorts.Length > 0;
        }

        /// <summary>
        /// Two ports are the same when their port names, and the resource names of resource ports, are equal.
        /// </summary>
        private static bool PortsAreEqual(AtmlPort portA, AtmlPort portB)
        {
            return portA.PortName == portB.PortName
                && (portA as AtmlResourcePort)?.ResourceName == (portB as AtmlResourcePort)?.ResourceName;
        }
    }
}
