/*
 * Gives each port one string identity, which is used for equality, hashing and ordinal ordering.
 * Instrument ports build it as "designator->port" and UUT ports as "uut.instance->port", so ports
 * built from the same parts always match.
 */
using System;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary;

public class UniquePort
{
    public string UniquePortIdentifier { get; }

    public UniquePort(string uniquePortIdentifier)
    {
        UniquePortIdentifier = uniquePortIdentifier;
    }

    public override bool Equals(object obj)
    {
        // Ports are equal when their identifiers are equal, whatever subclass they are; a null
        // argument is compared as a null identifier.
        return UniquePortIdentifier == ((UniquePort)obj)?.UniquePortIdentifier;
    }

    public override int GetHashCode() => UniquePortIdentifier.GetHashCode();

    public static bool operator <=(UniquePort portA, UniquePort portB) => 0 >= Compare(portA, portB);

    public static bool operator >=(UniquePort portA, UniquePort portB) => 0 <= Compare(portA, portB);

    /// <summary>
    /// Ordinal comparison orders by character code, so "B" sorts before "a".
    /// </summary>
    public static int Compare(UniquePort portA, UniquePort portB)
    {
        return string.Compare(portA.UniquePortIdentifier, portB.UniquePortIdentifier, StringComparison.Ordinal);
    }
}

public class InstrumentPort : UniquePort
{
    public string Designator { get; }
    public string PortName { get; }

    /// <summary>
    /// For example, designator "D1" and port "P0" give the identifier "D1-&gt;P0".
    /// </summary>
    public InstrumentPort(string designator, string portName) : base($"{designator}->{portName}")
    {
        Designator = designator;
        PortName = portName;
    }
}

internal class UUTPort : UniquePort
{
    public string UUTName { get; }
    public int Instance { get; }
    public string PortName { get; }

    /// <summary>
    /// For example, "UUT", 2 and "Pin1" give the identifier "UUT.2-&gt;Pin1".
    /// </summary>
    public UUTPort(string uutName, int instance, string portName)
        : base($"{uutName}.{instance}->{portName}")
    {
        UUTName = uutName;
        Instance = instance;
        PortName = portName;
    }
}
