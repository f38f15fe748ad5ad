using NationalInstruments.PinMapFramework.InstrumentLibrary.ATML;
using NationalInstruments.PinMapFramework.InstrumentLibrary.ATML.SysDescription;
using NationalInstruments.PinMapFramework.InstrumentLibrary.Utilities;
using NationalInstruments.PinMapFramework.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary
{
    /// <summary>
    /// Represents an instance of a Model that can have a presuggested
    /// port connectivity.
    /// </summary>
    public class Instrument : IInstrument, IInstrumentConfigure, IInstrumentConsumer
    {
        #region Public ReadOnly Fields

        /// <summary>
        /// The name of the driver instrument instance.
        /// </summary>
        public string Name { get; private set; }

        #endregion // Public ReadOnly Fields

        #region Private Fields	
        /// <summary>
        /// The model that this instrument is derived from.
        /// </summary>
        private readonly Model mModel;

        /// <summary>
        /// The collection of external ports connected to this instrument.
        /// </summary>
        private readonly Dictionary<string, HashSet<UniquePort>>
                mExternalPortConnections = new();

        /// <summary>
        /// The list of all User accessible instrument properties.
        /// </summary>
        private readonly Dictionary<string, List<PropertyItem>> mResourceProperties
                = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The System library that is used to preconfigure the Instrument.
        /// </summary>
        private readonly SystemLibrary mSystemLibrary;

        #endregion // Private Fields

        #region Constructor

        /// <summary>
        /// Constructor for Instruments. The constructor takes the instrument name and the parent Model as an argument.
        /// This Constructor can throw an InstrumentLibraryException if there are definition errors.  The Instrument will
        /// initialize its properties based on the model.  If the InstrumentName is in the System Library it will
        /// init the system properties after the model properties.  It is possible that system properties can throw
        /// an exceptions
        /// </summary>
        /// <param name="instrumentName">The name of the instrument being created</param>
        /// <param name="model">The model of the instrument being created</param>
        /// <param name="systemLibrary">
        /// The system library used to configure the instrument at initialization for connected ports and properties.
        ///
        /// If this reference is null the system library wasn't provided at the construction of the 
        /// Instrument object.
        ///
        /// The system library must always be the same object as the Driver Instrument Library that this instrument
        /// exists within.  The library would be provided during construction of the Driver Library.
        /// </param>
        /// <exception cref="InstrumentLibraryPropertyValidationException">
        /// The value '{0}' is not a valid {1}
        /// Or
        /// Thrown when a required input property value is not specified.
        /// </exception>
        /// <exception cref="InstrumentLibraryException">
        /// Thrown when there are errors associated with the specified model.
        /// Or
        /// Thrown when there are errors associated with the system definitions.
        /// Or
        /// Thrown when a configured property is not found.
        /// Or
        /// Thrown when a configured port is not found.
        /// </exception>
        public Instrument(string instrumentName, Model model, SystemLibrary systemLibrary = null)
        {
            // The fields are set before the validation checks, so the error messages can use the
            // instrument's name and model.
            mModel = model;
            Name = instrumentName;
            mSystemLibrary = systemLibrary;

            // A model with definition errors is rejected before any property or port tables are
            // built.
            if (model.ContainsErrors)
            {
                throw new InstrumentLibraryException(String.Format(CultureInfo.CurrentCulture, ErrorMessages.ErrorInstrumentCannotInstantiateModel, instrumentName, model.Name, model.GetErrorString()));
            }
            // A null system library is allowed here, so instruments built directly without a
            // library skip both the system check and the presets.
            if (mSystemLibrary != null && mSystemLibrary.ContainsErrors)
            {
                throw new InstrumentLibraryException(String.Format(CultureInfo.CurrentCulture, ErrorMessages.CannotInstantiateInstrumentDueToErrorsInSystemDefinitions, instrumentName, mSystemLibrary.GetErrorString()));
            }
            // Properties must be initialized before the system values are applied, because
            // SetSystemPropertyValues looks them up in mResourceProperties.
            InitializePropertyLists(mModel);
            // The port table must exist before ConnectSystemPorts runs, otherwise every connection
            // lookup would throw "port does not exist".
            BuildConnectedInstrumentPortDictionary();

            if (mSystemLibrary != null && mSystemLibrary.TryGetInstrument(Name, out InstrumentData systemInstrumentData))
            {
                // Ports are connected before property values are set; any failure in either one
                // aborts construction with an exception.
                ConnectSystemPorts(systemInstrumentData);
                SetSystemPropertyValues(systemInstrumentData);
            }

        }

        /// <summary>
        /// Copy Constructor.  Initializes the Instrument from the name, model and system
        /// library of the source Instrument.
        /// </summary>
        /// <param name="sourceInstrument"></param>
        public Instrument(Instrument sourceInstrument) : this(sourceInstrument.Name, sourceInstrument.mModel, sourceInstrument.mSystemLibrary)
        { }

        #endregion // Constructor

        #region IDriverInstrument Properties

        /// <summary>
        /// Provides a read only common model interface to the underlying Model.
        /// </summary>
        public IModel Model
        {
            get { return mModel; }
        }

        #endregion // IDriverInstrument Properties

        #region Internal Properties

        /// <summary>
        /// Provides a list of user-setable instrument resource properties.
        /// </summary>
        /// <returns>
        /// The array of user-setable instrument resource properties.
        /// </returns>
        internal PropertyItem[] GetInstrumentUserDataPropertyStringArray()
        {
            // Assumes the model's own name is a key, which InitializePropertyLists always adds;
            // properties marked Internal are filtered out.
            return mResourceProperties[mModel.Name].Where(property => property.use != useSelection.Internal).ToArray();
        }
        /// <summary>
        /// Provides a list of user-setable instrument resource properties.
        /// </summary>
        /// <returns>The array of user-setable instrument resource properties.</returns>
        internal PropertyItem[] GetModelResourceUserDataPropertyStringArray(string modelResource)
        {
            return mResourceProperties[modelResource].Where(property => property.use != useSelection.Internal).ToArray();
        }
        /// <summary>
        /// Initializes all of the model and application properties.
        /// </summary>
        /// <param name="model">Source Model for definition</param>
        private void InitializePropertyLists(Model model)
        {
            // The model name is the key for instrument-level properties, so a model resource with
            // the same name (ignoring case) would make Add throw.
            mResourceProperties.Add(model.Name, model.GetModelInstrumentPropertyItemList());
            foreach (string modelResourceName in model.GetModelResourceNames())
            {
                // A resource name repeated with different casing also throws here, because the
                // dictionary ignores case.
                mResourceProperties.Add(modelResourceName, model.GetPropertiesForResource(modelResourceName));
            }
        }

        #endregion // Internal Properties

        #region IDriverInstrument Methods

        /// <summary>
        /// Gets only user-setable instrument properties.  This would be instrument, module, and channel properties that
        /// were not labeled internal.
        /// </summary>
        /// <returns>The array of configurable properties</returns>
        public PropertyItemList[] GetUserProperties()
        {
            List<PropertyItemList> propertyItemLists = new();

            // One entry is returned per resource, including resources whose properties are all
            // internal, which then appear with an empty list.
            foreach (string resourceName in mResourceProperties.Keys)
            {
                PropertyItemList resourceProperties = new(resourceName);
                foreach (PropertyItem propertyItem in mResourceProperties[resourceName])
                {
                    if (propertyItem.use != useSelection.Internal)
                    {
                        // These are the live PropertyItem objects rather than copies, so changes
                        // made through the result affect the instrument.
                        resourceProperties.Properties.Add(propertyItem);
                    }
                }
                propertyItemLists.Add(resourceProperties);
            }
            return propertyItemLists.ToArray();
        }
        /// <summary>
        /// Try to update an instrument property to a new value.
        ///
        /// If no model resource is provided the instrument level properties are searched for a property matching
        /// targetPropertyName.
        ///
        /// Otherwise the properties of the provided model resource are searched for a property matching targetPropertyName.
        /// </summary>
        /// <param name="targetModelResource">The resource name that the target property name is associated with.</param>
        /// <param name="targetPropertyName">The property that you would like to set a new value on.</param>
        /// <param name="targetPropertyValue">The target value that you would like to set to match the property type.</param>
        /// <returns>true if the property  was successfully updated</returns>
        public bool TrySetPropertyValue(string targetModelResource, string targetPropertyName, string targetPropertyValue)
        {
            try
            {
                SetPropertyValue(targetModelResource, targetPropertyName, targetPropertyValue);
                return true;
            }
            catch (InstrumentLibraryException)
            {
                // Only the library's two exception types are turned into false; any other
                // exception from setting a value still propagates.
                return false;
            }
            catch (InstrumentLibraryPropertyValidationException)
            {
                return false;
            }
        }
        /// <summary>
        /// Update an instrument property to a new value.
        ///
        /// If no model resource is provided the instrument level properties are searched for a property matching
        /// targetPropertyName.
        ///
        /// Otherwise the properties of the provided model resource are searched for a property matching
        /// targetPropertyName. If the target property is not found an Instrument Library exception is thrown.
        /// </summary>
        /// <exception cref="InstrumentLibraryException">
        /// Thrown when the model resource or the property is not found.
        /// </exception>
        /// <param name="targetModelResource">The resource name that the target property name is associated with.</param>
        /// <param name="targetPropertyName">The property that you would like to set a new value on.</param>
        /// <param name="targetPropertyValue">The target value that you would like to set to match the property type.</param>
        public void SetPropertyValue(string targetModelResource, string targetPropertyName, string targetPropertyValue)
        {
            // A null or empty resource falls back to the instrument-level properties stored under
            // the model name.
            targetModelResource = string.IsNullOrEmpty(targetModelResource) ? mModel.Name : targetModelResource;
            try
            {
                foreach (PropertyItem property in mResourceProperties[targetModelResource])
                {
                    if (property.NameEquals(targetPropertyName))
                    {
                        // Only the first property whose name matches is set; the StringValue
                        // setter may throw a validation exception for a bad value.
                        property.StringValue = targetPropertyValue;
                        return;
                    }
                }
            }
            // Calling this on a module without that property will through a KeyNotFoundException
            catch (KeyNotFoundException)
            {
                throw new InstrumentLibraryException(
                    String.Format(CultureInfo.CurrentCulture, ErrorMessages.ErrorInstrumentResourceNameNotFound, targetModelResource));
            }
            // This is reached when the resource exists but none of its properties matches the
            // name.
            throw new InstrumentLibraryException(String.Format(CultureInfo.CurrentCulture, ErrorMessages.ErrorInstrumentPropertyNotFound, Name, Model.Name, targetPropertyName));
        }
        /// <summary>
        /// Gets the string value for the specified property.
        /// </summary>
        /// <param name="modelResource">Resource name for the target property</param>
        /// <param name="name">Name of the target property</param>
        /// <param name="propertyValue">Value of the target property, if not found propertyValue will be null</param>
        /// <returns>true if the property was found, false if the property was not found in the instrumentProperties
        /// collection</returns>
        public bool TryGetPropertyValue(string modelResource, string name, out string propertyValue)
        {
            propertyValue = null;
            try
            {
                bool passed = TryGetProperty(modelResource, name, out IPropertyItem value);
                // On a miss the value stays null and false is returned, so callers get null rather
                // than an empty string.
                propertyValue = value is not null ? value.StringValue : null;
                return passed;
            }
            catch (KeyNotFoundException)
            {
                return false;
            }
        }
        /// <summary>
        /// Gets the property specified by the property name.  Checks only the resource 
        /// name provided.
        ///
        /// Null resource names will cause only Model Instrument properties to be searched.
        /// </summary>
        /// <param name="modelResource">Resource name for the target property</param>
        /// <param name="propertyName">Target property name</param>
        /// <param name="propertyItem">The property if it is found.</param>
        /// <returns>True if the property was found, false if the property was not found.</returns>
        public bool TryGetProperty(string modelResource, string propertyName, out IPropertyItem propertyItem)
        {
            propertyItem = null;
            // Uses the same rule as SetPropertyValue: a null or empty resource means the
            // instrument-level properties.
            modelResource = string.IsNullOrEmpty(modelResource) ? Model.Name : modelResource;

            try
            {
                propertyItem = mResourceProperties[modelResource]
                                    .FirstOrDefault(property => property.NameEquals(propertyName));
                // This returns the live property object, not a copy.
                return propertyItem != null;
            }
            catch (KeyNotFoundException)
            {
                // Return false if there are no properties defined for the specified resource.
                return false;
            }
        }

        /// <summary>
        /// Retrieve the user named resource name for a given model resource.
        /// Throws exception if the model resource is not found.
        /// </summary>
        /// <param name="modelResource">A valid model resource</param>
        /// <returns>The resource name value for the resource</returns>
        /// <exception cref="InstrumentLibraryException">Model resource name: {0} cannot be found on this instrument.</exception>
        public string GetResourceName(string modelResource)
        {
            // The explicit check turns an unknown resource into an exception, while a missing
            // "Resource Name" property just returns null.
            if (!mResourceProperties.ContainsKey(modelResource))
            {
                throw new InstrumentLibraryException(
                        String.Format(CultureInfo.CurrentCulture, ErrorMessages.ErrorInstrumentModelResourceNotFound, modelResource));
            }
            TryGetResourceName(modelResource, out string resourceName);
            return resourceName;
        }

        internal bool TryGetResourceName(string modelResource, out string resourceName)
        {
            // The resource's user-assigned name is stored as an ordinary property called "Resource
            // Name".
            return TryGetPropertyValue(modelResource, "Resource Name", out resourceName);
        }
        /// <summary>
        /// Returns an array of port names including the names of the connected 
        /// external ports.  If no external ports are connected port names
        /// are the from the connected model ports.
        /// </summary>
        /// <returns>Array of port names</returns>
        public string[] GetPortNames()
        {
            string[] userPortNames = InstrumentExtension.GetUserDefinedPortNames(this);
            // User-defined names, when any exist, replace the connection-derived names completely.
            if (userPortNames.Any())
                return userPortNames;
            return GetInstrumentPortEndPortNames();
        }

        /// <summary>
        /// Gets the port names of connected instrument ports if not connected uses Model Port names.
        /// </summary>
        /// <returns></returns>
        private string[] GetInstrumentPortEndPortNames()
        {
            List<string> portNames = new();
            foreach (string modelPortName in mModel.GetPortNames())
            {
                InstrumentPort instrumentPort = new(Name, modelPortName);
                // Check to see if the port is connected to any external port
                if (mExternalPortConnections.ContainsKey(instrumentPort.UniquePortIdentifier) && mExternalPortConnections.TryGetValue(instrumentPort.UniquePortIdentifier, out HashSet<UniquePort> connectedPorts) && connectedPorts.Count > 0)
                {
                    // The cast assumes every connection is an InstrumentPort; any other UniquePort
                    // type gives null and then throws when PortName is read.
                    portNames.Add((connectedPorts.Last() as InstrumentPort).PortName);
                }
                else
                {
                    portNames.Add(instrumentPort.PortName);
                }
            }
            return portNames.ToArray();
        }

        /// <summary>
        /// Gets all the model resources, and their resource ports, that are connected to a given instrument port.
        /// Throws an exception if the instrument port is not connected to any model resource.
        /// </summary>
        /// <param name="instrumentPort">The instrument port name</param>
        /// <param name="resource">Array of resources available in the instrument</param>
        /// <param name="resourcePort">Array of resource ports aligned with the available resources</param>
        /// <exception cref="InstrumentLibraryException">
        /// Thrown when the instrument port is not connected.
        /// </exception>
        public void GetModelResourcesConnectedToInstrumentPort(string instrumentPort, out string[] resource, out string[] resourcePort)
        {
            if (!mModel.TryGetResourcesConnectedToInstrumentPort(instrumentPort,  out resource, out resourcePort))
            {
                throw new InstrumentLibraryException(
                    String.Format(CultureInfo.CurrentCulture, ErrorMessages.ErrorInstrumentPortNotConnected,
                    Name, mModel.Name, instrumentPort));
            }
        }


        /// <summary>
        /// Returns an array of model resources that are defined for this instrument.
        /// </summary>
        /// <returns>An array of model resource name strings</returns>
        public string[] GetModelResourceNames()
        {
            return mModel.GetModelResourceNames();
        }

        /// <summary>
        /// This method searches model resources for a resource name property matching the given resource name and
        /// returns copies of the properties of all matching model resources.
        /// </summary>
        /// <param name="resourceName">The instrument resource name</param>
        /// <returns>Array of properties</returns>
        /// <exception cref="InstrumentLibraryException">
        /// Resource name: {0} does not match any user named resource names on this model.
        /// </exception>
        public PropertyItem[] GetPropertiesForResourceName(string resourceName)
        {
            List<string> modelResourceNames = new();
            foreach (string modelResourceName in GetModelResourceNames())
            {
                // The comparison is ordinal and case-sensitive, unlike the case-insensitive
                // dictionary keys.
                if (TryGetResourceName(modelResourceName, out string userResourceName) && userResourceName.Equals(resourceName))
                {
                    modelResourceNames.Add(modelResourceName);
                }
            }
            // A resource name can match several model resources, and their properties are merged
            // into one array.
            if (modelResourceNames.Count == 0)
            {
                throw new InstrumentLibraryException(String.Format(CultureInfo.CurrentCulture, ErrorMessages.ErrorInstrumentResourceNameNotFound, resourceName));
            }
            List<PropertyItem> properties = new();
            foreach (string modelResourceName in modelResourceNames)
            {
                properties.AddRange(GetPropertiesForModelResource(modelResourceName));
            }
            return properties.ToArray();
        }

        /// <summary>
        /// Private helper method for getting the propertyItems from a source list
        /// and copying them to a new array.
        /// </summary>
        /// <param name="sourceList">The list to get PropertyItems from</param>
        /// <returns>A copied array of property items</returns>
        private static PropertyItem[] GetPropertyItemArrayFromPropertyItemList(IEnumerable<PropertyItem> sourceList)
        {
            // Each property is copied, so changes made to the returned items do not affect the
            // instrument.
            return sourceList.Select(property => property.Copy()).ToArray();
        }

        /// <summary>
        /// Gets a copy of all the properties associated with the specified model resource.
        /// </summary>
        /// <param name="modelResource">The name of the model resource containing the properties of interest</param>
        /// <returns>An array of property items for the specified resource</returns>
        /// <exception cref="InstrumentLibraryException">
        /// Model resource: {0} does not exist in this instrument.
        /// </exception>
        public PropertyItem[] GetPropertiesForModelResource(string modelResource)
        {
            try
            {
                return GetPropertyItemArrayFromPropertyItemList(mResourceProperties[modelResource]);
            }
            catch (KeyNotFoundException)
            {
                throw new InstrumentLibraryException(String.Format(CultureInfo.CurrentCulture, ErrorMessages.ErrorInstrumentModelResourceNotFound, modelResource));
            }
        }

        /// <summary>
        /// Retrieves a copy of all the instrument level properties.
        /// </summary>
        /// <returns>A copy of all the instrument resource level properties</returns>
        public PropertyItem[] GetPropertiesForInstrument()
        {
            return GetPropertiesForModelResource(mModel.Name);
        }
        /// <summary>
        /// Builds the initial external port connection table for this instrument.  Called
        /// after the Model has been configured.
        /// </summary>
        private void BuildConnectedInstrumentPortDictionary()
        {
            // This is called from the constructor before any ports are connected, so GetPortNames
            // returns the model port names.
            foreach (string portName in GetPortNames())
            {
                InstrumentPort instrumentPort = new(Name, portName);
                // A duplicate port name would make Add throw and abort construction.
                mExternalPortConnections.Add(instrumentPort.UniquePortIdentifier, new HashSet<UniquePort>());
            }
        }

        /// <summary>
        /// Connects any preconfigured ports for this instrument. Called after the Instrument has been configured.
        /// </summary>
        /// <param name="systemInstrumentData">The System instrument used for configuration.</param>
        private void ConnectSystemPorts(InstrumentData systemInstrumentData)
        {
            foreach (Port port in systemInstrumentData.PortAliases)
            {
                // The alias is wrapped in an InstrumentPort whose first argument is the port name,
                // not the instrument name, and it becomes the name shown by
                // GetInstrumentPortEndPortNames.
                InstrumentPort targetPort = new InstrumentPort(port.instrumentPort, port.portAlias);
                // An alias that names an unknown port throws through GetInstrumentPortConnections
                // and aborts construction.
                ConnectPort(port.instrumentPort, targetPort);
            }
        }

        /// <summary>
        /// Sets the user level properties that are defined by the System configuration.
        /// </summary>
        /// <param name="systemInstrumentData">The system instruments</param>

        private void SetSystemPropertyValues(InstrumentData systemInstrumentData)
        {
            foreach (string propertyOwner in systemInstrumentData.GetPropertyOwnerList())
            {
                foreach (ConfiguredProperty configuredProperty in systemInstrumentData.GetConfiguredProperties(propertyOwner))
                {
                    // Each owner is passed as the model resource, so an unknown owner or property,
                    // or an invalid value, throws from the constructor.
                    SetPropertyValue(propertyOwner, configuredProperty.name, configuredProperty.value);
                }
            }
        }


        #endregion // IDriverInstrument Methods

        #region Internal and Private Methods

        /// <summary>
        /// Provides a list of connected ports for then indicated instrument port.
        /// </summary>
        /// <param name="portName">The instrument port name</param>
        /// <returns>List of connected locations for this port</returns>
        internal UniquePort[] GetConnectedPorts(string portName)
        {
            return GetInstrumentPortConnections(portName).ToArray();
        }
        /// <summary>
        /// Connects a port to the targetPort name
        /// </summary>
        /// <param name="portName">The instrument port</param>
        /// <param name="targetPort">The target port to connect</param>
        internal void ConnectPort(string portName, UniquePort targetPort)
        {
            // Because the connections are a HashSet, connecting the same target twice is a no-op
            // as long as UniquePort defines equality.
            GetInstrumentPortConnections(portName).Add(targetPort);
        }
        /// <summary>
        /// Disconnects a port from the target port name.
        /// </summary>
        /// <param name="portName">The instrument port</param>
        /// <param name="targetPort">The target port</param>
        internal void DisconnectPort(string portName, UniquePort targetPort)
        {
            // Removing a target that is not connected is silently ignored; only an unknown port
            // name throws.
            GetInstrumentPortConnections(portName).Remove(targetPort);
        }

        /// <summary>
        /// Disconnects all ports from a given instrument port.
        /// </summary>
        /// <param name="portName">The instrument port</param>
        internal void DisconnectPort(string portName)
        {
            GetInstrumentPortConnections(portName).Clear();
        }
        /// <summary>
        /// Gets the list of connected locations for a given instrument port.
        /// </summary>
        /// <param name="portName">The instrument port</param>
        /// <returns>List of connected locations unique port identifiers</returns>
        /// <exception cref="InstrumentLibraryException">
        /// Instrument port does not exist on this instrument.  Use port names to get valid instrument ports.
        /// </exception>
        private HashSet<UniquePort> GetInstrumentPortConnections(string portName)
        {
            // Keys are built from the instrument name and port name, and the connection dictionary
            // uses the default case-sensitive comparer, so port casing must match exactly.
            InstrumentPort instrumentPort = new InstrumentPort(Name, portName);
            try
            {
                return mExternalPortConnections[instrumentPort.UniquePortIdentifier];
            }
            catch (KeyNotFoundException)
            {
                throw new InstrumentLibraryException(String.Format(CultureInfo.CurrentCulture, ErrorMessages.ErrorInstrumentPortDoesNotExist, Name, mModel.Name, portName));
            }
        }

        #endregion
    }
}
