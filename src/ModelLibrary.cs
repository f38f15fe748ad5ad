using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NationalInstruments.PinMapFramework.InstrumentLibrary.Utilities;
using NationalInstruments.PinMapFramework.Properties;
using NationalInstruments.PinMapFramework.InstrumentLibrary.ATML;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary
{
    public class ModelLibrary : IModelLibrary
    {
        #region Member Properties

        private string InstalledModelDescriptionDirectory { get; set; }

        private string UserModelDescriptionDirectory { get; set; }

        public string[] GetModelList()
        {
            lock (mModelLibraryLock)
            {
                // A snapshot copy is taken under the lock, so callers can enumerate it while the
                // library refreshes.
                return mModelLibrary.Keys.ToArray();
            }
        }

        #endregion Properties

        #region Member variables

        private readonly Dictionary<string, Model> mModelLibrary
            = new Dictionary<string, Model>(StringComparer.OrdinalIgnoreCase);

        private readonly object mModelLibraryLock = new object();

        /// <summary>
        /// Maps each loaded file path to its last write time, so a refresh reloads only files that
        /// are new or have changed.
        /// </summary>
        private readonly Dictionary<string, DateTime> mInstrumentDescriptionFileDictionary
            = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the instrument library.
        /// </summary>
        ///<exception cref="System.ArgumentException">
        ///<para>* directory does not specify existing directory.</para>
        ///</exception>
        public ModelLibrary()
        {
            InstalledModelDescriptionDirectory = InstrumentLibraryConstants.InstalledModelDescriptionDirectory;
            UserModelDescriptionDirectory = InstrumentLibraryConstants.UserModelDescriptionDirectory;

            RefreshModelLibrary();
        }

        /// <summary>
        /// Initializes the instrument library.
        /// </summary>
        ///<exception cref="System.ArgumentException">
        ///<para>* directory does not specify existing directory.</para>
        ///</exception>
        internal ModelLibrary(string modelDescriptionDirectory)
        {
            InstalledModelDescriptionDirectory = modelDescriptionDirectory;

            RefreshModelLibrary();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Gets the Instrument class associated with the name. The name is not case sensitive.
        /// </summary>
        /// <param name="modelName">The name of a model in the instrument library.</param>
        /// <returns>The Instrument class associated with the given name.</returns>
        ///<exception cref="InstrumentLibraryException">
        /// When <paramref name="modelName"/> is not in the library.
        ///</exception>
        public Model GetModel(string modelName)
        {
            lock (mModelLibraryLock)
            {
                if (!InstrumentModelExists(modelName))
                {
                    throw new InstrumentLibraryException(string.Format(ErrorMessages.ErrorLibraryModelNotFound, modelName));
                }

                // The check and the lookup are under one lock, so a refresh cannot come between them.
                return mModelLibrary[modelName];
            }
        }

        public string[] GetErrorList()
        {
            lock (mModelLibraryLock)
            {
                return this.mModelLibrary.Values
                    .Where(model => model.ContainsErrors)
                    .Select(model => model.GetErrorString())
                    .ToArray();
            }
        }

        public bool ContainsErrors
        {
            get { lock (mModelLibraryLock) { return this.mModelLibrary.Values.Any((model) => model.ContainsErrors); } }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Checks if the instrument library has a model description that has already been loaded.
        /// </summary>
        /// <param name="descriptionName">The name of the model.</param>
        /// <returns>True if library contains the model. False otherwise.</returns>
        internal bool InstrumentModelExists(string descriptionName)
        {
            lock (mModelLibraryLock)
            {
                return mModelLibrary.ContainsKey(descriptionName);
            }
        }

        /// <summary>
        /// Adds a model built from the description unless a model with that name is already in the library.
        /// </summary>
        /// <param name="modelDescription">An instrument model description.</param>
        /// <returns>Always true.</returns>
        public bool TryAddModel(ModelDescription modelDescription)
        {
            lock (mModelLibraryLock)
            {
                // The check uses the model's resolved Name, the key it is added under, which comes
                // from the identification name before the description name.
                Model model = new Model(modelDescription);
                if( ! InstrumentModelExists( model.Name ) )
                {
                    mModelLibrary.Add(model.Name, model);
                }
                // The result is true whether or not the model was added.
                return true;
            }
        }

        /// <summary>
        /// This function returns the list of user-defined ATML Properties for an instrument model.
        /// (Internal Properties are not displayed in this interface, ie: Driver,VisaResourceName)
        /// </summary>
        /// <param name="modelName">The name of the instrument model.</param>
        /// <returns>
        /// Returns an array of property items.
        /// </returns>
        public PropertyItemList[] GetModelUserProperties(string modelName)
        {
            try
            {
                lock (mModelLibraryLock)
                {
                    // A missing model surfaces as KeyNotFoundException from the indexer and is
                    // rethrown as a library error.
                    return mModelLibrary[modelName].GetUserProperties();
                }
            }
            catch (KeyNotFoundException)
            {
                throw new InstrumentLibraryException(string.Format(ErrorMessages.ErrorLibraryModelNotFound, modelName));
            }
        }

        /// <summary>
        /// This method returns the instrumentation reference designator.
        /// </summary>
        /// <param name="modelName">The name of the instrument model.</param>
        /// <returns>
        /// Returns an instrumentation reference designator.
        /// </returns>
        public string GetModelDesignator(string modelName)
        {
            try
            {
                lock (mModelLibraryLock)
                {
                    return mModelLibrary[modelName].Designator;
                }
            }
            catch (KeyNotFoundException)
            {
                throw new InstrumentLibraryException(string.Format(ErrorMessages.ErrorLibraryModelNotFound, modelName));
            }
        }

        public void GetModelCategory(string modelName, out string category, out string subcategory)
        {
            try
            {
                lock (mModelLibraryLock)
                {
                    Model model = mModelLibrary[modelName];
                    category = model.Category;
                    subcategory = model.Subcategory;
                }
            }
            catch (KeyNotFoundException)
            {
                throw new InstrumentLibraryException(string.Format(ErrorMessages.ErrorLibraryModelNotFound, modelName));
            }
        }

        /// <summary>
        /// This method returns a list of port names contained in an instrument model.
        /// </summary>
        /// <param name="modelName">The name of the instrument model.</param>
        /// <returns>
        /// Returns an array of port names defined by the model.
        /// </returns>
        public string[] GetModelPortNames(string modelName)
        {
            try
            {
                lock (mModelLibraryLock)
                {
                    return mModelLibrary[modelName].GetPortNames();
                }
            }
            catch (KeyNotFoundException)
            {
                throw new InstrumentLibraryException(string.Format(ErrorMessages.ErrorLibraryModelNotFound, modelName));
            }
        }

        internal void ClearModelLibrary()
        {
            lock (mModelLibraryLock)
            {
                mModelLibrary.Clear();
            }

            lock (mModelLibraryLock)
            {
                mInstrumentDescriptionFileDictionary.Clear();
            }
        }
        
        internal void RefreshModelLibrary()
        {
            // The installed folder is loaded first so that user files, loaded second with override
            // on, always replace installed models with the same name.
            AddModelDescriptionsFromDirectory(InstalledModelDescriptionDirectory);

            if(UserModelDescriptionDirectory != null)
            {
                AddModelDescriptionsFromDirectory(UserModelDescriptionDirectory, true);
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// This function adds all model descriptions from a given directory and its subdirectories.
        /// </summary>
        /// <param name="modelDirectory">Directory that stores all the Instrument description files.
        /// </param>
        private void AddModelDescriptionsFromDirectory(string modelDirectory, bool alwaysOverrideIfConflict = false)
        {
            if(!Directory.Exists(modelDirectory))
            {
                return;
            }

            foreach (string modelDescriptionFileName in Directory.EnumerateFiles(
                modelDirectory, 
                "*.xml", 
                SearchOption.AllDirectories))
            {
                // A file whose time has changed is removed and reloaded. A deleted file keeps its
                // entry, and its model stays in the library.
                DateTime lastOpenTime = File.GetLastWriteTime(modelDescriptionFileName);

                // Remove from dictionary if the ModelDescription has been updated since it was last opened.
                if(mInstrumentDescriptionFileDictionary.ContainsKey(modelDescriptionFileName) && 
                    mInstrumentDescriptionFileDictionary[modelDescriptionFileName] != lastOpenTime)
                {
                    mInstrumentDescriptionFileDictionary.Remove(modelDescriptionFileName);
                }

                // Only open the model if it's not already loaded based on the dictionary of open files.
                if(!mInstrumentDescriptionFileDictionary.ContainsKey(modelDescriptionFileName))
                {
                    Model model = new Model(modelDescriptionFileName);
                    AddOrReplaceModelInModelLibrary(model, alwaysOverrideIfConflict);

                    // A file is recorded even if it failed to load, so it is not reopened until
                    // its write time changes.
                    mInstrumentDescriptionFileDictionary.Add(modelDescriptionFileName, lastOpenTime);
                }
            }
        }
        
        /// <summary>
        /// This function adds an model to the static model library.
        /// </summary>
        /// <param name="model">An instrument model to add to the model library.
        /// </param>
        private void AddOrReplaceModelInModelLibrary(Model model, bool alwaysOverrideIfConflict = false)
        {
            lock (mModelLibraryLock)
            {
                if (mModelLibrary.TryGetValue(model.Name, out Model existingModel))
                {
                    // Without override, a new model is kept unless the existing model's version is
                    // higher, so equal versions are replaced by the file read later.
                    if (!alwaysOverrideIfConflict && Model.CompareVersion(existingModel, model) > 0) { return; }

                    mModelLibrary.Remove(model.Name);
                }

                mModelLibrary.Add(model.Name, model);
            }
        }

        #endregion // Private methods
    }
}
