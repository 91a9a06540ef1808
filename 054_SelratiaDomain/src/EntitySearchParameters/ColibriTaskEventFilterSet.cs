/*
 * Filters task events by task key and by event status. Both sets start null and are created by the
 * first matching Add call. Task keys are either merged as a group or added one at a time, and
 * statuses are stored as the integers that RecipeCalcStatus.ToInt returns.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    public class ColibriTaskEventFilterSet : FilterSet
    {
        private HashSet<Guid> colibriTaskKeys;
        private HashSet<int> eventStatus;

        [ModelProperty(PropertyAlias = "CoTaKe")]
        public HashSet<Guid> ColibriTaskKeys { get => colibriTaskKeys; set => colibriTaskKeys = value; }
        [ModelProperty(PropertyAlias = "EvSt")]
        public HashSet<int> EventStatus { get => eventStatus; set => eventStatus = value; } 


        /// <summary>
        /// Only the integer form is stored, so EventStatus holds ints rather than RecipeCalcStatus
        /// values. Adding the same status twice leaves a single entry.
        /// </summary>
        public void AddEventStatus(RecipeCalcStatus recipeCalcStatus)
        {
            if(eventStatus == null)
            {
                eventStatus = new HashSet<int>();
            }
            eventStatus.Add(recipeCalcStatus.ToInt());
        }

        public void AddColibriTaskKeys(IEnumerable<Guid> oids)
        {
            if (colibriTaskKeys == null)
            {
                colibriTaskKeys = new HashSet<Guid>();
            }
            colibriTaskKeys.UnionWith(oids);
        }

        public void AddColibriTaskKeys(Guid oid)
        {
            if (colibriTaskKeys == null)
            {
                colibriTaskKeys = new HashSet<Guid>();
            }
            colibriTaskKeys.Add(oid);
        }
    }
}
