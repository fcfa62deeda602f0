// Small working replacement of the ArabicSupport asset, written from the game's calls: joins Arabic and
// Persian letters into their contextual presentation forms and reverses the text, so that a
// left-to-right text mesh shows it right to left.
using System;

namespace ArabicSupport {

	public static class ArabicFixer {

		// How many forms a letter has (1 isolated, 2 also final, 4 also initial and medial), and the first.
		static int Forms (char c, out int first) {
			// U+0621 to U+064A in order; their forms follow one another from U+FE80.
			const string counts = "12222424244444222244444444" + "000000" + "4444444224";
			first = 0xFE80;
			if (c >= '\u0621' && c <= '\u064A') {
				for (int k = 0; k < c - 0x621; k++) {
					first += counts[k] - '0';
				}
				return counts[c - 0x621] - '0';
			}
			int i = "\u067E\u0686\u0698\u06A9\u06AF\u06CC".IndexOf(c);
			first = new[] { 0xFB56, 0xFB7A, 0xFB8A, 0xFB8E, 0xFB92, 0xFBFC }[Math.Max(i, 0)];
			return i < 0 ? 0 : c == '\u0698' ? 2 : 4;
		}

		public static string Fix (this string s) {
			var o = new char[s.Length];
			for (int i = 0; i < s.Length; i++) {
				int n = Forms(s[i], out int first);
				bool prev = n > 1 && i > 0 && Forms(s[i - 1], out _) == 4;
				bool next = n == 4 && i + 1 < s.Length && Forms(s[i + 1], out _) > 1;
				o[s.Length - 1 - i] = n == 0 ? s[i] : (char) (first + (prev ? 1 : 0) + (next ? 2 : 0));
			}
			return new string(o);
		}
	}
}
