namespace Quarizo
{
    using System;

    /// <summary>
    /// Derived classes put their cleanup in DisposeManaged and DisposeUnmanaged. Dispose runs that
    /// cleanup at most once, and CheckDisposed guards members after that.
    /// </summary>
    public abstract class DisposableBase : IDisposable
    {
        private bool disposed;

        public bool IsDisposed
        {
            get { return disposed; }
        }

        public void Dispose()
        {
            Dispose(true);
            // Cleanup has already run, so the finalizer would only repeat Dispose(false).
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Finalizer
        /// What you do not Dispose() yourself, gets handled by the garbage collector
        /// resulting in the below cleanup method.
        /// </summary>
        ~DisposableBase()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            // Managed objects are released only from Dispose(), because from the finalizer they
            // may already have been collected.
            if (disposing)
            {
                try
                {
                    DisposeManaged();
                }
                catch (Exception)
                {
                    // we are exiting - not much we can do about an exception
                }
            }
            try
            {
                DisposeUnmanaged();
            }
            catch (Exception)
            {
                // we are exiting - not much we can do about an exception
            }
            // This is set even when a cleanup step threw, so a second call returns early.
            disposed = true;
        }

        protected void CheckDisposed()
        {
            if (disposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
        }

        /// <summary>
        /// Dispose any managed objects this instance has
        /// </summary>
        protected virtual void DisposeManaged()
        {
            // do nothing
        }

        /// <summary>
        /// Dispose any unmanaged objects this instance has
        /// </summary>
        protected virtual void DisposeUnmanaged()
        {
            // do nothing
        }
    }
}
