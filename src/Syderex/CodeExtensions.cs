/*
 * Number helpers pinned to the invariant culture, so parsing and digit grouping don't vary with
 * the device language.
 */
using System.Globalization;

namespace Syderex.CodeExtensions {
	public static class Extensions {
		/// <summary>
		/// "12" gives 12 (invariant culture).
		/// </summary>
		public static int ToInt(this string text) {
			// Throws on non-numeric or out-of-range text.
			return int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// 1234 gives "1,234".
		/// </summary>
		public static string FromNumber(this int number) {
			return number.ToString("#,0", CultureInfo.InvariantCulture);
		}
	}
}
