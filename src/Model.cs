using NationalInstruments.PinMapFramework.InstrumentLibrary.ATML;
using NationalInstruments.PinMapFramework.InstrumentLibrary.Utilities;
using NationalInstruments.PinMapFramework.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary
{
    /// <summary>
    /// Class to represent an instrument model that is stored in the instrument library.
    /// </summary>
    public class Model : IModel
    {
        #region member variables
        /// <summary>
        /// Copy of the description this model was built from; null when the file could not be read
        /// at all, so every public getter uses null-conditional access.
        /// </summary>
        private readonly ModelDescription mModelDescription;
        private readonly string mFileName;
        private ErrorList mErrorList;
        #endregion

        /// <summary>
        /// Name of the model.
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// Instrumentation Reference Designator for the model.
        /// </summary>
        public string Designator => mModelDescription?.Identification?.designator;

        /// <summary>
        /// Administrative Category of the resource item.
        /// </summary>
        public string Category => mModelDescription?.category;

        /// <summary>
        /// Administrative subcategory of the model item.
        /// </summary>
        public string Subcategory => mModelDescription?.subcategory;

        /// <summary>
        /// Unique identifier used to compare the family to other families.
        /// </summary>
        public string Uuid => mModelDescription?.uuid;

        /// <summary>
        /// Version of the ModelDescription.
        /// </summary>
        public string Version => mModelDescription?.version;

        #region internal member variables and properties
        private readonly NetworkList mModelNetworkList = new NetworkList();

        /// <summary>
        /// Keyed by the model name and by each resource name, compared case-insensitively, so a
        /// resource differing from the model only in case counts as a clash.
        /// </summary>
        private readonly Dictionary<string, List<PropertyItem>> mModelProperties
            = new Dictionary<string, List<PropertyItem>>(StringComparer.OrdinalIgnoreCase);
        #endregion

        #region Constructors and Initialization

        ///<param name="atmlFileName">Fully qualified XML file name that stores the ATML model description.</param>
        ///<exception cref="InstrumentLibraryException">
        ///<para>* When an xml deserialization error occurs such as file not found, under an invalid XML schema etc.</para>
        ///</exception>
        ///<exception cref="InstrumentLibraryException">
        /// When a nonspecific xml deserialization error occurs.
        ///</exception>
        public Model(string atmlFileName)
        {
            mErrorList = new ErrorList();
            mFileName = atmlFileName;
            Name = Path.GetFileNameWithoutExtension(atmlFileName);

            // The first load validates against the schema. On a schema error the file is loaded
            // again without validation so the name and descriptive fields stay usable, but the
            // network and property lists are never built.
            try
            {
                mModelDescription = AtmlFileIO<ModelDescription>.LoadFromXml(atmlFileName, new Utilities.FileStream(), true);
            }
            catch (InstrumentLibraryException atmlError)
            {
                mErrorList.AddAtmlException(atmlFileName, atmlError);
                if (atmlError.SchemaValidationError)
                {
                    try
                    {
                        mModelDescription = AtmlFileIO<ModelDescription>.LoadFromXml(atmlFileName, new Utilities.FileStream(), false);
                        // Name is re-resolved only here, because the file name set above is the
                        // fallback when the unvalidated load also fails.
                        Name = ResolveName();
                    }
                    catch
                    {
                        // Already added error to error list above.
                    }
                }
                // Returning skips Initialize, so a model that failed to load has no networks or
                // properties and is only reported through its error list.
                return;
            }
            catch (InvalidOperationException atmlError)
            {
                // A deserializer failure lands here with no retry; the model keeps the file name
                // as its Name.
                mErrorList.AddAtmlException(atmlFileName, atmlError);
                return;
            }

            // Reached only after a validated load, so Initialize can assume mModelDescription is
            // not null.
            Initialize(atmlFileName);
        }

        /// <summary>
        /// Returns the difference between modelA's version and modelB's version, expressed as an integer.
        /// Returns an integer greater than zero if modelA's version number is greater. 
        /// Returns an integer equal to zero if modelA's version number is the same as modelB's version number. 
        ///	Returns an integer less than zero if modelA's version number is less.
        /// If one of the versions is invalid the function will treat this as the minimum possible version.
        /// </summary>
        /// <param name="modelA"></param>
        /// <param name="modelB"></param>
        /// <returns></returns>
        public static int CompareVersion(Model modelA, Model modelB)
        {
            // An unparsable, null or overflowing version becomes 0.0, so any valid version wins
            // over it. Example: "1.2" against "abc" gives 1.2 against 0.0, a positive result.
            Version versionA;
            Version versionB;

            try     // Valid versions are in the form major.minor.build.revision with integers
            {
                versionA = new Version(modelA.Version);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException)
            {
                versionA = new Version();
            }

            try     // Valid versions are in the form major.minor.build.revision with integers
            {
                versionB = new Version(modelB.Version);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException)
            {
                versionB = new Version();
            }

            return versionA.CompareTo(versionB);
        }

        ///<summary>
        /// Initialize the property lists, and the port network list
        ///</summary>
        internal Model(ModelDescription modelDescription)
        {
            mErrorList = new ErrorList();
            // The description is copied so that later changes by the caller do not reach this
            // model.
            mModelDescription = modelDescription.Copy();
            // No file name exists here, so errors found while building properties are recorded
            // with an empty file name.
            Initialize(string.Empty);
        }

        /// <summary>
        /// The order matters: Name must be resolved first because it is the key for the model's own
        /// property list.
        /// </summary>
        private void Initialize(string atmlFileName)
        {
            Name = ResolveName();
            ExtractInstrumentNetworkList();
            InitializePropertyLists(atmlFileName);
        }
        #endregion

        #region Methods related to model resource properties

        /// <summary>
        /// Checks if the model has loading or validation errors.
        /// </summary>
        internal bool ContainsErrors => mErrorList.HasErrors;

        internal string GetErrorString()
        {
            return mErrorList.ErrorText;
        }

        private void InitializePropertyLists(string atmlFileName)
        {
            // Add the model properties prefixed by model name.
            mModelProperties.Add(Name, GetModelInstrumentPropertyItemList());

            // Add the resource properties prefixed by resource name.
            string[] modelResourceNames = GetModelResourceNames();
            if (modelResourceNames != null)
            {
                foreach(string resourceName in modelResourceNames)
                {
                    // The same comparer as the dictionary is used, so a case-only match with the
                    // model name is reported instead of being treated as a resource.
                    if(mModelProperties.Comparer.Equals(Name, resourceName))
                    {
                        string errorMessage = string.Format(ErrorMessages.ErrorModelAndModelResourceCannotHaveSameName, Name);
                        mErrorList.AddAtmlError(atmlFileName, errorMessage);
                    }
                    else if (mModelProperties.ContainsKey(resourceName))
                    {
                        // On a duplicate resource name, only the first one keeps its properties;
                        // later ones are recorded as errors.
                        string errorMessage = string.Format(ErrorMessages.ErrorModelResourcesCannotHaveSameName, Name, resourceName);
                        mErrorList.AddAtmlError(atmlFileName, errorMessage);
                    }
                    else
                    {
                        mModelProperties.Add(resourceName, GetPropertiesForResource(resourceName));
                    }
                }
            }
        }

        /// <summary>
        /// Gets the property with the associated name.
        /// </summary>
        /// <param name="modelResource">Either the model name or a model resource name.  If it is either empty or null the model name is used.</param>
        /// <param name="propertyName">The name of the property.  Can not be empty or null.</param>
        /// <param name="propertyItem">The PropertyItem associated with the name.</param>
        /// <returns><c>true</c> if a match was found, <c>false</c> otherwise.</returns>
        public bool TryGetProperty(string modelResource, string propertyName, out IPropertyItem propertyItem)
        {
            propertyItem = null;

            // A null or empty resource means the model's own properties.
            modelResource = string.IsNullOrEmpty(modelResource) ? Name : modelResource;

            if(mModelProperties.TryGetValue(modelResource, out List<PropertyItem> propertyList))
            {
                // Only the first property whose name matches is returned.
                propertyItem = propertyList?.FirstOrDefault(property => property.NameEquals(propertyName));
            }

            return propertyItem != null;
        }

        private string ResolveName()
        {
            // Prefer the optional model name in the identification section unless it's null.
            if (mModelDescription.Identification?.ModelName != null)
            {
                return mModelDescription.Identification.ModelName;
            }

            // Handle cases where the model name doesn't exist.
            return mModelDescription.name ?? mFileName;
        }

        /// <summary>
        /// Reads the property list of the instrument model description.
        /// </summary>
        /// <returns>
        /// Returns a collection of PropertyItems.
        /// </returns>
        internal List<PropertyItem> GetModelInstrumentPropertyItemList()
        {
            List<PropertyItem> propertyItems = new List<PropertyItem>();

            // This is to get rid of the null reference warning
            if (mModelDescription?.Properties != null)
            {
                propertyItems.AddRange(mModelDescription.Properties.Select(property => property.Copy()));
            }

            return propertyItems;
        }

        /// <summary>
        /// This function returns the list of user-defined/Required ATML Properties for an instrument model.
        /// (Internal Properties are not displayed in this interface, ie: Driver,VisaResourceName)
        /// </summary>
        /// <returns>
        /// Returns an array of PropertyItems.
        /// </returns>
        internal PropertyItemList[] GetUserProperties()
        {
            List<PropertyItemList> userSettings = new List<PropertyItemList>();

            // Add model properties first
            PropertyItemList modelPropertyItemList = new PropertyItemList(Name);

            // Internal properties are left out, and each one kept is a copy, so callers cannot
            // change the stored description.
            if (mModelDescription?.Properties != null)
            {
                foreach (PropertyItem modelProperty in mModelDescription.Properties)
                {
                    if (modelProperty.use != useSelection.Internal)
                    {
                        modelPropertyItemList.Properties.Add(modelProperty.Copy());
                    }
                }
            }

            userSettings.Add(modelPropertyItemList);

            // No resource properties
            if (mModelDescription?.Resources?.ModelResource == null)
            {
                return userSettings.ToArray();
            }

            foreach (ModelResourceItem resource in mModelDescription.Resources.ModelResource)
            {
                PropertyItemList resourcePropertyItemList = new PropertyItemList(resource.name);
                // A resource with a ResourceName gets a synthetic required "Resource Name" string
                // property placed in front of its own properties.
                if (resource.ResourceName != null)
                {
                    StringProperty resourceName = new StringProperty
                    {
                        Name = "Resource Name",
                        Value = resource.ResourceName,
                        use = useSelection.Required,
                    };
                    resourcePropertyItemList.Properties.Add(resourceName);
                }

                if (resource.Properties != null)
                {
                    foreach (PropertyItem resourceProperty in resource.Properties)
                    {
                        if (resourceProperty.use != useSelection.Internal)
                        {
                            resourcePropertyItemList.Properties.Add(resourceProperty.Copy());
                        }
                    }
                }

                userSettings.Add(resourcePropertyItemList);
            }

            return userSettings.ToArray();
        }

        /// <summary>
        /// Gets a list of port names contained in the model.
        /// </summary>
        /// <returns>An array of strings.</returns>
        public string[] GetPortNames()
        {
            // Perferred ports are those defined by SetResourcePortNames extension, if it is used at all.
            string[] definedPortNames = this.GetUserDefinedPortNames();
            // User-defined port names, when there are any, fully replace the ports declared in the
            // description.
            if (definedPortNames.Any()) return definedPortNames;

            return mModelDescription?.GetPortNames();
        }

        internal bool TryGetResourcesConnectedToInstrumentPort(string instrumentPort, out string[] resource, out string[] resourcePort)
        {
            return mModelNetworkList.GetResourcesAssociatedWithInstrumentPort(instrumentPort, out resource, out resourcePort);
        }

        /// <summary>
        /// Gets the list of resource names contained in the model.
        /// </summary>
        /// <returns>Array of resource names.</returns>
        internal string[] GetModelResourceNames()
        {
            return mModelDescription?.GetModelResourceNames() ?? Array.Empty<string>();
        }

        /// <summary>
        /// Gets the list of properties of a resource contained in the model.
        /// </summary>
        /// <returns>List of property items.</returns>
        internal List<PropertyItem> GetPropertiesForResource(string modelResource)
        {
            List<PropertyItem> propertyItems = new List<PropertyItem>();

            // The resource list must not be null here, because foreach over null throws. The only
            // caller passes names taken from that same list.
            foreach(ModelResourceItem resource in mModelDescription?.Resources?.ModelResource)
            {
                if(resource.NameEquals(modelResource))
                {
                    if (resource.ResourceName != null)
                    {
                        StringProperty resourceName = new StringProperty
                        {
                            Name = "Resource Name",
                            Value = resource.ResourceName,
                            use = useSelection.Required,
                            RegularExpression = new RegularExpression() { Value = @"^(?!\s*$).+" },
                        };
                        propertyItems.Add(resourceName);
                    }

                    if(resource.Properties != null)
                    {
                        propertyItems.AddRange(resource.Properties.Select(property => property.Copy()));
                    }

                    return propertyItems;
                }
            }

            // Reached when no resource matches the name, which the constructor path avoids by
            // passing names from GetModelResourceNames.
            throw new InstrumentLibraryException(string.Format(ErrorMessages.ErrorInstrumentModelResourceNotFound, modelResource));
        }
        #endregion
        
        #region Methods relating to model network list

        /// <summary>
        /// Reads the NetworkList in the instruments model description, and initializes the instruments model network
        /// list.
        /// </summary>
        private void ExtractInstrumentNetworkList()
        {
            if(mModelDescription.NetworkList == null)
            {
                return;
            }

            // The following block gets the information out of all the networks in the model file network list
            // and gives the network list class the necessary data to create the internal connectivity graph
            foreach (Network networkItem in mModelDescription.NetworkList)
            {
                List<AtmlPort> networkEdges = new List<AtmlPort>();
                foreach (NetworkNode nodeIter in networkItem.Node)
                {                    
                    // A node whose path fails validation is dropped from its network and an error
                    // is recorded, so the network is still added with the remaining ports.
                    AtmlPathConverter pathConverter = new AtmlPathConverter(nodeIter.Path.Value);
                    if(AtmlPathValidates(pathConverter))
                    {
                        networkEdges.Add(pathConverter.InterfacePort);
                    }
                }
                mModelNetworkList.AddInterfaceList(networkEdges);
            }
        }

        private bool AtmlPathValidates(AtmlPathConverter atmlPathConverter)
        {            
            switch(atmlPathConverter.PathTypeValue)
            {
                case AtmlPathConverter.PathType.InstrumentPort:
                    AtmlInstrumentPort instrumentPort = (AtmlInstrumentPort)atmlPathConverter.InterfacePort;

                    // The port name must match a declared port exactly, because Contains uses
                    // case-sensitive string equality.
                    if(!ValueExistsInList(instrumentPort.PortName, mModelDescription?.GetPortNames()))
                    {
                        mErrorList.AddError(string.Format(ErrorMessages.ErrorModelInstrumentPortDoesNotExist, Name, instrumentPort.PortName, atmlPathConverter.SourcePath.Trim()));
                        return false;
                    }
                    break;

                case AtmlPathConverter.PathType.ResourcePort:
                     AtmlResourcePort resourcePort = (AtmlResourcePort)atmlPathConverter.InterfacePort;

                    if(!ValueExistsInList(resourcePort.ResourceName, GetModelResourceNames()))
                    {
                        mErrorList.AddError(string.Format(ErrorMessages.ErrorModelDoesNotContainResource, Name, resourcePort.ResourceName, atmlPathConverter.SourcePath.Trim()));
                        return false;
                    }

                    // The resource's existence is checked first, so the port lookup only runs for
                    // a known resource.
                    if (!ValueExistsInList(resourcePort.PortName, mModelDescription.GetResourcePortNames(resourcePort.ResourceName)))
                    {
                        mErrorList.AddError(string.Format(ErrorMessages.ErrorModelResourcePortDoesNotExist, Name, resourcePort.ResourceName, resourcePort.PortName, atmlPathConverter.SourcePath.Trim()));
                        return false;
                    }
                    break;

                // Any other path type is accepted without being checked.
                default:
                    break;
            }

            return true;
        }

        private static bool ValueExistsInList(string value, string[] valueList)
        {
            // A null list means nothing can match.
            return valueList != null && valueList.Contains(value);
        }
        #endregion
    }
}
