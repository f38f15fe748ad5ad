using NationalInstruments.PinMapFramework.InstrumentLibrary.ATML;
using System;
using System.Collections.ObjectModel;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary
{
    /// <summary>
    /// The PropertyItemList class contains information about a list of properties for the instrument or a single
    /// resource.
    /// </summary>
    public class PropertyItemList : IEquatable<PropertyItemList>
    {
        /// <summary>
        /// Gets the source of the properties.  Either the instrument name, or the resource.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets a list of properties.
        /// </summary>
        public Collection<IPropertyItem> Properties { get; }

        /// <summary>
        /// Creates a PropertyItemList.
        /// </summary>
        /// <param name="name">Property source.</param>
        public PropertyItemList(string name)
        {
            Name = name;
            Properties = new Collection<IPropertyItem>();
        }

        #region IEquatable<PropertyItemList>

        /// <summary>
        /// Checks if two PropertyItemLists are equal.
        /// </summary>
        /// <param name="obj">The nullable object associated with the equal comparison.</param>
        /// <returns>
        /// Returns true if equal otherwise returns false.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            PropertyItemList p = obj as PropertyItemList;
            if ((object)p == null)
            {
                return false;
            }

            return Equals(p);
        }

        /// <summary>
        /// Performs a deep Equal operation on "this" and the input.
        /// </summary>
        /// <param name="p">The PropertyItemList that should be equated to "this".</param>
        /// <returns>
        /// Returns "true" if the two items are the same by value, otherwise returns "false".
        /// </returns>
        public bool Equals(PropertyItemList p)
        {
            // The comparison is by position: the same items in a different order are not equal. p
            // must not be null.
            if (Properties.Count != p.Properties.Count)
            {
                return false;
            }

            // Names are compared ordinally with case sensitivity, and a null Name throws here.
            if (!Name.Equals(p.Name))
            {
                return false;
            }

            for (int index = 0; index < Properties.Count; index++)
            {
                if (!Properties[index].Equals(p.Properties[index]))
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Overloads the operator for Equal.
        /// </summary>
        /// <param name="a">PropertyItemList A to compare.</param>
        /// <param name="b">PropertyItemList B to compare.</param>
        /// <returns>
        /// Returns "true" if the two items are the same by value, otherwise returns "false".
        /// </returns>
        public static bool operator ==(PropertyItemList a, PropertyItemList b)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            // Compared by value, as Equals compares them.
            return a.Equals(b);
        }

        /// <summary>
        /// Overloads the operator for Not Equal.
        /// </summary>
        /// <param name="a">PropertyItemList A to compare.</param>
        /// <param name="b">PropertyItemList B to compare.</param>
        /// <returns>
        /// Returns "true" if the two items are the not same by value, otherwise returns "false".
        /// </returns>
        public static bool operator !=(PropertyItemList a, PropertyItemList b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Returns a hash code for this Name and Properties.
        /// </summary>
        /// <returns>
        /// A hash code for this Name and Properties.
        /// </returns>
        public override int GetHashCode()
        {
            // Uses only what Equals compares, so lists that are equal by value hash alike.
            return Name.GetHashCode() ^ Properties.Count;
        }
    }
}
