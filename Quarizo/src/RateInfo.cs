/*
 * Holds an amount, its unit and the time taken, and formats them as a per-second rate.
 */
namespace Quarizo {
	using System;

	public class RateInfo {
		private double val = 0;
		private string unit = null;
		private TimeSpan duration = new TimeSpan();

		public double Value {
			get { return val; }
			set { val = value; }
		}
		public string Unit {
			get { return unit; }
			set { unit = value; }
		}
		public TimeSpan Duration {
			get { return duration; }
			set { duration = value; }
		}

		public override string ToString() {
			// A zero duration returns null instead of dividing by zero.
			if( duration == TimeSpan.Zero )
				return null;
			// For example, Value 3000 over 2 seconds gives 1500; "byte" or "bytes" is
			// size-formatted, and other units print the truncated number plus the unit.
			double second = val / duration.TotalSeconds;
			if( unit == "byte" || unit == "bytes" )
				return string.Format("{0}/sec", Describe.AutoFormatSizeInBytes((long)second));
			return string.Format("{0} {1}/sec", (long)second, unit);
		}
	}
}
