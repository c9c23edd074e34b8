/*
 * Pairs a value with a timestamp; TimeSample fixes the value type to DateTime and adds a
 * SourceText string alongside it.
 */
using System;

namespace Quarizo
{
    public class Sample<T>
    {
        #region Value property
        public T Value
        {
            get { return val; }
            set { val = value; }
        }
        private T val;
        #endregion

        #region TimeStamp property
        public DateTime TimeStamp
        {
            get { return timeStamp; }
            set { timeStamp = value; }
        }
        private DateTime timeStamp;
        #endregion

    }
    /// <summary>
    /// These are used to normalize datetimes for 
    /// charts.
    /// </summary>
    public class TimeSample : Sample<DateTime>
    {
        public string SourceText
        {
            get { return sourceText; }
            set { sourceText = value; }
        }
        private string sourceText;
    }
}
