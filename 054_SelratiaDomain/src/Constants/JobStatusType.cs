/*
 * Defines the job statuses as shared instances, each pairing a JobStatusTypeEnum with a localized
 * name and a fixed Guid. The constructor registers each instance in a static dictionary, which
 * backs enum lookup, the list of all states, the allowed-state list and reverse lookup by Guid. An
 * unknown enum or status code yields Undefined, while an unknown Guid yields null.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Exceptions;
using Selratia.Localization.Abstractions;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Selratia.Domain.Constants
{
    public class JobStatusType
    {
        /// <summary>
        /// Must stay above the instance fields; static initializers run in text order and every
        /// constructor adds to it.
        /// </summary>
        private static readonly Dictionary<JobStatusTypeEnum, JobStatusType> dictionary =
            new Dictionary<JobStatusTypeEnum, JobStatusType>();

        public static readonly JobStatusType Undefined = new JobStatusType(JobStatusTypeEnum.Undefined,
            () => LiteralsResx.UNDEFINED, new Guid("2D3A4223-0F27-4BD1-A77C-F8C9575EEF17"));

        public static readonly JobStatusType Setup = new JobStatusType(JobStatusTypeEnum.Setup,
            () => LiteralsResx.Setup, new Guid("EE4DA421-AF5D-4639-8470-C5AB27451F15"));

        public static readonly JobStatusType Proofprint = new JobStatusType(JobStatusTypeEnum.Proofprint,
            () => LiteralsResx.ProofPrint, new Guid("4A5B470A-B2A6-4D02-BF7C-07F1FFB45338"));

        public static readonly JobStatusType Production = new JobStatusType(JobStatusTypeEnum.Production,
            () => LiteralsResx.Production, new Guid("0FB0771D-45DC-4B31-9DB6-56F9F8CC4745"));

        public static readonly JobStatusType Completed = new JobStatusType(JobStatusTypeEnum.Completed,
            () => LiteralsResx.COMPLETED, new Guid("27763CC8-A2B7-48C8-9F7B-E7BD17C7F79C"));

        public static readonly JobStatusType Archived = new JobStatusType(JobStatusTypeEnum.Archived,
            () => LiteralsResx.ARCHIVED, new Guid("C4634CD0-C264-4BBD-B505-63EB475994EE"));

        private JobStatusType(JobStatusTypeEnum typeEnum, Func<string> displayNameDelegate, Guid itemOid)
        {
            TypeEnum = typeEnum;
            DisplayNameDelegate = displayNameDelegate;
            ItemOid = itemOid;
            dictionary.Add(TypeEnum, this);
        }

        public JobStatusTypeEnum TypeEnum { get; }

        private Func<string> DisplayNameDelegate { get; }

        public string DisplayName
        {
            get { return DisplayNameDelegate.Invoke(); }
        }

        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// Each instance's fixed Guid, given in its field initializer; GetByItemOidOrNull maps it
        /// back to the instance.
        /// </summary>
        [DoNotSerializeToUi]
        public Guid ItemOid { get; }

        public static JobStatusType FromEnumOrDefault(JobStatusTypeEnum typeEnum)
        {
            if (!dictionary.TryGetValue(typeEnum, out var jobStatusType))
                return Undefined;
            return jobStatusType;
        }

        public static IList<JobStatusType> GetAllowedStates(JobType jobType)
        {
            // Returns every status except Undefined and Proofprint, that is Setup, Production,
            // Completed and Archived.
            return dictionary.Values
                .Where(x => x.TypeEnum != JobStatusTypeEnum.Undefined && x.TypeEnum != JobStatusTypeEnum.Proofprint)
                .ToList();
        }

        public static IReadOnlyCollection<JobStatusType> GetAll()
        {
            return dictionary.Values;
        }

        public static JobStatusType FromLifeCycleStatus(int statusCode)
        {
            // Codes 1 to 4 map to Setup, Production, Completed and Archived; 0, 5 or any other
            // code yields Undefined, and Proofprint never comes from a code.
            switch (statusCode)
            {
                case 1: return Setup;
                case 2: return Production;
                case 3: return Completed;
                case 4: return Archived;
                default: return Undefined;
            }
        }

        public static JobStatusType GetByItemOidOrNull(Guid itemOid)
        {
            // Linear scan over the registered statuses; returns null when no ItemOid matches, so
            // callers must check before use.
            return dictionary.Values.FirstOrDefault(i => i.ItemOid == itemOid);
        }
    }
}
