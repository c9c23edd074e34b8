/*
 * Holds a time span that XML serialization reads and writes as an xs:duration string. Parse
 * accepts ISO 8601 text such as "-P1Y2M3DT4H5M6.5S", turns years and months into nominal day
 * counts, and stores the sum in a single TimeSpan. Format writes the value back out as seconds
 * only, so "P1D" round-trips as "PT86400S". ReadXml and WriteXml connect these two methods to the
 * serializer, and the implicit conversions and FromTimeSpan move values between Duration and
 * TimeSpan. Equality and hashing depend only on the stored span.
 */
namespace Quarizo
{
    using System;
    using System.Globalization;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// The serializer calls the static ProvideSchema method named here to learn which schema type
    /// this class maps to, instead of relying on GetSchema.
    /// </summary>
    [XmlSchemaProvider("ProvideSchema")]
    public class Duration : IXmlSerializable 
    {
        /// <summary>
        /// Starts at zero, so a Duration built with the parameterless constructor and never parsed
        /// formats as "PT0S".
        /// </summary>
        private TimeSpan innerTimeSpan = TimeSpan.Zero;

        // don't reject ISO8601 compliant values with Y,M units
        private static bool RejectIndeterminateUnits = false; 

        // treat "" as a zero-valued Duration.  This prevents parse failures in the case of empty RPT
        private static bool EmptyStringIsZero = true;

        const double NominalDaysPerYear = 365.25;

        /// <summary>
        /// With this value "P12M" and "P1Y" parse to exactly the same span.
        /// </summary>
        const double NominalDaysPerMonth = 30.4375;
        /// <summary>
        /// The XML Schema namespace, paired with the local name "duration" in ProvideSchema.
        /// </summary>
        const string XmlSchemaNamespaceUri = "http://www.w3.org/2001/XMLSchema";

        /// <summary>
        /// ISO 8601 - valid representations include:
        /// PnnYnnMnnDTnnHnnMnnS - years, months, days, hour, minutes, seconds
        /// PnnYnnMnnD - years, months, days
        /// PnnW - weeks
        /// </summary>
        public static Regex xsDurationRegex =
            new Regex(@"(?<neg>-)?P((?<years>[0-9]+)Y)?" +
                       "((?<months>[0-9]+)M)?((?<days>[0-9]+)D)?" +
                       "(?<time>T((?<hours>[0-9]+)H)?((?<mins>[0-9]+)M)?((?<secs>[0-9]+(\\.[0-9]+)?)S)?)?");

        // after constructing, use the TimeSpan property to access the value.
        public Duration()
        {
        }

        /// <summary>
        /// Parses at once, so a string with no P makes the constructor throw
        /// InvalidOperationException.
        /// </summary>
        public Duration(string s)
        {
            Parse(s);
        }

        public override string ToString()
        {
            return Format(this);
        }

        public TimeSpan TimeSpan
        {
            get { return innerTimeSpan; }
        }

        public static Duration FromTimeSpan(TimeSpan ts)
        {
            return new Duration
            {
                innerTimeSpan = ts
            };
        }

        /// <summary>
        /// Returning the qualified name xs:duration makes members of this type map to the built-in
        /// duration type rather than to a complex type.
        /// </summary>
        public static XmlQualifiedName ProvideSchema(XmlSchemaSet xss)
        {
            return new XmlQualifiedName("duration", XmlSchemaNamespaceUri);
        }

        private static string Format(Duration d)
        {
            // Formatting goes through the seconds-only form, e.g. a span of 1 day 30 minutes
            // becomes "PT88200S" (86400 + 1800).
            return Format(d, false, true);
        }

        private static string Format(Duration d, bool includeZeroValues, bool onlySeconds)
        {
            var sb = new StringBuilder();
            var span = d.innerTimeSpan;

            // The sign is written once before the P and the span is made positive, so minus 90
            // seconds gives "-PT90S".
            if (span < TimeSpan.Zero)
            {
                sb.Append("-");
                span = -span;
            }
            
            sb.Append("P");
            
            if (onlySeconds)
            {
                // Keeps up to seven decimals, the TimeSpan tick resolution, and drops trailing
                // zeros: 1.5 seconds gives "PT1.5S". The invariant culture keeps the decimal point
                // a period under any thread culture.
                sb.AppendFormat(CultureInfo.InvariantCulture, "T{0:0.#######}S", span.TotalSeconds);
                return sb.ToString();
            }

            // We don't know anything about years or months but we're stuck
            // outputting some some value to meet the format.  Zero will need to be
            // the physical representation, your application must be prepared to
            // accept any value as an arbitrary unit of time.
            if (includeZeroValues)
            {
                sb.Append("0Y0M");
            }

            if (span.Days > 0 || includeZeroValues)
            {
                sb.AppendFormat("{0:0}D", Math.Floor(span.TotalDays));
            }

            double fractionalSeconds = span.Seconds + span.Milliseconds / 1000d;
            if (includeZeroValues ||
                span.Hours > 0 || span.Minutes > 0 || fractionalSeconds > 0)
            {
                sb.Append("T");

                if (span.Hours > 0 || includeZeroValues)
                {
                    sb.AppendFormat("{0}H", span.Hours);
                }

                if (span.Minutes > 0 || includeZeroValues)
                {
                    sb.AppendFormat("{0}M", span.Minutes);
                }

                if (fractionalSeconds > 0 || includeZeroValues)
                {
                    sb.AppendFormat("{0}S", fractionalSeconds);
                }
            }

            if (sb.ToString().EndsWith("P"))
            {
                sb.Append("T0S");
            }

            return sb.ToString();
        }

