/*
 * Returns the localized text for a key, passing it through ArabicFixer when the saved language is
 * "ar" or "fa".
 */
using UnityEngine;
using SmartLocalization;
using ArabicSupport;

public static class LanguageHelper {

	public static string GetTextValue(string s) {
		string t = LanguageManager.Instance.GetTextValue(s);
		if (PlayerPrefs.GetString("language").Equals("ar") || PlayerPrefs.GetString("language").Equals("fa")) {
			t = ArabicFixer.Fix(t);
		}
		return t;
	}
}
