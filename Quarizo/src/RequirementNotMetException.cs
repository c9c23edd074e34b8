namespace Quarizo
{
    using System;

    /// <summary>
    /// Exception class used when a required pre-condition does not evaluate to <c>true</c>.
    /// </summary>
    public class RequirementNotMetException : Exception
    {
        /// <summary>
        /// Provides the short description of the requirement which failed, suitable for exception handlers.
        /// </summary>
        private string requirement;
        /// <summary>
        /// This holds the text passed as requirement to the two-string constructor. With the
        /// three-argument form it is the requirement, a newline and the message.
        /// </summary>
        public string Requirement
        {
            get { return requirement; }
            set { requirement = value; }
        }
        
        /// <summary>
        /// Provides an exception, the message for the user, and the type of object (component) which caused the error.
        /// </summary>
        /// <param name="requirement"></param>
        /// <param name="message"></param>
        /// <param name="sender"></param>
        public RequirementNotMetException(string requirement, string message, object sender)
            : this(string.Format("{0}{1}{2}", requirement, Environment.NewLine, message), sender.GetType().Name)
        {
        }

        /// <summary>
        /// Provides an exception and the type of object (component) which caused the error.
        /// </summary>
        /// <param name="requirement"></param>
        /// <param name="sender"></param>
        public RequirementNotMetException(string requirement, object sender)
            : this(requirement, sender.GetType().Name)
        {
        }

        /// <summary>
        /// Provides an exception and the name of the component which caused the error.
        /// </summary>
        /// <param name="requirement"></param>
        /// <param name="component"></param>
        public RequirementNotMetException(string requirement, string component)
            : base(string.Format("{0} failed requirement \"{1}\"", component, requirement))
        {
            // The sender forms pass only the sender's type name as the component, and a null
            // sender fails before this point. For component "Parser" and requirement "x > 0",
            // Message reads: Parser failed requirement "x > 0".
            this.requirement = requirement;
        }
    }
}
