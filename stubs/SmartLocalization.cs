// Small working replacement of the SmartLocalization asset, written from the game's calls: the texts
// come from the game's languages.txt (a header row of keys, then a tab-separated row a language code).
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SmartLocalization {

	public class SmartCultureInfo {
		public string languageCode;
	}

	public class LanguageManager {
		public static LanguageManager Instance { get; } = new LanguageManager();
		string[] keys;
		string[][] rows;
		string[] current;

		LanguageManager () {
			var lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "languages.txt"));
			keys = lines[0].Split('\t');
			rows = lines.Skip(1).Select(l => l.Split('\t')).ToArray();
			ChangeLanguage("en");
		}

		public string GetTextValue (string key) => current[Array.IndexOf(keys, key)];
		public bool IsLanguageSupported (string code) => rows.Any(r => r[0] == code);

		// An unknown code changes nothing.
		public void ChangeLanguage (string code) {
			current = rows.FirstOrDefault(r => r[0] == code) ?? current;
		}

		// The machine's UI language, as two letters.
		public SmartCultureInfo GetSupportedSystemLanguage () => new SmartCultureInfo { languageCode = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName };
	}
}
