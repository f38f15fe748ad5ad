namespace NationalInstruments.PinMapFramework.InstrumentLibrary.ATML
{
    /// <summary>
    /// A property of a model, a model resource or an instrument.
    /// </summary>
    public interface IPropertyItem
    {
        /// <summary>
        /// The value of the property as a string.
        /// </summary>
        string StringValue { get; }
    }

    /// <summary>
    /// One of the values a <see cref="BoolProperty"/> allows.
    /// </summary>
    public interface IBoolElement
    {
        /// <summary>
        /// The text of the value.
        /// </summary>
        string StringValue { get; }
    }

    public interface IPortListProperty
    {
    }

    public interface IBoolProperty
    {
    }

    public interface IFileProperty
    {
    }

    public interface IFileExtensionElement
    {
    }

    public interface IEnumProperty
    {
    }

    public interface IEnumElement
    {
    }

    public interface IRealProperty
    {
    }

    public interface IIntProperty
    {
    }

    public interface IStringProperty
    {
    }
}
