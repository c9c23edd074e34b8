namespace Quarizo
{
    using System;
    using System.IO;

    /// <summary>
    /// This is a StringWriter that provides support for the OnFlush and OnLineWritten events.
    /// </summary>
    public class StatusWriter : System.IO.StringWriter
    {
        // Events
        public event EventHandler Flushed;

        /// <summary>
        /// Raises the Flushed event.
        /// </summary>
        protected virtual void OnFlushed()
        {
            // The delegate is copied to a local so the null check and the call see the same
            // delegate.
            EventHandler handler = this.Flushed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Clears all buffers for the current writer and causes any buffered data to be written to the underlying device. 
        /// </summary>
        public override void Flush()
        {
            base.Flush();
            // The event is raised only after the base flush completes.
            OnFlushed();
        }

        /// <summary>
        /// Occurs when a line is written to the buffer.
        /// </summary>
        public event EventHandler LineWritten;

        /// <summary>
        /// Raises the LineWritten event.
        /// </summary>
        protected virtual void OnLineWritten()
        {
            EventHandler handler = LineWritten;
            if (handler != null) 
            { 
                handler(this, EventArgs.Empty); 
            }
        }

        /// <summary>
        /// Writes the value string to the buffer, followed by the current line terminator, and also calls OnLineWritten.
        /// </summary>
        /// <param name="value"></param>
        public override void WriteLine(string value)
        {
            base.WriteLine(value);
            // The event is raised after the text and its line terminator are in the buffer, so
            // handlers can read the complete line through ToString(). Only this WriteLine overload
            // is overridden.
            OnLineWritten();
        }
    }
}
