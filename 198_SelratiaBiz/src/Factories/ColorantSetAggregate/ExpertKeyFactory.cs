/*
 * Creates expert keys blank, from explicit values, or as copies that keep the source Oid.
 * SetValues validates lengths and then assigns ExpertKey1, Memo, LimitKind and DefaultValue.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;
using System;

namespace Selratia.Biz.Factories.ColorantSetAggregate
{
    public class ExpertKeyFactory : EntityFactoryBase<ExpertKey>, IExpertKeyFactory
    {
        /// <summary>
        /// The parameter and local are named expertGroup but hold an expert key. A null source
        /// throws, and the copy reuses the source's Oid.
        /// </summary>
        public ExpertKey Copy(IReadOnlyExpertKey expertGroup)
        {
            Check.ArgumentNullCheck(expertGroup, nameof(expertGroup), nameof(Copy));

            var newExpertGroup = Create(expertGroup.Oid);

            SetValues(newExpertGroup, expertGroup.ExpertKey1, expertGroup.Memo, expertGroup.LimitKind, expertGroup.DefaultValue);

            return newExpertGroup;
        }

        public ExpertKey Create(string expertKey1, string memo, EXPERT_LIMITKIND? limitKind, double? defaultValue)
        {
            var expertKey = Create();
            SetValues(expertKey, expertKey1, memo, limitKind, defaultValue);

            return expertKey;
        }

        public ExpertKey CreateExpertKey()
        {
            return Create();
        }

        private static void SetValues(ExpertKey expertGroup, string expertKey1, string memo, EXPERT_LIMITKIND? limitKind, double? defaultValue)
        {
            // ExpertKey1 may be at most 50 characters and memo at most 2000, though the messages
            // call them name and info. A 51-character key throws before any field is set, and
            // nulls pass.
            if (expertKey1 != null && expertKey1.Length > 50)
                throw new ArgumentException("Maximum length for name is 50");
            if (memo != null && memo.Length > 2000)
                throw new ArgumentException("Maximum length for info is 2000");

            expertGroup.ExpertKey1 = expertKey1;
            expertGroup.Memo = memo;
            expertGroup.LimitKind = limitKind;
            expertGroup.DefaultValue = defaultValue;
        }
    }
}
