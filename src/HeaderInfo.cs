/*
 * Holds header settings as strings keyed by EBML field names. Each numeric getter parses its value
 * on every call, so a missing key throws KeyNotFoundException and non-numeric text throws
 * FormatException.
 */
using System.Collections.Generic;

namespace EfdReader
{
    public sealed class HeaderInfo
    {
        public HeaderInfo()
        {
            values = new Dictionary<string, string>();
        }

        public HeaderInfo(Dictionary<string, string> headerValues)
        {
            // Keeps the given dictionary itself, so later changes to it show through these
            // getters.
            values = headerValues;
        }

        private void Add(string key, string value)
        {
            // Dictionary.Add throws ArgumentException on a duplicate key.
            values.Add(key, value);
        }

        public int GetEbmlVersion()
        {
            return int.Parse(values["EBMLVersion"]);
        }

        public int GetEbmlReadVersion()
        {
            return int.Parse(values["EBMLReadVersion"]);
        }

        public int GetEbmlMaxIdWidth()
        {
            return int.Parse(values["EBMLMaxIDWidth"]);
        }

        public int GetEbmlMaxSizeWidth()
        {
            return int.Parse(values["EBMLMaxSizeWidth"]);
        }

        public string GetDocType()
        {
            return values["DocType"];
        }

        public int GetDocTypeVersion()
        {
            return int.Parse(values["DocTypeVersion"]);
        }

        public int GetDocTypeReadVersion()
        {
            return int.Parse(values["DocTypeReadVersion"]);
        }

        private Dictionary<string, string> values;
    }
}
