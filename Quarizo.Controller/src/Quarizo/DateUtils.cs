/*
 * Turns DateTime values into display strings using one configured format, optionally followed by a
 * time zone abbreviation, and parses strings back with or without conversion to UTC. The public
 * FormatDate overloads label the time as UTC without shifting it. FormatDateLocal treats the input
 * as UTC, converts it to local time and labels it with the local zone name. MirDateTimeConverter
 * uses the local form for TypeConverter string output.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Globalization;
using System.Windows;

using Quarizo.Properties;

namespace Quarizo
{
	public class DateUtils
	{
		/// <summary>
		/// Read from settings once, when the class is first used; later changes to the setting are
		/// not picked up.
		/// </summary>
		private static String TIME_FORMAT = Settings.Default.DateTimeFormat;
		public const String TIME_STRING = "{0} {1}";
		public const String UTC_ACRONYM = "UTC";


		public static string FormatDate(DateTime? dt)
		{
			// A null value yields an empty string rather than a formatted date.
			if(!dt.HasValue)
			{
				return string.Empty;
			}
			else
			{
				return FormatDate(dt.Value);
			}
		}

		public static string FormatDate(DateTime dt)
		{
			return FormatDate(dt, false, true);
		}

		public static string FormatDate(DateTime dt, bool acronymize)
		{
			return FormatDate(dt, false, acronymize);
		}

		private static string FormatDate(DateTime dt, bool useLocalTimeZone, bool acronymize)
		{
			// Defaults to the literal "UTC"; only the local path replaces it with the current
			// standard or daylight zone name, chosen by whether dt falls in daylight saving time.
			string tzAcronym = UTC_ACRONYM;
			if (useLocalTimeZone)
			{
				//if we need the timezone
				tzAcronym = TimeZone.CurrentTimeZone.StandardName;
				if (TimeZone.CurrentTimeZone.IsDaylightSavingTime(dt))
					tzAcronym = TimeZone.CurrentTimeZone.DaylightName;
				tzAcronym = SummaryUtils.Acronymize(tzAcronym);
			}
			//create string using default timezone - if we need it
			if (acronymize)
				return string.Format(TIME_STRING, dt.ToString(TIME_FORMAT), tzAcronym);
			else
				return dt.ToString(TIME_FORMAT);
		}

		public static string FormatDateLocal(DateTime? dt)
		{
			string dtStr = String.Empty;
			if (dt != null && dt.HasValue)
			{
				dtStr = FormatDateLocal(dt.Value);
			}
			return dtStr;
		}

		public static string FormatDateLocal(DateTime dt)
		{
            return FormatDateLocal( dt, true );
        }

		public static string FormatDateLocal(DateTime dt, bool acronymize)
		{
			// SpecifyKind relabels without shifting the clock, so a value of any Kind is read as
			// UTC; e.g. 12:00 becomes 12:00 UTC and then 14:00 on a machine two hours ahead.
			DateTime keyUtc = DateTime.SpecifyKind(dt, DateTimeKind.Utc);
			DateTime keyLocalTime = keyUtc.ToLocalTime();
            return FormatDate(keyLocalTime, true, acronymize);
		}

		public static DateTime ParseDate(string date, bool convertToUtc )
		{
			// AssumeLocal treats a string with no zone as local time, and AdjustToUniversal then
			// converts it to UTC.
			if ( convertToUtc )
			return DateTime.Parse(date, CultureInfo.CurrentCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeLocal);
			else
				return DateTime.Parse( date );
		}

		public static DateTime ParseUtcDate(string date)
		{
			// A string with no zone is taken as already UTC and returned unshifted, with Kind set
			// to Utc.
			return DateTime.Parse(date, CultureInfo.CurrentCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
		}

	}

	public class MirDateTimeConverter : StringConverter
	{
		/// <summary>
		/// Converts the given value object to the specified destination type.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <param name="destinationType"></param>
		/// <returns></returns>
		public override object ConvertTo( ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType )
		{
			// DateTime values are shown in local time without a zone abbreviation; every other
			// case falls back to plain StringConverter behaviour.
			if ( destinationType == typeof( string ) && value != null )
			{
				if ( value is DateTime )
					return DateUtils.FormatDateLocal( ( DateTime )value, false );
				else if ( value is DateTime? )
					return DateUtils.FormatDateLocal( ( DateTime? )value );
				else
					return base.ConvertTo( context, culture, value, destinationType );
			}
			return base.ConvertTo( context, culture, value, destinationType );
		}
	}
}
