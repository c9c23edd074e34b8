using System;

namespace Quarizo
{


    /// <summary>
    /// Serves as a form of lazy loading for shared resources.
    /// Creates a pluggable requirement to be populated at runtime
    /// to cover the needs of dependent classes.
    /// </summary>
    /// <typeparam name="T">Abstract type (interface class or base class)</typeparam>
    public class Requirement<T>
    {
        /// <summary>
        /// Stays unset until something assigns it. Handlers of ProviderRequired are the intended
        /// place to fill it in at run time.
        /// </summary>
        private T provider;
        public T Provider { get { if ( provider == null ) OnProviderRequired(); return provider; } set { provider = value; } }

        private string helpText;
        public string HelpText { get { return helpText; } set { helpText = value; } }

        /// <summary>
        /// Triggers a request for a requirement to be provided at run-time
        /// </summary>
        public event EventHandler<RequirementEventArgs> ProviderRequired;

        /// <summary>
        /// Sends a provider required event
        /// </summary>
        protected virtual void OnProviderRequired()
        {
            // Nothing happens when no handler is subscribed, and the event args carry no data.
            if ( ProviderRequired != null )
            {
                var args = new RequirementEventArgs();
                ProviderRequired( this, args );
            }
        }

        /// <summary>
        /// Allow the requirements to be used as if they were type T
        /// </summary>
        /// <param name="r">requirement</param>
        /// <returns>Instance of provider class</returns>
        public static implicit operator T(Requirement<T> r)
        {
            // A null requirement throws here. An unset provider converts to default(T).
            return r.Provider;
        }

        /// <summary>
        /// Provides additional information about the event
        /// </summary>
        public class RequirementEventArgs : EventArgs
        {
        }
    }
}
