/*
 * Aggregates the expert-system settings: lazily created collections of parameters, applications
 * and switch flags, plus an Exposed object. The queries first find the default application, which
 * is the first entry with DefaultApplication set, and then derive the default parameters and the
 * bad-rating rule from it. The on/off switch lives in the first Flags entry. Reading the switch
 * can add that entry, because CheckFlagsTable creates it on first access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob
{
    public class ExpertSystemParameters : ModelBase, IReadOnlyExpertSystemParameters
    {
        private ManualTrackingCollection<ExpertSystemParameter> expertSystemParameter;

        private ManualTrackingCollection<ExpertApplication> expertApplication;

        private ManualTrackingCollection<Flags> flags;

        private Exposed exposed;

        [ModelProperty(PropertyAlias = "ExSyPa")]
        public virtual ManualTrackingCollection<ExpertSystemParameter> ExpertSysParameters
        {
            get { return expertSystemParameter ?? (expertSystemParameter = new ManualTrackingCollection<ExpertSystemParameter>()); }
        }

        [ModelProperty(PropertyAlias = "ExAp")]
        public virtual ManualTrackingCollection<ExpertApplication> ExpertApplications
        {
            get { return expertApplication ?? (expertApplication = new ManualTrackingCollection<ExpertApplication>()); }
        }

        [ModelProperty(PropertyAlias = "Fl")]
        public virtual ManualTrackingCollection<Flags> Flags
        {
            get { return flags ?? (flags = new ManualTrackingCollection<Flags>()); }
        }

        [ModelProperty(PropertyAlias = "Ex")]
        public Exposed Exposed
        {
            // If null is assigned through the setter, the next read replaces it with a new
            // Exposed.
            get { return exposed ?? (exposed = new Exposed()); }
            set { exposed = value; }
        }

        #region IReadOnly implementation

        public Guid GetDefaultApplicationOid()
        {
            // Returns Guid.Empty when no application is marked as default.
            return GetDefaultApplication()?.ApplicationOid ?? Guid.Empty;
        }

        public IReadOnlyExpertApplication GetDefaultApplication()
        {
            // When several applications are marked as default, the earliest in collection order
            // wins.
            return ExpertApplications.FirstOrDefault(a => a.DefaultApplication);
        }

        public IReadOnlyCollection<IReadOnlyExpertSystemParameter> GetDefaultParameters()
        {
            var defaultOid = GetDefaultApplication()?.ApplicationOid ?? Guid.Empty;
            // Null entries are skipped. ToList returns a snapshot, so later changes to the
            // collection do not show up in the result.
            return ExpertSysParameters.Where(p => p != null && p.ApplicationOid == defaultOid).ToList();
        }

        public bool IsExpertSystemSwitchedOn
        {
            get
            {
                CheckFlagsTable();
                return Flags[0].SwitchedOn;
            }
            set
            {
                CheckFlagsTable();
                Flags[0].SwitchedOn = value;
            }
        }

        public bool GetRemoveRecipesWithBadExpertRating()
        {
            var application = GetDefaultApplication();
            // The order of the checks matters. With no default application, the switch is never
            // read, so CheckFlagsTable adds no Flags entry.
            return (application != null && IsExpertSystemSwitchedOn && !application.KeepBadIngredientsOrDefault);
        }

        #endregion

        /// <summary>
        /// Guarantees that Flags[0] exists, and only that entry is read or written here. For
        /// example, with an empty Flags table and three parameters, it adds one entry with
        /// SwitchedOn set to true; with no parameters, it adds one with SwitchedOn set to false.
        /// </summary>
        protected void CheckFlagsTable()
        {
            if (Flags.Count == 0)
            {
                var systemOn = ExpertSysParameters.Count > 0;
                Flags.Add(new Flags { SwitchedOn = systemOn });
            }
        }
    }
}
