/*
 * Exception that can carry the Header it concerns; both constructors leave that Header null until
 * it is set.
 */
using System;

namespace Quarizo
{
    public class HeaderException : Exception
    {
        Header header;

        public HeaderException()
            : base()
        {
        }

        public HeaderException(string message)
            : base(message)
        {
        }

        public Header Header
        {
            get { return header; }
            set { header = value; }
        }
    }
}
