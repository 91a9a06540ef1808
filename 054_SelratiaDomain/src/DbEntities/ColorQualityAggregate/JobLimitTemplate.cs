/*
 * Holds a list of value templates and picks the one that applies to a given index; the constructor
 * starts the list empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
    public class JobLimitTemplate
    {
        public JobLimitTemplate()
        {
            TemplateValues = new List<JobLimitValueTemplate>();
        }

        [ModelProperty(PropertyAlias = nameof(TemplateValues))]
        public List<Selratia.Domain.DbEntities.ColorQualityAggregate.JobLimitValueTemplate> TemplateValues { get; set; }

        /// <summary>
        /// Expects TemplateValues sorted by ascending Index. It returns the entry with the largest
        /// Index not above index, or the first entry when index is below all of them. With Indexes
        /// 0, 5 and 10: 3 gives 0, 5 gives 5, -1 gives 0, and 12 gives 10 through LastOrDefault. An
        /// empty list gives null.
        /// </summary>
        public JobLimitValueTemplate GetByIndex(int index)
        {
            JobLimitValueTemplate before = null;
            foreach (JobLimitValueTemplate currentValue in TemplateValues)
            {
                if (before == null)
                {
                    if (index < currentValue.Index)
                    {
                        return currentValue;
                    }
                }
                else
                {
                    if (index < currentValue.Index)
                    {
                        return before;
                    }

                    if (index == currentValue.Index)
                    {
                        return currentValue;
                    }
                }

                before = currentValue;
            }

            return TemplateValues.LastOrDefault();
        }
    }
}
