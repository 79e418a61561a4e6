using System;

namespace XnLib
{
    /// <summary>
    /// Implementation of the profiler marker object to be used as a scoped variable.
    /// Starts the given profiler on creation and stops it on dispose.
    /// Use using statement so that passing out of scope will dispose the object and record the exit.
    /// e.g.
    /// using (new XnProfileMarker(profiler))
    /// {
    ///    CallSomeMethod();
    /// }
    /// </summary>
    public struct XnProfileMarker : IDisposable
    {
        /// <summary>
        /// A marker made with default() has no profiler, so Dispose would throw. Build it only
        /// through this constructor.
        /// </summary>
        XnProfiler m_profiler;
        public XnProfileMarker(XnProfiler profiler)
        {
            m_profiler = profiler;
            profiler.Start();
        }
        // Implementation of the Dispose pattern.
        public void Dispose()
        {
            m_profiler.Stop();
        }
    }
}
