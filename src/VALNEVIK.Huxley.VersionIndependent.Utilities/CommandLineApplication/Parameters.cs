/*
 * Turns /key=value arguments into a dictionary with case-insensitive keys.
 */
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.VersionIndependent.Utilities.CommandLineApplication
{
    public class Parameters : Dictionary<string, string>
    {
        public Parameters(IEnumerable<string> args)
            : base(StringComparer.OrdinalIgnoreCase)
        {
            foreach (var arg in args)
            {
                // Splits at the first '=' only, so /a=b=c maps a to b=c; an argument without '='
                // stores null, and a repeated key keeps its last value.
                var pair = arg.TrimStart('/').Split(new[] { '=' }, 2);
                this[pair[0]] = pair.Length > 1 ? pair[1] : null;
            }
        }
    }
}
