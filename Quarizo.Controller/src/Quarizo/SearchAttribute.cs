/*
 * Holds one search criterion as three plain strings, a context, a term and a type string, behind
 * get and set properties with no checks or defaults. Each stays null until it is assigned, and
 * nothing here interprets the type string.
 */
using System.Xml.Serialization;


namespace Quarizo
{
    public class SearchAttribute
    {
        private string context;
        private string term;
        private string typeString;

        public string Context
        {
            get
            {
                return context;
            }
            set
            {
                this.context = value;
            }
        }

        public string Term
        {
            get
            {
                return term;
            }
            set
            {
                term = value;
            }
        }

        public string TypeString
        {
            get
            {
                return typeString;
            }
            set
            {
                typeString = value;
            }
        }
    }
}
