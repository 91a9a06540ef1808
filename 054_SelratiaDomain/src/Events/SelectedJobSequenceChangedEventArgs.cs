/*
 * Carries the oid of the newly selected job sequence, fixed at construction.
 */
using System;

namespace Selratia.Domain.Events
{
    public class SelectedJobSequenceChangedEventArgs
    {
        public SelectedJobSequenceChangedEventArgs(Guid selectedJobSequenceOid)
        {
            SelectedJobSequenceOid = selectedJobSequenceOid;
        }

        public Guid SelectedJobSequenceOid { get; }
    }
}
