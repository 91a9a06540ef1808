/*
 * Describes one expert-system parameter: a key with its identifier, a limit kind, a numeric
 * default, a memo, and identifiers that link it to an option, a group and an application. Every
 * property writes through ModelBase's SetValuePersistent under a ModelProperty alias.
 * ExpertSystemParameters collects these objects and filters them by ApplicationOid to find the
 * parameters of its default application.
 */
using System;
using System.ComponentModel;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;

namespace Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob
{
    public class ExpertSystemParameter : ModelBase, IReadOnlyExpertSystemParameter
    {
        private Guid expertKeyOid;
        private string expertKey;
        private EXPERT_LIMITKIND limitKind;
        private double defaultValue;
        private string memo;
        private Guid expertOptionOid;
        private Guid expertGroupOid;
        private Guid applicationOid;

        [ModelProperty(PropertyAlias = "ExKeOi")]
        public Guid ExpertKeyOid
        {
            get { return expertKeyOid; }
            set { SetValuePersistent(ref expertKeyOid, value); }
        }

        [ModelProperty(PropertyAlias = "ExKe")]
        public string ExpertKey
        {
            get { return expertKey; }
            set { SetValuePersistent(ref expertKey, value); }
        }

        /// <summary>
        /// The DefaultValue(0) attribute only describes the default; it assigns nothing, and an
        /// unset enum field already holds its zero value.
        /// </summary>
        [DefaultValue(0)]
        [ModelProperty(PropertyAlias = "LiKi")]
        public EXPERT_LIMITKIND LimitKind
        {
            get { return limitKind; }
            set { SetValuePersistent(ref limitKind, value); }
        }

        /// <summary>
        /// Unlike the enum above, this double carries no DefaultValue attribute and starts at 0.0
        /// until assigned.
        /// </summary>
        [ModelProperty(PropertyAlias = "DeVa")]
        public double DefaultValue
        {
            get { return defaultValue; }
            set { SetValuePersistent(ref defaultValue, value); }
        }

        [ModelProperty(PropertyAlias = "Me")]
        public string Memo
        {
            get { return memo; }
            set { SetValuePersistent(ref memo, value); }
        }

        [ModelProperty(PropertyAlias = "ExOpOi")]
        public Guid ExpertOptionOid
        {
            get { return expertOptionOid; }
            set { SetValuePersistent(ref expertOptionOid, value); }
        }

        [ModelProperty(PropertyAlias = "ExGrOi")]
        public Guid ExpertGroupOid
        {
            get { return expertGroupOid; }
            set { SetValuePersistent(ref expertGroupOid, value); }
        }

        /// <summary>
        /// Links the parameter to an ExpertApplication; GetDefaultParameters keeps only the
        /// parameters whose value equals the default application's ApplicationOid.
        /// </summary>
        [ModelProperty(PropertyAlias = "ApOi")]
        public Guid ApplicationOid
        {
            get { return applicationOid; }
            set { SetValuePersistent(ref applicationOid, value); }
        }
    }
}
