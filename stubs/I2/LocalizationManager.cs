// Replacement for I2 Localization's LocalizationManager: English texts read from the shipped Localization.csv.
using System;
using System.Collections.Generic;
using System.IO;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static Dictionary<string, string> terms;

        /// <summary>The English text of a term; an unknown term is returned as it is.</summary>
        public static string GetTermTranslation(string term)
        {
            if (terms == null)
            {
                terms = new Dictionary<string, string>();
                foreach (var line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Localization.csv")))
                {
                    int comma = line.IndexOf(',');
                    if (comma > 0)
                        terms[line.Substring(0, comma)] = line.Substring(comma + 1);
                }
            }
            return terms.TryGetValue(term, out var text) ? text : term;
        }
    }
}
