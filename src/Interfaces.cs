namespace NationalInstruments.PinMapFramework.InstrumentLibrary
{
    /// <summary>
    /// An instrument of the instrument library. Cast it to <see cref="IInstrumentConfigure"/> to set its
    /// properties, or to <see cref="IInstrumentConsumer"/> to read its resources, properties and ports.
    /// </summary>
    public interface IInstrument
    {
    }

    /// <summary>
    /// A read only view of an instrument model.
    /// </summary>
    public interface IModel
    {
        /// <summary>
        /// Name of the model.
        /// </summary>
        string Name { get; }
    }

    /// <summary>
    /// A library of instrument models.
    /// </summary>
    public interface IModelLibrary
    {
    }

    /// <summary>
    /// A library of instruments created from the models of a model library.
    /// </summary>
    public interface IInstrumentLibrary
    {
    }
}
