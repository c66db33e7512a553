// Stand-in for the I2 Localization runtime (I2.Loc.LocalizationManager): a current language kept
// in PlayerPrefs and a term table read from the data file that ships with the game
// (src/I2/Loc/Languages.tsv: a header row of language names, a "Code" row of the game's codes for
// them, then a term and its texts a row).
// A missing term reads as the term itself. The I2 types the game holds in src/I2 are not defined
// again here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        const string Key = "I2 Language";
        static List<string> languages, codes;
        static Dictionary<string, string[]> terms;

        static void Load()
        {
            if (terms != null) return;
            languages = new List<string>();
            codes = new List<string>();
            terms = new Dictionary<string, string[]>();
            string file = Path.Combine(AppContext.BaseDirectory, "I2", "Loc", "Languages.tsv");
            if (!File.Exists(file)) return;
            var lines = File.ReadAllLines(file).Where(l => l.Length > 0).ToList();
            languages = lines[0].Split('\t').Skip(1).ToList();
            codes = lines[1].Split('\t').Skip(1).ToList();
            foreach (var line in lines.Skip(2))
            {
                var cells = line.Split('\t');
                terms[cells[0]] = cells.Skip(1).Select(c => c.Replace("\\n", "\n")).ToArray();
            }
        }


        /// <summary>The chosen language, kept across starts; the first of the table by default.</summary>
        public static string CurrentLanguage
        {
            get { Load(); string l = PlayerPrefs.GetString(Key, ""); return languages.Contains(l) ? l : languages.FirstOrDefault() ?? "English"; }
            set { Load(); if (languages.Contains(value)) PlayerPrefs.SetString(Key, value); }
        }

        /// <summary>The code of the chosen language; setting a code the table holds chooses its language.</summary>
        public static string CurrentLanguageCode
        {
            get { Load(); int i = languages.IndexOf(CurrentLanguage); return i >= 0 && i < codes.Count ? codes[i] : ""; }
            set { Load(); int i = codes.IndexOf(value); if (i >= 0 && i < languages.Count) CurrentLanguage = languages[i]; }
        }

        public static string GetTermTranslation(string term)
        {
            Load();
            int i = languages.IndexOf(CurrentLanguage);
            if (term != null && terms.TryGetValue(term, out var texts) && i >= 0 && i < texts.Length && texts[i].Length > 0) return texts[i];
            return term;
        }
    }
}
