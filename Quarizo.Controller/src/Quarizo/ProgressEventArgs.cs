/*
 * Event data for progress reports, carrying a `ProgressInfo` and inheriting the `Cancel` flag so a
 * handler can ask the reporter to stop. `DebuggerStepThrough` makes the debugger step over its
 * members.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;

namespace Quarizo {
    [DebuggerStepThroughAttribute()]
    public class ProgressEventArgs : CancelEventArgs {

        ProgressInfo progress;

        public ProgressInfo Progress {
            get { return progress; }
            set { progress = value; }
        }

        public ProgressEventArgs() {
        }

        public ProgressEventArgs(ProgressInfo pi) {
            Progress = pi;
        }

        public override string ToString() {
            // Convert.ToString returns an empty string when Progress is null.
            return Convert.ToString(Progress);
        }
    }
}
