/*
 * Holds an auditor's descriptive settings as a plain mutable object: name, alias, description,
 * content type, parameters, source and container name. Each property reads and writes its backing
 * field directly, with two exceptions. Stateless stores its inverse in the stateful field. Version
 * starts as the version of the assembly that holds this class. Nothing is validated, so null or
 * empty values pass through unchanged.
 */
namespace FirstResponse.Framework
{
    using System;
    using System.Reflection;
    using Quarizo;

    /// <summary>
    /// Object to store auditor initialization information.
    /// </summary>
    public class AuditorInfo
    {
        #region Fields

        string auditorName;
        string aliasesAuditorName;
        string description;
        bool stateful;
        string contentType;
        AuditorParameterInfo[] parameters;
        string source;
        string containerName;

        #endregion

        #region Properties

        public string AuditorName
        {
            get { return auditorName; }
            set { auditorName = value; }
        }

        public string AliasesAuditorName
        {
            get { return aliasesAuditorName; }
            set { aliasesAuditorName = value; }
        }

        public Version Version
        {
            get { return version; }
            set { version = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Stored inverted: setting Stateless to true sets stateful to false, while the full
        /// constructor takes stateful directly.
        /// </summary>
        public bool Stateless
        {
            get { return !stateful; }
            set { stateful = !value; }
        }
        public string ContentType
        {
            get { return contentType; }
            set { contentType = value; }
        }
        public AuditorParameterInfo[] Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }

        public string Source
        {
            get { return source; }
            set { source = value; }
        }

        public string ContainerName
        {
            get { return containerName; }
            set { containerName = value; }
        }

        #endregion

        #region Constructors

        public AuditorInfo()
        {
        }

        /// <summary>
        /// Leaves description, alias and version at their defaults; with no trailing parameter
        /// arguments, params yields an empty array rather than null.
        /// </summary>
        public AuditorInfo(
            string auditorName,
            string source,
            string contentType,
            string containerName,
            bool stateful,
            params AuditorParameterInfo[] parameters)
        {
            this.auditorName = auditorName;
            this.source = source;
            this.contentType = contentType;
            this.containerName = containerName;
            this.stateful = stateful;
            this.parameters = parameters;

        }

 
        #endregion

        #region Private Fields

        /// <summary>
        /// Field initializers run before either constructor's body, so every instance starts with
        /// this assembly's version until Version is set.
        /// </summary>
        System.Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
        
        #endregion

    }
}
