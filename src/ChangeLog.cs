/*
 * Collects change records in the order they arrive. While recording is suspended, offered records
 * are dropped rather than queued, and ToArray returns a copy of the list.
 */
using System.Collections.Generic;

namespace EfdReader
{
    public sealed class ChangeLog
    {
        public void Record(IRecordSource change)
        {
            // Records arriving while suspended are lost; resuming does not bring them back.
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
        /// Passing true suspends recording and false resumes it.
        /// </summary>
        public void SetSuspended(bool value)
        {
            suspended = value;
        }

        private bool suspended;

        private List<IRecordSource> changes = new List<IRecordSource>();
    }
}