        public void Parse(string s)
        {
            // Null, empty, and "NULL" in any letter case with surrounding spaces all become zero
            // instead of failing; null is caught by IsNullOrEmpty before Trim is reached.
            if (EmptyStringIsZero)
            {
                if (string.IsNullOrEmpty(s) ||
                    (string.Compare(s.Trim(), "NULL", true) == 0))
                {
                    innerTimeSpan = TimeSpan.Zero;
                    return;
                }
            }
                
            // Every part after the P is optional, so the match succeeds for any text containing a
            // P, and only text without one reaches the throw below; groups that did not match hold
            // empty values and are skipped.
            Match m = xsDurationRegex.Match(s);

            if (!m.Success)
            {
                throw new InvalidOperationException(string.Format(
                    "Invalid ISO8601 xs:duration:\"{0}\"", s));
            }

            // Years and months pass here because RejectIndeterminateUnits is false, and they are
            // converted with the nominal constants below.
            if (m.Groups["years"].Success || m.Groups["months"].Success)
            {
                if (RejectIndeterminateUnits)
                {
                    throw new InvalidOperationException(
                        "To retain the ability to order values, ISO8601-compliant strings " +
                        "which specify Years or Months are disallowed.  Express the value " +
                        "using Days, Hours, Minutes, and Seconds only.");
                }
            }

            // Each component that is present is added to this running total, so the order of the
            // additions does not change the sum. Example: "P1Y2M3D" gives 365.25 + 60.875 + 3 =
            // 429.125 days.
            TimeSpan span = TimeSpan.Zero;

            // 365.25 days in a year (assume leap years are "smudge factor.")
            string yearsString = m.Groups["years"].Value;
            if (!string.IsNullOrEmpty(yearsString))
            {
                span += TimeSpan.FromDays(
                    NominalDaysPerYear * System.Convert.ToDouble(yearsString));
            }


            // 30.4375 days in a month (1/12 * 365.25)
            string monthsString = m.Groups["months"].Value;
            if (!string.IsNullOrEmpty(monthsString))
            {
                span += TimeSpan.FromDays(
                    NominalDaysPerMonth * System.Convert.ToDouble(monthsString));
            }

            string daysString = m.Groups["days"].Value;
            if (!string.IsNullOrEmpty(daysString))
            {
                // Days, minutes and hours are read as unsigned 32-bit integers, so digits beyond
                // that range throw OverflowException; only seconds may carry a fraction, read with
                // the invariant culture.
                span += TimeSpan.FromDays(System.Convert.ToUInt32(daysString));
            }

            // Time components count only after a T, so in "P5M" the M means months, not minutes.
            if (m.Groups["time"].Success)
            {
                string secsString = m.Groups["secs"].Value;
                if (!string.IsNullOrEmpty(secsString))
                {
                    span += TimeSpan.FromSeconds(System.Convert.ToDouble(secsString, CultureInfo.InvariantCulture));
                }

                string minsString = m.Groups["mins"].Value;
                if (!string.IsNullOrEmpty(minsString))
                {
                    span += TimeSpan.FromMinutes(System.Convert.ToUInt32(minsString));
                }

                string hoursString = m.Groups["hours"].Value;
                if (!string.IsNullOrEmpty(hoursString))
                {
                    span += TimeSpan.FromHours(System.Convert.ToUInt32(hoursString));
                }
            }

            // Negation is applied last to the whole sum, so "-P1DT1H" yields minus 25 hours.
            if (m.Groups["neg"].Success)
            {
                span = -span;
            }

            // The field is assigned only after every component has parsed, so a Parse that throws
            // leaves the previous value in place.
            innerTimeSpan = span;
        }

        /// <summary>
        /// The field is read without a null check, so converting a null Duration throws
        /// NullReferenceException.
        /// </summary>
        public static implicit operator TimeSpan(Duration d)
        {
            return d.innerTimeSpan;
        }

        public static implicit operator Duration(TimeSpan ts)
        {
            return new Duration { innerTimeSpan = ts };
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            // Returning null is what the serializer expects when the schema comes from
            // XmlSchemaProvider.
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // ReadString returns the element's text content; an empty element gives an empty
            // string, which Parse turns into zero.
            string val = reader.ReadString();
            this.Parse(val);

            // reader.ReadString leaves you stuck in the tag
            reader.Read();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // Writes only the seconds-only text, since the enclosing element is written by the
            // serializer.
            writer.WriteString(Format(this));
        }

        #endregion

        public override bool Equals(object obj)
        {
            // A boxed TimeSpan is not a Duration, so comparing against one returns false even when
            // the spans match.
            Duration d = obj as Duration;
            if (d == null)
            {
                return false;
            }
            return d.innerTimeSpan == this.innerTimeSpan;
        }

        public override int GetHashCode()
        {
            // Hashes the same value that Equals compares, so Durations that are equal also share a
            // hash code.
            return innerTimeSpan.GetHashCode();
        }
    }
}
