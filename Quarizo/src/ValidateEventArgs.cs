using System.ComponentModel;

namespace Quarizo {
    /// <summary>
    /// Validate Event Args are issued when validation errors occur.
    /// They are issued with an additional string message for debug.
    /// </summary>
    public class ValidateEventArgs : CancelEventArgs {
        /// <summary>
        /// Initialize the event args
        /// </summary>
        public ValidateEventArgs() {
        }

        /// <summary>
        /// Create a Validate event with the specified message
        /// </summary>
        /// <param name="message"></param>
        public ValidateEventArgs( string message ) {
            // The message may be null; ToString then returns null.
            this.message = message;
        }

        private string message;
        /// <summary>
        /// A string of additional information/validation hint debug information for this event.
        /// </summary>
        public string Message {
            get { return message; }
            set { message = value; }
        }

        /// <summary>
        /// Event is represented as a string as it's message
        /// </summary>
        /// <returns></returns>
        public override string ToString() {
            // Returns the raw message, so string concatenation of a message-less event yields an
            // empty string.
            return message;
        }

    }
}
