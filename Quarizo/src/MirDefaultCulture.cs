/*
 * Keeps one static default culture, invariant until set, and applies it to the calling thread's
 * formatting and UI cultures.
 */
using System;
using System.Globalization;
using System.Threading;

namespace Quarizo {
	public class MirDefaultCulture {
		
		private static CultureInfo defaultCulture = CultureInfo.InvariantCulture;

		public static System.Globalization.CultureInfo DefaultCulture 
		{
			get { return defaultCulture; }
		}

		public static void SetCulture() {
			SetCulture(CultureInfo.InvariantCulture);
		}

		public static void SetCulture(string cultureName) {
			// Null or empty names leave both the stored default and the thread untouched.
			if (string.IsNullOrEmpty(cultureName))
				return;

			System.Globalization.CultureInfo culture = new CultureInfo(cultureName);
			SetCulture(culture);
		}

		public static void SetCulture(CultureInfo culterInfo) {

			// A null culture resets the default to invariant.
			if (culterInfo != null)
				defaultCulture = culterInfo;
			else
				defaultCulture = CultureInfo.InvariantCulture;

			// Only the calling thread changes; other threads keep their cultures.
			if (!Thread.CurrentThread.CurrentCulture.Equals(defaultCulture)) {
				Thread.CurrentThread.CurrentCulture = defaultCulture;
			}

			if (!Thread.CurrentThread.CurrentUICulture.Equals(defaultCulture)) {
				Thread.CurrentThread.CurrentUICulture = defaultCulture;
			}

		}
	}
}
