// Stands in for NationalInstruments.Visa.ResourceManager: driver information and the resource search.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace NationalInstruments.Visa
{
    public class ResourceManager : IDisposable
    {
        public string ManufacturerName => "VISA stand-in";
        public short ManufacturerId => 0;
        public Version ImplementationVersion => new Version(1, 0);
        public Version SpecificationVersion => new Version(5, 0);

        /// <summary>
        /// VISA search expression: '?' matches one character and '*' repeats the one before it, so "?*"
        /// matches everything and "USB?*" every USB resource.
        /// </summary>
        public IEnumerable<string> Find(string pattern)
        {
            var regex = new StringBuilder("^");
            foreach (var c in pattern)
                regex.Append(c == '?' ? "." : c == '*' ? "*" : Regex.Escape(c.ToString()));
            regex.Append("$");
            return SimulatedInstruments.Names.Where(n => Regex.IsMatch(n, regex.ToString(), RegexOptions.IgnoreCase)).ToList();
        }

        public void Dispose() { }
    }
}
