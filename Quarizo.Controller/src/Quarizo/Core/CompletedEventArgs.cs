/*
 * Event arguments carrying one arbitrary state object for a completion notification.
 */
using System;


namespace Quarizo.Core
{
    public class CompletedEventArgs : EventArgs
    {
        object state;
        public object State
        {
            get
            {
                return state;
            }

            set
            {
                state = value;
            }
        }

        /// <summary>
        /// Convert.ToString yields an empty string when state is null.
        /// </summary>
        public override string ToString()
        {
            return Convert.ToString(state);
        }
    }
}
