using NationalInstruments.PinMapFramework.InstrumentLibrary.Utilities;
using NationalInstruments.PinMapFramework.Properties;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary
{
    /// <summary>
    /// The Pin Map library is used to store Instrument data and provide programmatic 
    /// access to instruments. The Instrument Library is caseinsensitive, so instrument
    /// names must be unique when ignoring case.
    ///  
    /// Represents a Driver instrument library that has models and instruments.
    ///  
    /// Driver Instrument Library Limitations:
    ///  
    /// ClearInstrumentLibrary() only clears instrument instances, all model or system descriptions 
    /// have to be removed manually.
    /// </summary>
    public class InstrumentLibrary : IInstrumentLibrary
    {
        #region Member Fields

        private ModelLibrary mModelLibrary;
        private SystemLibrary mSystemLibrary;
        
        /// <summary>
        /// The Driver instrument instance library.
        /// </summary>
        private readonly Dictionary<string, Instrument> mInstrumentInstanceLibrary = new(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// The library lock that is used to synchronize read/write access to the library.
        /// </summary>
        private readonly Object mInstanceLibraryLock = new();

        #endregion // Member Fields

        #region Constructor
        
        /// <summary>
        /// Constructor for Instrument Library
        /// </summary>
        /// <param name="modelLibrary">The required library of Model definitions</param>
        /// <param name="systemLibrary">Optional library of System Hookups</param>
        public InstrumentLibrary(ModelLibrary modelLibrary, SystemLibrary systemLibrary = null)
        {
            mModelLibrary = modelLibrary;
            // With no system library given, an empty one built from the same model library is
            // used, so every instrument gets a non-null system library and its error checks and
            // preset lookups always run.
            mSystemLibrary = systemLibrary ?? new SystemLibrary(modelLibrary, null);
        }

        #endregion // Constructor

        #region IInstrumentLibrary Methods

        /// <summary>
        /// Verifies that no instrument exists with the given name and creates
        /// a new instance of the instrument.
        /// </summary>
        /// <param name="modelName">The name of the model instrument type</param>
        /// <param name="instrumentName">The name of the specific instrument instance</param>
        /// <returns>A new instrument instance</returns>
        /// <exception cref="InstrumentLibraryException">
        /// An instrument is already defined in the library with the specified name.
        /// </exception>
        public Instrument CreateInstrument(string modelName, string instrumentName)
        {
            // The existence check and the insert run under one lock, so two threads cannot both
            // pass the check and then race to add the same name.
            lock (mInstanceLibraryLock)
            {
                // Throw an error if there is already an instrument defintion with
                // this name.
                if (InstrumentExists(instrumentName))
                {
                    // Names are compared ignoring case, so "Dmm1" is rejected when "DMM1" already
                    // exists.
                    throw new InstrumentLibraryException(String.Format(CultureInfo.CurrentCulture, ErrorMessages.ErrorLibraryDefinitionAlreadyExists, instrumentName));
                }

                // The instrument is built before it is added, so if the model lookup or the
                // constructor throws, the registry is left unchanged.
                Instrument createdInstrument = new(
                            instrumentName,
                            mModelLibrary.GetModel(modelName),
                            mSystemLibrary);

                // The name is stored exactly as given, and lookups still match any casing because
                // of the dictionary's comparer.
                mInstrumentInstanceLibrary.Add(instrumentName, createdInstrument);
                return createdInstrument;
            }
        }

        /// <summary>
        /// If the library contains an instrument with the given name, removes the instrument from the library.
        /// </summary>
        /// <param name="instrumentName">The name of the instrument to remove.</param>
        /// <exception cref="InstrumentLibraryException">
        /// No instrument is defined in the library with the name {0}.
        /// </exception>
        public void RemoveInstrument(string instrumentName)
        {
            // The check and the remove share one lock, so the name cannot disappear between them
            // and the thrown error always matches the state.
            lock (mInstanceLibraryLock)
            {
                // Remove the instrument if there is an instrument defintion with
                // this name, otherwise throw an error.
                if (InstrumentExists(instrumentName))
                {
                    // Removing the entry only unregisters the name; callers that still hold the
                    // instrument can keep using it.
                    mInstrumentInstanceLibrary.Remove(instrumentName);
                    return;
                }
                else
                {
                    // Removing a name that is not registered throws instead of being ignored, so
                    // callers that want idempotent removal have to check first.
                    throw new InstrumentLibraryException(String.Format(CultureInfo.CurrentCulture, ErrorMessages.ErrorLibraryInstrumentNotFound, instrumentName));
                }
            }
        }
        /// <summary>
        /// Gets the names of all instruments currently defined by this library.
        /// </summary>
        /// <returns>An array of instrument names.</returns>
        public string[] GetInstrumentNames()
        {
            lock (mInstanceLibraryLock)
            {
                // The keys are copied into an array while the lock is held, so callers can iterate
                // it while other threads change the registry.
                return mInstrumentInstanceLibrary.Keys.ToArray();
            }
        }
        /// <summary>
        /// Verifies whether a driver instrument definition exists in the library with
        /// the given name.
        /// </summary>
        /// <param name="instanceName">The name of the instrument instance</param>
        /// <returns>True if the instrument with the given name already exists</returns>
        internal bool InstrumentExists(string instanceName)
        {
            // The lock is re-entrant on the same thread, so this can be called from
            // CreateInstrument and RemoveInstrument while they already hold it.
            lock (mInstanceLibraryLock)
            {
                return mInstrumentInstanceLibrary.ContainsKey(instanceName);
            }
        }
        /// <summary>
        /// Attempts to retrieve an instance of the driver instrument 
        /// with the given name.</summary>
        /// <param name="instanceName">The name given to the instrument</param>
        /// <param name="instrumentInstance">The Driver instrument instance.</param>
        /// <returns>
        /// True if the instrument was found, otherwise false.
        /// </returns>
        public bool TryGetInstrument(string instanceName, [MaybeNullWhen(false)] out IInstrument instrumentInstance)
        {
            lock (mInstanceLibraryLock)
            {
                // The concrete Instrument is read into a temporary and then assigned to the
                // interface-typed out parameter, because out parameters cannot be covariant.
                bool result = mInstrumentInstanceLibrary.TryGetValue(instanceName, out Instrument instrument);
                instrumentInstance = instrument;
                return result;
            }
        }
        /// <summary>
        /// Gets the Driver Instrument with the given resource name.
        /// </summary>
        /// <param name="instrumentName">The instrument instance name</param>
        /// <returns>Returns an instance of the instrument with instrumentName</returns>
        /// <exception cref = "InstrumentLibraryException" >
        /// No instrument is defined in the library
        /// with the name {0}.
        /// </exception>
        public Instrument this[string instrumentName]
        {
            get
            {
                lock (mInstanceLibraryLock)
                {
                    // Unlike TryGetInstrument, the indexer throws the library exception on a
                    // missing name instead of returning a flag.
                    if (mInstrumentInstanceLibrary.TryGetValue(instrumentName, out Instrument value))
                    {
                        return value;
                    }
                    else
                    {
                        throw new
                            InstrumentLibraryException(String.Format(CultureInfo.CurrentCulture, ErrorMessages.ErrorLibraryInstrumentNotFound, instrumentName));
                    }
                }
            }
        }

        /// <summary>
        /// Provides the driver model designator based on the driver type ID.
        /// </summary>
        /// <param name="modelName">The model type ID</param>
        /// <returns>The model designator</returns>
        /// <exception cref="InstrumentLibraryException">
        /// Thrown when there is no model definition with the given model name.
        /// </exception>
        public string GetModelDesignator(string modelName)
        {
            try
            {
                // Only a KeyNotFoundException from the model lookup is turned into the library
                // exception; any other exception passes through unchanged.
                return mModelLibrary.GetModel(modelName).Designator;
            }
            catch (KeyNotFoundException)
            {
                // Throw library exception
                throw new InstrumentLibraryException(String.Format(CultureInfo.CurrentCulture, ErrorMessages.ErrorLibraryModelNotFound, modelName));
            }
        }
        /// <summary>
        /// Provides the list of final ports for a given driver model.
        ///
        /// Throws an InstrumentLibraryException if there is no model with the given name.
        /// </summary>
        /// <param name="modelName">The model name</param>
        /// <returns>The names of the front panel ports that are exposed by the
        /// instrument. </returns>
        /// <exception cref="InstrumentLibraryException">
        /// Thrown when there is no model definition with the given model name.
        /// </exception>
        public string[] GetModelPortNames(string modelName)
        {
            try
            {
                // These are the model's own port names, with no instrument connections or aliases
                // applied.
                return mModelLibrary.GetModel(modelName).GetPortNames();
            }
            catch (KeyNotFoundException)
            {
                // Throw library exception
                throw new InstrumentLibraryException(String.Format(CultureInfo.CurrentCulture, ErrorMessages.ErrorLibraryModelNotFound, modelName));
            }
        }
        /// <summary>
        /// Clears the library removing all instruments. Model and System Descriptions
        /// will need to be removed manually.
        /// </summary>
        public void ClearInstrumentLibrary()
        {
            lock (mInstanceLibraryLock)
            {
                // Only instrument instances are cleared; the model and system libraries keep their
                // contents.
                mInstrumentInstanceLibrary.Clear();
            }
        }
        #endregion // IInstrumentLibrary Methods
    }
}
