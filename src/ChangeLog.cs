using System.Collections.Generic;

namespace EfdReader
{
    /// <summary>
    /// Collects change records in the order they arrive.
    /// </summary>
    public sealed class ChangeLog
    {
        /// <summary>
        /// Changes that arrive while suspended are dropped, not queued.
        /// </summary>
        public void Record(IRecordSource change)
        {
            if (!suspended)
            {
                changes.Add(change);
            }
        }

        public IRecordSource[] ToArray()
        {
            return changes.ToArray();
        }

        public void Clear()
        {
            changes.Clear();
        }

        /// <summary>
        /// The parameter means "recording", so passing true resumes recording and false suspends
        /// it.
        /// </summary>
        public void SetSuspended(bool recording)
        {
            suspended = !recording;
        }

        private bool suspended;

        private List<IRecordSource> changes = new List<IRecordSource>();
    }
}
