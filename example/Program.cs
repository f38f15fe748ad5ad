/*
 * Builds the model, system and instrument libraries, prints any load errors and a one-line summary
 * of every model, then treats each command-line argument either as an instrument to create and
 * print or as a property to set on an existing instrument. When the library raises an error for
 * one argument, the message is printed and the loop moves on to the next argument.
 */
using System;
using System.Linq;
using NationalInstruments.PinMapFramework.InstrumentLibrary.ATML;
using NationalInstruments.PinMapFramework.InstrumentLibrary.Utilities;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary.Example
{
    /// <summary>
    /// Loads the models and the system description from the standard folders (relative to the
    /// working directory on Linux), lists the models, then for each argument either creates an
    /// instrument (<c>instrument=model</c>) and prints it, or sets one of its properties
    /// (<c>instrument.owner.property=value</c>).
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // The order matters: the system library is built over the models, and the instrument
            // library over both.
            ModelLibrary models = new ModelLibrary();
            SystemLibrary system = new SystemLibrary(models);
            InstrumentLibrary instruments = new InstrumentLibrary(models, system);

            // The two error lists are joined and empty entries are dropped before printing.
            foreach (string error in models.GetErrorList().Concat(system.GetErrorList()).Where(error => error.Length > 0))
                Console.WriteLine("Load error: " + error);

            foreach (string modelName in models.GetModelList())
            {
                models.GetModelCategory(modelName, out string category, out string subcategory);
                Console.WriteLine($"Model {modelName}: designator {models.GetModelDesignator(modelName)}, category {category}/{subcategory}, ports {string.Join(", ", models.GetModelPortNames(modelName))}");
            }

            foreach (string argument in args)
            {
                // Splits into at most two parts, so a value may itself contain '='; for example
                // a=b=c gives target a and value b=c.
                string[] sides = argument.Split('=', 2);
                // Splits into at most three parts, so the property name keeps any further dots;
                // x.y.z.w gives instrument x, owner y and property z.w.
                string[] target = sides[0].Split('.', 3);
                try
                {
                    // Three parts mean a property assignment. One or two parts mean an instrument
                    // to create, named by the first part, with the model after '='; a.b=M creates
                    // a and ignores b.
                    if (target.Length == 3)
                    {
                        bool accepted = instruments[target[0]].TrySetPropertyValue(target[1], target[2], sides.Length > 1 ? sides[1] : "");
                        Console.WriteLine($"{argument}: {(accepted ? "accepted" : "refused")}");
                    }
                    else
                    {
                        // CreateInstrument takes the model first and the instrument name second.
                        PrintInstrument(instruments.CreateInstrument(sides.Length > 1 ? sides[1] : "", target[0]));
                    }
                }
                catch (InstrumentLibraryException error)
                {
                    Console.WriteLine($"{argument}: {error.Message}");
                }
            }
        }

        private static void PrintInstrument(Instrument instrument)
        {
            Console.WriteLine($"Instrument {instrument.Name} ({instrument.Model.Name}): ports {string.Join(", ", instrument.GetPortNames())}");
            foreach (string modelResource in instrument.GetModelResourceNames())
                Console.WriteLine($"  resource {modelResource}: {instrument.GetResourceName(modelResource)}");
            foreach (PropertyItemList propertyList in instrument.GetUserProperties())
                foreach (PropertyItem property in propertyList.Properties.Cast<PropertyItem>())
                    Console.WriteLine($"  {propertyList.Name}.{property.Name} = {property.StringValue}");
        }
    }
}
