/*
 * Defines a fixed set of job lifecycle states, each with a code, an untranslated name, a
 * delegate-built display name and a required permission. Static initialization registers each
 * state by code, then builds a table of the states reachable from each one. GetAllowedTargetStates
 * takes that table row, or every state for admins, and keeps only states the user holds permission
 * for. TransitionAllowed checks one target against that list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Claims;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;

namespace Selratia.Domain.Constants
{
    public class LifeCycleStatus : ILifeCycleStatus
    {
        /// <summary>
        /// Must stay declared above the status fields: static initializers run in textual order and
        /// each constructor adds itself here, so declaring it later would leave it null when the
        /// first status is built.
        /// </summary>
        private static readonly Dictionary<int, ILifeCycleStatus> AllElementsDictionaryByCode = new();

        public static readonly ILifeCycleStatus UNDEFINED = new LifeCycleStatus(0, "-", Permission.JobStatusUndefined,
            () => { return "-"; });

        public static readonly ILifeCycleStatus CREATION = new LifeCycleStatus(1, "CREATION",
            Permission.JobStatusCreation, () => { return LiteralsResx.CREATION; });

        public static readonly ILifeCycleStatus IN_PROGRESS = new LifeCycleStatus(2, "IN_PROGRESS",
            Permission.JobStatusInProgress, () => { return LiteralsResx.IN_PROGRESS; });

        public static readonly ILifeCycleStatus COMPLETED = new LifeCycleStatus(3, "COMPLETED",
            Permission.JobStatusCompleted, () => { return LiteralsResx.COMPLETED; });

        public static readonly ILifeCycleStatus ARCHIVED = new LifeCycleStatus(4, "ARCHIVED",
            Permission.JobStatusArchived, () => { return LiteralsResx.ARCHIVED; });

        public static readonly ILifeCycleStatus[] ALL_STATES =
            { UNDEFINED, CREATION, IN_PROGRESS, COMPLETED, ARCHIVED };

        public static ILifeCycleStatus[] ALL_BUT_UNDEFINED_STATES =
            { CREATION, IN_PROGRESS, COMPLETED, ARCHIVED };

        /// <summary>
        /// Keyed by the boxed int code; each value is the array of states reachable from that code.
        /// </summary>
        private static readonly Hashtable TransitionTable;

        private readonly int code;
        private readonly string name;
        private readonly Permission permission;
        private readonly Func<string> displayNameDelegate;

        static LifeCycleStatus()
        {
            // Runs after all field initializers, so every status exists here. Each row includes
            // its own state, so staying put counts as allowed, and ARCHIVED allows nothing else.
            TransitionTable = new Hashtable();
            TransitionTable.Add(UNDEFINED.Code, new[] { UNDEFINED, CREATION, IN_PROGRESS });
            TransitionTable.Add(CREATION.Code, new[] { CREATION, IN_PROGRESS });
            TransitionTable.Add(IN_PROGRESS.Code, new[] { IN_PROGRESS, COMPLETED });
            TransitionTable.Add(COMPLETED.Code, new[] { COMPLETED, ARCHIVED });
            TransitionTable.Add(ARCHIVED.Code, new[] { ARCHIVED });
        }

        private LifeCycleStatus(int code, string name, Permission permission,
            Func<string> displayNameDelegate)
        {
            this.code = code;
            this.name = name;
            this.permission = permission;
            this.displayNameDelegate = displayNameDelegate;
            // A second status with an existing code makes Add throw, which fails type
            // initialization.
            AllElementsDictionaryByCode.Add(code, this);
        }


        /// <summary>
        /// Linear scan of ALL_STATES; unlike FromCodeOrDefault, an unknown code throws instead of
        /// falling back.
        /// </summary>
        public static ILifeCycleStatus GetStatus(int code)
        {
            foreach (ILifeCycleStatus status in ALL_STATES)
                if (status.Code == code)
                    return status;

            throw new Exception("No lifecycle status defined for code: " + code);
        }

        #region ILifeCycleStatus Members

        public int Code
        {
            get => code;
        }

        public string Name
        {
            // The delegate runs on every read, so the text is fetched each time rather than fixed
            // at construction.
            get => displayNameDelegate.Invoke();
        }

        public string NameUntranslated => name;

        public bool CurrentUserHasPermission(ClaimsPrincipal claimsPrincipal)
        {
            return claimsPrincipal.HasColibriPermission(permission);
        }

        public bool TransitionAllowed(ILifeCycleStatus target, ClaimsPrincipal claimsPrincipal)
        {
            foreach (ILifeCycleStatus allowedTargetStates in GetAllowedTargetStates(claimsPrincipal))
                if (allowedTargetStates.Equals(target))
                    return true;

            return false;
        }

        public ILifeCycleStatus[] GetAllowedTargetStates(ClaimsPrincipal claimsPrincipal)
        {
            List<ILifeCycleStatus> allowedStatusList = new List<ILifeCycleStatus>();
            // Admins bypass the transition table entirely, though each state still passes the
            // per-state filter below.
            if (claimsPrincipal.HasColibriPermission(Permission.JobAdminStatus))
                allowedStatusList.AddRange(ALL_STATES);
            else
                allowedStatusList.AddRange((ILifeCycleStatus[])TransitionTable[code]);

            // Example: from IN_PROGRESS, a non-admin holding only JobStatusCompleted gets
            // [COMPLETED], since IN_PROGRESS itself fails its permission check.
            List<ILifeCycleStatus> allowedStatusAccordingUserPermissions = new List<ILifeCycleStatus>();
            foreach (ILifeCycleStatus lifeCycleStatus in allowedStatusList)
                if (lifeCycleStatus.CurrentUserHasPermission(claimsPrincipal))
                    allowedStatusAccordingUserPermissions.Add(lifeCycleStatus);

            return allowedStatusAccordingUserPermissions.ToArray();
        }

        #endregion

        /// <summary>
        /// Equality is by code alone, so any ILifeCycleStatus with the same code matches.
        /// GetHashCode returns that code to stay consistent.
        /// </summary>
        public override bool Equals(object? obj)
        {
            ILifeCycleStatus? lifeCycleStatus = obj as ILifeCycleStatus;
            if (lifeCycleStatus == null)
                return false;
            return Code == lifeCycleStatus.Code;
        }

        public override int GetHashCode()
        {
            return code;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Null and unregistered codes both yield UNDEFINED, so 7 or null gives code 0.
        /// </summary>
        public static ILifeCycleStatus FromCodeOrDefault(int? code)
        {
            return code.HasValue && AllElementsDictionaryByCode.ContainsKey(code.Value)
                ? AllElementsDictionaryByCode[code.Value]
                : Default();
        }

        public static ILifeCycleStatus Default()
        {
            return UNDEFINED;
        }
    }
}
