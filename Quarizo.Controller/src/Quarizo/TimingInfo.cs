/*
 * Records when a task started and completed and how long it took, and orders such records by start
 * time. Setting TimeCompleted derives ElapsedTime from TimeStarted, so TimeStarted must be set
 * first. ToString renders either a finished summary or an in-progress one through
 * GlobalTime.FormatTimeSpan.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Xml.Serialization;
using FirstResponse.Framework;

namespace Quarizo
{
	[DebuggerStepThrough]
	public class TimingInfo : IComparable
	{
		#region IComparable Members

		/// <summary>
		/// Missing start times sort first, and anything that is not a TimingInfo, including null,
		/// counts as smaller than this one.
		/// </summary>
		public int CompareTo(object obj)
		{
			TimingInfo that = obj as TimingInfo;
			if (that == null)
				return 1;

			if (!TimeStarted.HasValue)
				return that.TimeStarted.HasValue ? -1 : 0;
			if (!that.TimeStarted.HasValue)
				return 1;

			return TimeStarted.Value.CompareTo(that.TimeStarted.Value);
		}
		#endregion

		private DateTime? timeStarted = null;
		public DateTime? TimeStarted
		{
			get
			{
				return timeStarted;
			}
			set
			{
				timeStarted = value;
			}
		}

		private DateTime? timeCompleted = null;
		public DateTime? TimeCompleted
		{
			get
			{
				return timeCompleted;
			}
			set
			{
				timeCompleted = value;
				// Elapsed time is filled only once: an explicit ElapsedTime or an earlier
				// completion wins, and later changes to either time don't recompute it.
				if (!elapsedTime.HasValue)
				{
					if (timeStarted.HasValue && timeCompleted.HasValue)
					{
						elapsedTime = timeCompleted.Value - timeStarted.Value;
					}
				}
			}
		}

		private TimeSpan? elapsedTime;
		public TimeSpan? ElapsedTime
		{
			get
			{
				return elapsedTime;
			}
			set
			{
				elapsedTime = value;
			}
		}

		public override string ToString()
		{
			StringBuilder s = new StringBuilder();

			if (TimeCompleted.HasValue)
			{
				s.AppendFormat("Finished {0}", DateUtils.FormatDateLocal(TimeCompleted.Value, false));
				if (ElapsedTime.HasValue && ElapsedTime.Value > TimeSpan.Zero)
				{
					string taken = GlobalTime.FormatTimeSpan(ElapsedTime.Value);
					// The default format gives "0" when days, hours, minutes and seconds are all
					// zero, e.g. 400 ms, hence the special wording.
					if (taken != "0")
						s.AppendFormat(" (Took {0})", taken);
					else
						s.Append(" (Took less than a second)");
				}
			}
			else
			{
				if (ElapsedTime.HasValue)
					s.AppendFormat("{0}", GlobalTime.FormatTimeSpan(ElapsedTime.Value));
				if (TimeStarted.HasValue)
					s.AppendFormat(" (Started {0})", DateUtils.FormatDateLocal(TimeStarted.Value, false));
			}

			return s.ToString();
		}
	}
}
