using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Diagnostics;


namespace Quarizo {
    /// <summary>
    /// Command Line Argument Parser with routines useful for interpreting
    /// the most common styles of arguments.
    /// </summary>
    [DebuggerStepThrough]
    public class Arguments {

        ArgsCollection parameters = new ArgsCollection();
        /// <summary>
        /// The actual list of parameters
        /// </summary>
        public ArgsCollection Parameters { get { return parameters; } }

        /// <summary>
        /// Splits on a leading "-", "--" or "/" and on "=" or ":". e.g. "--name=val" gives ["",
        /// "name", "val"], "/flag" gives ["", "flag"], and "val" gives ["val"].
        /// </summary>
        Regex spliter = new Regex(@"^-{1,2}|^/|=|:", RegexOptions.IgnoreCase|RegexOptions.Compiled);
        /// <summary>
        /// Strips at most one leading and one trailing quote, e.g. "\"a b\"" becomes "a b";
        /// unbalanced quotes are stripped too.
        /// </summary>
        Regex remover = new Regex(@"^['""]?(.*?)['""]?$", RegexOptions.IgnoreCase|RegexOptions.Compiled);


        /// <summary>
        /// Parse the arguments
        /// </summary>
        public Arguments( string[] args ) {
            // Holds a switch name still waiting for its value from the next argument.
            string currentName = null;
            string[] parts;
            foreach( string arg in args ) {
                parts = spliter.Split( arg, 3 );
                if( currentName != null && parts[0].Length > 0 ) {
                    // Not a switch: the whole argument is the pending switch's value.
                    parts = new string[] { arg };
                }
                switch( parts.Length ) {
                    case 1:
                        if( currentName != null ) {
                            // A pending switch takes the bare value only once; if it is already
                            // defined, this value is not added to it.
                            if( !parameters.ContainsKey( currentName ) ) {
                                parts[0] = remover.Replace( parts[0], "$1" );
                                parameters.Add( currentName, parts[0] );
                            }
                            currentName = null;
                        }
                        // Every bare argument also lands under the empty key, last one winning,
                        // and unquoted, unlike the value given to a switch.
                        parameters[string.Empty] = parts[0];
                        break;
                    case 2:
                        if( currentName != null ) {
                            // A switch followed by another switch is recorded with an empty value,
                            // so it still counts as defined.
                            parameters.Add( currentName, string.Empty );
                        }
                        currentName = parts[1];
                        break;
                    case 3:
                        if( currentName != null ) {
                            // Same as above: a pending switch is closed with an empty value before
                            // the inline one is stored.
                            parameters.Add( currentName, string.Empty );
                        }
                        currentName = parts[1];
                        parts[2] = remover.Replace( parts[2], "$1" );
                        // NameValueCollection.Add appends on a repeated name, so "-a=1 -a=2" reads
                        // back as "1,2".
                        parameters.Add( currentName, parts[2] );
                        currentName = null;
                        break;
                }
            }
            if( currentName != null ) {
                // A trailing switch with no value is kept as defined with an empty string.
                parameters.Add( currentName, string.Empty );
            }
        }

        /// <summary>
        /// Access a specific parameter
        /// </summary>
        public string this[string param] {
            // Returns null for an undefined name and "" for a bare switch.
            get { return parameters[param]; }
        }
        
        /// <summary>
        /// A very simple subclass of NameValueCollection for parameters
        /// </summary>
        public class ArgsCollection : NameValueCollection {
            /// <summary>
            /// Determines if a given parameter is defined
            /// </summary>
            /// <param name="parameter">the parameter to check</param>
            public bool ContainsKey( string parameter ) {
                // Exact, case-sensitive match against the current keys; a linear scan over
                // AllKeys.
                return ( null != Array.Find( AllKeys, m => m == parameter ) );
            }
        }

        /// <summary>
        /// Checks if all of the given parameters are defined
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public bool DefinesAll( params string[] args ) {
            foreach( string item in args ) {
                // Only a missing name fails; a switch given with an empty value passes.
                if( this[item] == null ) {
                    return false;
                }
            }
            return true;
        }



        /// <summary>
        /// Number of parameters
        /// </summary>
        public int Count { get { return parameters.Count; } }
    }
}
