/*
 * Event data carrying one value of type T, which handlers can read or replace, plus the Cancel
 * flag from CancelEventArgs. The parameterless constructor leaves Value at default(T).
 */
using System.ComponentModel;

namespace Quarizo
{
    public class ValueEventArgs<T> : CancelEventArgs
    {
        T value;
        public T Value 
        {
            get { return value; }
            set { this.value = value; }
        }

        public ValueEventArgs() { }

        public ValueEventArgs(T value)
        {
            this.value = value;
        }

        public ValueEventArgs(T value, bool cancel)
            : base(cancel)
        {
            this.value = value;
        }
    }
}
