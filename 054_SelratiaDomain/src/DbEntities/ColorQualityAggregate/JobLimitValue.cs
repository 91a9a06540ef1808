/*
 * A persisted limit value holding four numbers: the value itself, a step percentage, a scoring
 * parameter and an index. Every setter writes through the inherited SetValuePersistent instead of
 * assigning its field directly, and each property carries a short alias through ModelProperty.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Newtonsoft.Json;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
    public class JobLimitValue : ModelBase, IJobLimitValue
    {
        private double valueField;
        private double stepPercentage;
        private double scoringParameter;
        private int index;

        [ModelProperty(PropertyAlias = "Va")]
        public double Value
        {
            get { return valueField; }
            set { SetValuePersistent(ref valueField, value); }
        }

        [ModelProperty(PropertyAlias = "StPe")]
        public double StepPercentage
        {
            get { return stepPercentage; }
            set { SetValuePersistent(ref stepPercentage, value); }
        }

        [ModelProperty(PropertyAlias = "BeUpLiSc")]
        public double ScoringParameter
        {
            get { return scoringParameter; }
            set { SetValuePersistent(ref scoringParameter, value); }
        }

        [ModelProperty(PropertyAlias = "In")]
        public int Index
        {
            get { return index; }
            set { SetValuePersistent(ref index, value); }
        }
    }
}
