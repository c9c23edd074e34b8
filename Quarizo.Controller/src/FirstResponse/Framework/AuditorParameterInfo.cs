/*
 * Holds a name, a type and a description as plain strings behind get and set properties. Nothing
 * is checked or defaulted, so each value stays null until it is assigned.
 */
using System;

namespace FirstResponse.Framework
{
    public class AuditorParameterInfo
    {
        private string name;
        private string type;
        private string description;

        public AuditorParameterInfo() { }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public string Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }
    }
}
