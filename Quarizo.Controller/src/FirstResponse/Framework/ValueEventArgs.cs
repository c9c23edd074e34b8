/*
 * Event data carrying one value of type T, which handlers may read or replace. It also has the
 * Cancel flag from CancelEventArgs, so a handler can veto the action.
 */
using System.ComponentModel;

namespace FirstResponse.Framework
{
    public class ValueEventArgs<T> : CancelEventArgs
    {
        T value;
        public T Value 
        {
            get { return value; }
            set { this.value = value; }
        }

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
