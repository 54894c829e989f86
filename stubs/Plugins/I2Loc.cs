// Stand-in for the I2 Localization plug-in (not the real plug-in): LocalizationManager reading the embedded "I2Languages.csv" (Term column, one column per language).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static List<string> languages;
        static Dictionary<string, string[]> terms;
        static string currentLanguage = "English";

        public static string CurrentLanguage
        {
            get { return currentLanguage; }
            set { if (HasLanguage(value)) currentLanguage = value; }
        }

        public static bool HasLanguage(string language)
        {
            Load();
            return languages.Contains(language);
        }

        public static string GetTranslation(string term)
        {
            Load();
            string[] row;
            if (term == null || !terms.TryGetValue(term, out row)) return term;
            string text = Cell(row, languages.IndexOf(currentLanguage));
            return string.IsNullOrEmpty(text) ? Cell(row, languages.IndexOf("English")) : text;
        }

        static string Cell(string[] row, int language)
        {
            return language >= 0 && language + 1 < row.Length ? row[language + 1] : string.Empty;
        }

        static void Load()
        {
            if (terms != null) return;
            languages = new List<string>();
            terms = new Dictionary<string, string[]>();
            // Terms come only from the CSV embedded in this assembly. Without it there are no
            // languages, the language stays English, and GetTranslation returns the term itself.
            // I2 Localization reads its language sources from the project's assets.
            Stream stream = typeof(LocalizationManager).Assembly.GetManifestResourceStream("I2Languages.csv");
            if (stream == null) return;
            string text;
            using (StreamReader reader = new StreamReader(stream)) text = reader.ReadToEnd();
            List<string[]> rows = ParseCsv(text);
            if (rows.Count == 0) return;
            for (int i = 1; i < rows[0].Length; i++) languages.Add(rows[0][i].Trim());
            for (int r = 1; r < rows.Count; r++)
            {
                if (rows[r].Length > 0 && rows[r][0].Length > 0) terms[rows[r][0]] = rows[r];
            }
        }

        // Comma-separated rows; a quoted field may hold commas, line breaks and doubled quotes.
        static List<string[]> ParseCsv(string text)
        {
            List<string[]> rows = new List<string[]>();
            List<string> row = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"') field.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                    else quoted = false;
                }
                else if (c == '"') quoted = true;
                else if (c == ',') { row.Add(field.ToString()); field.Clear(); }
                else if (c == '\n' || c == '\r')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    row.Add(field.ToString()); field.Clear();
                    rows.Add(row.ToArray()); row.Clear();
                }
                else field.Append(c);
            }
            if (field.Length > 0 || row.Count > 0) { row.Add(field.ToString()); rows.Add(row.ToArray()); }
            return rows;
        }
    }
}
