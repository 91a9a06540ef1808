/*
 * Creates expert groups in three ways: blank, from a name, info and option list, or as copies that
 * keep the source Oid. Copy hands each option to the injected option factory. Both Copy and Create
 * pass through SetValues, which enforces length limits and attaches the options in list order.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;
using System;
using System.Collections.Generic;

namespace Selratia.Biz.Factories.ColorantSetAggregate
{
    public class ExpertGroupFactory : EntityFactoryBase<ExpertGroup>, IExpertGroupFactory
    {
        private readonly IExpertOptionFactory expertOptionFactory;

        public ExpertGroupFactory(IExpertOptionFactory expertOptionFactory)
        {
            this.expertOptionFactory = expertOptionFactory;
        }

        /// <summary>
        /// A null source throws; otherwise the copy reuses the source Oid and receives freshly
        /// copied options.
        /// </summary>
        public ExpertGroup Copy(IReadOnlyExpertGroup expertGroup)
        {
            Check.ArgumentNullCheck(expertGroup, nameof(expertGroup), nameof(Copy));

            var newExpertGroup = Create(expertGroup.Oid);
            var newExpertOptions = new List<ExpertOption>();

            foreach (var item in expertGroup.GetExpertOptions())
            {
                var newExpertOption = expertOptionFactory.Copy(item);
                newExpertOptions.Add(newExpertOption);
            }

            SetValues(newExpertGroup, expertGroup.Name, expertGroup.Info, newExpertOptions);

            return newExpertGroup;
        }

        public ExpertGroup Create(string name, string info, List<ExpertOption> expertOptions)
        {
            var expertGroup = Create();
            // A null option list is treated as empty, so the group is created with no options
            // instead of failing the null check in SetValues.
            SetValues(expertGroup, name, info, expertOptions ?? new List<ExpertOption>());

            return expertGroup;
        }

        public ExpertGroup CreateExpertGroup()
        {
            return Create();
        }

        private static void SetValues(ExpertGroup expertGroup, string name, string info, List<ExpertOption> expertOptions)
        {
            // Limits are checked before anything is assigned, so a 256-character name throws and
            // leaves the group untouched. A null name or info is allowed.
            if (name != null && name.Length > 255)
                throw new ArgumentException("Maximum length for name is 255");
            if (info != null && info.Length > 2000)
                throw new ArgumentException("Maximum length for info is 2000");

            Check.ArgumentNullCheck(expertOptions, nameof(expertOptions), nameof(SetValues));

            expertGroup.Name = name;
            expertGroup.Info = info;

            foreach (var expertOption in expertOptions)
            {
                expertGroup.AddExpertOption(expertOption);
            }
        }
    }
}
