/*
 * Holds one progress report as settable nullable fields (status text, units done, units expected,
 * unit name, elapsed time), and ToString joins whichever parts are set into one line.
 */
using System;
using System.Text;
using FirstResponse.Framework;

namespace Quarizo
{
	public class VirtualizationProgres
	{
		private string status;
		public string Status
		{
			get { return status; }
			set { status = value; }
		}
		private ulong? unitsToDate;
		public ulong? UnitsToDate
		{
			get { return unitsToDate; }
			set { unitsToDate = value; }
		}
		private ulong? expectedUnits;
		public ulong? ExpectedUnits
		{
			get { return expectedUnits; }
			set { expectedUnits = value; }
		}
		private TimeSpan? elapsed;
		public TimeSpan? Elapsed
		{
			get { return elapsed; }
			set { elapsed = value; }
		}
		private string unit;
		public string Unit
		{
			get { return unit; }
			set { unit = value; }
		}
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			if (!string.IsNullOrEmpty(status))
				sb.Append(status);
			// For unit "byte", both counts go through Describe.AutoFormatSizeInBytes and the unit
			// name is not appended; other units print raw numbers and then the name.
			if (unit == "byte")
			{
				if (unitsToDate.HasValue)
					sb.AppendFormat(" {0}", Describe.AutoFormatSizeInBytes(unitsToDate));
				if (expectedUnits.HasValue)
					sb.AppendFormat(" of {0}", Describe.AutoFormatSizeInBytes(expectedUnits));
			}
			else
			{
				if (unitsToDate.HasValue)
					sb.AppendFormat(" {0}", unitsToDate );
				if (expectedUnits.HasValue)
					sb.AppendFormat(" of {0}", expectedUnits );
				if (!string.IsNullOrEmpty(unit))
					sb.AppendFormat(" {0}", unit);
			}
			if (elapsed.HasValue)
			{
				sb.AppendFormat(" [{0}]", GlobalTime.FormatTimeSpan(elapsed.Value));
			}

			// Each added part starts with a space, so Trim drops the leading one when status is
			// empty: no status, 5 of 10 "file" gives "5 of 10 file".
			return sb.ToString().Trim();
		}
	}
}
