/*
 * Base for wrappers around native pointers. The pointer is released only if it is owned, non-zero
 * and not yet disposed. The finalizer calls Dispose as a fallback, and a successful release
 * suppresses finalization.
 */
using System;

namespace EfdReader
{
    public abstract class NativeHandle : IDisposable
    {
        protected abstract void ReleaseHandle();

        protected NativeHandle(IntPtr value, bool owns)
        {
            handle = value;
            ownsHandle = owns;
            if (handle != IntPtr.Zero)
            {
                // A virtual call from the constructor runs a subclass override before that
                // subclass's constructor body has run.
                Attach(handle);
            }
        }

        ~NativeHandle()
        {
            Dispose();
        }

        internal virtual void Attach(IntPtr value)
        {
        }

        public void Dispose()
        {
            if (!disposed && ownsHandle && handle != IntPtr.Zero)
            {
                ReleaseHandle();
                ClearHandle();
            }
            // Set even when nothing was released, so turning on ownership later cannot cause a
            // release.
            disposed = true;
        }

        public virtual bool GetOwnsHandle()
        {
            return ownsHandle;
        }

        internal virtual void SetOwnsHandle(bool value)
        {
            ownsHandle = value;
        }

        public virtual IntPtr GetHandle()
        {
            return handle;
        }

        private void ClearHandle()
        {
            handle = IntPtr.Zero;
            // After the release there is nothing left to free, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        protected IntPtr handle;

        protected bool ownsHandle;

        protected bool disposed;
    }
}
