// Stand-in for I2 Localization's LocalizationManager: the current language and the terms of Data/I2Languages.csv.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using StandIn;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static List<string> languages;
        private static Dictionary<string, List<string>> terms;

        /// <summary>A language name as in the terms file's header, e.g. "English" or "German".</summary>
        public static string CurrentLanguage { get; set; } = "English";

        /// <summary>The term's text in the current language (the first language when the file has no column for it); null for an unknown term.</summary>
        public static string GetTranslation(string term)
        {
            if (terms == null)
            {
                LoadTerms();
            }
            if (!terms.TryGetValue(term, out List<string> row))
            {
                return null;
            }
            int column = languages.FindIndex(language => string.Equals(language, CurrentLanguage, StringComparison.OrdinalIgnoreCase));
            if (column < 0)
            {
                column = 0;
            }
            return column < row.Count ? row[column] : "";
        }

        // Header "Term,English,German"; then one term per line. Fields may be quoted ("" is a quote inside).
        private static void LoadTerms()
        {
            string[] lines = File.ReadAllLines(Path.Combine(Engine.BaseDirectory, "Data", "I2Languages.csv"), Encoding.UTF8);
            List<string> header = SplitLine(lines[0]);
            languages = header.GetRange(1, header.Count - 1);
            terms = new Dictionary<string, List<string>>();
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Trim() == "")
                {
                    continue;
                }
                List<string> fields = SplitLine(lines[i]);
                terms[fields[0]] = fields.GetRange(1, fields.Count - 1);
            }
        }

        private static List<string> SplitLine(string line)
        {
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted)
                {
                    if (c != '"')
                    {
                        field.Append(c);
                    }
                    else if (i + 1 < line.Length && line[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                {
                    field.Append(c);
                }
            }
            fields.Add(field.ToString());
            return fields;
        }
    }
}
