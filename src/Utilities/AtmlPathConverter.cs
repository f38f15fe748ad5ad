/*
 * Parses an ATML XPath-like string of steps such as identifier[name='value'] and classifies it as
 * an instrument port or a resource port. The constructor splits the path after each ']', stores
 * each step's identifier with its predicate name and unquoted value, and then matches the
 * identifiers against two fixed patterns. The matching pattern determines the values used to build
 * InterfacePort. A malformed step, an unquoted value or an unmatched pattern throws
 * InstrumentLibraryException, so a constructed converter always holds one of the two path types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary.Utilities
{
    internal class AtmlPathConverter
    {
        private readonly string[] mXmlPathNodesResourcePort =
            { "/md:ModelDescription/md:Resources/md:ModelResource", "/hc:Interface/c:Ports/c:Port" };

        private readonly string[] mXmlPathNodesInstrumentPort =
            { "/md:ModelDescription/hc:Interface/c:Ports/c:Port" };

        private readonly string mXmlPathNameIdentifier = "@name";

        private readonly char[] mQuotationChars = { '\'' };

        private readonly List<KeyValuePair<string, PathContent>> mValues =
            new List<KeyValuePair<string, PathContent>>();

        internal string SourcePath { get; }

        public PathType PathTypeValue { get; }

        public AtmlPort InterfacePort { get; private set; }

        public AtmlPathConverter(string path)
        {
            SourcePath = path;
            ProcessXmlPathContent(SourcePath);
            PathTypeValue = ValidateAndFindPathType();
        }

        private PathType ValidateAndFindPathType()
        {
            if (IsEqualToXmlPathDefinition(mXmlPathNodesInstrumentPort))
            {
                // Only instrument port paths require the predicate name to be "@name"; resource
                // port steps accept any predicate name.
                if (mValues[0].Value.TypeName != mXmlPathNameIdentifier)
                {
                    throw new InstrumentLibraryException(string.Format(ErrorMessages.ErrorATMLPathConverterExpectedElementName,
                        mXmlPathNameIdentifier, mValues[0].Value.TypeName));
                }

                InterfacePort = new AtmlInstrumentPort(mValues[0].Value.TypeValue);
                return PathType.InstrumentPort;
            }

            if (IsEqualToXmlPathDefinition(mXmlPathNodesResourcePort))
            {
                InterfacePort = new AtmlResourcePort(mValues[1].Value.TypeValue, mValues[0].Value.TypeValue);
                return PathType.ResourcePort;
            }

            throw new InstrumentLibraryException(string.Format(ErrorMessages.ErrorATMLPathConverterUnknownPath, SourcePath));
        }

        /// <summary>
        /// An empty value counts as missing its quotes.
        /// </summary>
        private bool CheckForMissingStringQuotes(string source)
        {
            // The value must begin and end with a single quote: 'P1' passes, while P1 or an empty
            // value fails.
            return source.Length == 0
                   || !CheckForOccurenceOfSpecificCharAtIndex(source, 0, mQuotationChars)
                   || !CheckForOccurenceOfSpecificCharAtIndex(source, source.Length - 1, mQuotationChars);
        }

        private string RemoveStringQuotation(string source)
        {
            // Every single quote is removed, including quotes inside the value; for example,
            // 'O'Neil' becomes ONeil.
            return Regex.Replace(source, new string(mQuotationChars), "");
        }

        private static bool CheckForOccurenceOfSpecificCharAtIndex(string source, int index,
            IEnumerable<char> charsToCheck)
        {
            return charsToCheck.Any(c => source[index] == c);
        }

        private bool IsEqualToXmlPathDefinition(IReadOnlyList<string> targetNodes)
        {
            // Identifiers are compared with ordinal, case-sensitive equality, and the number of
            // steps must match too.
            if (targetNodes.Count != mValues.Count)
                return false;

            for (int i = 0; i < mValues.Count; i++)
            {
                if (!mValues[i].Key.Equals(targetNodes[i]))
                    return false;
            }

            return true;
        }

        private void ProcessXmlPathContent(string path)
        {
            var startIndex = 0;
            // Text after the last ']' has no closing bracket, so it makes the whole path fail.
            var trimmedPath = path.Trim();

            while (startIndex < trimmedPath.Length)
            {
                var index = trimmedPath.IndexOf(']', startIndex);
                if (index == -1)
                {
                    throw new InstrumentLibraryException(string.Format(ErrorMessages.ErrorATMLPathConverterUnableToProcessPath,
                        path));
                }

                // Each step runs from the current start up to and including the next ']'.
                var nodeContent = trimmedPath.Substring(startIndex, index + 1 - startIndex);

                if (TryProcessNodeContent(nodeContent, out KeyValuePair<string, PathContent>? pathContent))
                {
                    mValues.Add(pathContent.Value);
                }
                else
                {
                    throw new InstrumentLibraryException(string.Format(ErrorMessages.ErrorATMLPathConverterUnableToProcessPath,
                        path));
                }

                startIndex = index + 1;
            }
        }

        private bool TryProcessNodeContent(string nodePath, out KeyValuePair<string, PathContent>? result)
        {
            result = null;

            var indexOpeningBracket = nodePath.IndexOf('[');
            if (indexOpeningBracket == -1)
            {
                return false;
            }

            var identifier = nodePath.Substring(0, indexOpeningBracket);

            // Keeps everything after the first '[' and strips every ']'; for example,
            // "c:Port[@name='P1']" leaves "@name='P1'".
            nodePath = nodePath.Substring(indexOpeningBracket + 1)
                .Replace("]", string.Empty);

            // Splitting at the first '=' lets the value itself contain '='. Spaces are not
            // trimmed, so "[@name = 'P1']" fails the quote check on " 'P1'".
            var indexEqualOperator = nodePath.IndexOf('=');
            if (indexEqualOperator == -1)
            {
                return false;
            }

            var typeName = nodePath.Substring(0, indexEqualOperator);
            var typeValue = nodePath.Substring(indexEqualOperator + 1);

            if (CheckForMissingStringQuotes(typeValue))
            {
                throw new InstrumentLibraryException(
                    string.Format(ErrorMessages.ErrorATMLPathConverterMissingQuotes, typeName, typeValue));
            }

            var content = new PathContent(typeName, RemoveStringQuotation(typeValue));
            result = new KeyValuePair<string, PathContent>(identifier, content);
            return true;
        }

        internal enum PathType
        {
            Unknown,
            InstrumentPort,
            ResourcePort,
        }

        internal struct PathContent
        {
            public string TypeName;
            public string TypeValue;

            public PathContent(string typeName, string typeValue)
            {
                TypeName = typeName;
                TypeValue = typeValue;
            }
        }
    }

    internal class AtmlPort
    {
        public string PortName { get; }

        public AtmlPort(string portName)
        {
            PortName = portName;
        }
    }

    internal class AtmlInstrumentPort : AtmlPort
    {
        public AtmlInstrumentPort(string portName): base(portName)
        {
        }
    }

    /// <summary>
    /// Carries the owning resource's name alongside the port name, taken from the first path step.
    /// </summary>
    internal class AtmlResourcePort : AtmlPort
    {
        public string ResourceName { get; }

        public AtmlResourcePort(string portName, string resourceName): base(portName)
        {
            ResourceName = resourceName;
        }
    }
}
