/*
 * Describes an evenly spaced numeric range by a minimum, a maximum and either a step count or a
 * step size, and enumerates the values in it. Setting Min, Max or Steps recomputes the step size,
 * while setting StepSize recomputes Steps instead, so whichever of the two was written last
 * determines the other. The nested enumerator walks the indexer from 0 to Steps - 1 on the live
 * range object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Newtonsoft.Json;

namespace Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2
{
    /// <summary>
    /// JsonObject makes Newtonsoft serialize the range as an object with its properties instead of
    /// as an array of its enumerated values.
    /// </summary>
    [JsonObject]
    public class LabRange : ModelBase, IEnumerable<double>
    {
        public class RangeEnumerator : IEnumerator<double>
        {
            private readonly LabRange range;

            private int step;

            public RangeEnumerator(LabRange range)
            {
                this.range = range;
                // Starts before the first value; reading Current before MoveNext asks the indexer
                // for step -1, which throws.
                step = -1;
            }

            double IEnumerator<double>.Current => range[step];
            
            bool IEnumerator.MoveNext()
            {
                step++;
                // Steps is read on each call, so changing it during an iteration changes where
                // enumeration stops.
                return step < range.Steps;
            }

            void IEnumerator.Reset()
            {
                step = -1;
            }

            object IEnumerator.Current => range[step];

            public void Dispose()
            {
            }
        }

        public LabRange()
        {
            Min = 0;
            Max = 0;
            Steps = 0; // steps
        }
        
        /// <summary>
        /// Bounds only, with no steps yet (as the parameterless form): enumeration yields nothing
        /// until Steps or StepSize is set.
        /// </summary>
        public LabRange(double min, double max) : this(min, max, 0)
        {
        }

        public LabRange(double min, double max, int steps)
        {
            Min = min;
            Max = max;
            Steps = steps;
        }

        public LabRange(double min, double max, double stepSize)
        {
            Min = min;
            Max = max;
            // StepSize is set last because the Min and Max setters overwrite the step size from
            // the still-zero step count; its setter then derives Steps from it.
            StepSize = stepSize;
        }

        /// <summary>
        /// Copies bounds and count only; the step size is recomputed from them, not copied.
        /// </summary>
        public LabRange(LabRange range) : this(range.Min, range.Max, range.Steps)
        {
        }

        public double this[int step]
        {
            get
            {
                // With Steps at 0 or below every index throws, so a range without steps has no
                // values.
                if (step < 0 || step >= steps)
                {
                    throw new ApplicationException(step +
                                                   " is not an valid value. Valid values are in the range 0..." +
                                                   (steps - 1));
                }

                // A single step gives the midpoint; otherwise values run evenly from Min to Max
                // inclusive, e.g. Min 0, Max 10, Steps 5 gives 0, 2.5, 5, 7.5, 10.
                return steps < 2 ? (min + max) / 2 : min + (max - min) / (steps - 1) * step;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return new RangeEnumerator(this);
        }

        IEnumerator<double> IEnumerable<double>.GetEnumerator()
        {
            return new RangeEnumerator(this);
        }

        [ModelProperty(PropertyAlias = "Mi")]
        public double Min
        {
            get => min;
            set
            {
                SetValue(ref min, value);
                UpdateStepSize();
            }
        }

        [ModelProperty(PropertyAlias = "Ma")]
        public double Max
        {
            get => max;
            set
            {
                SetValue(ref max, value);
                UpdateStepSize();
            }
        }

        public const string StepsPropertyName = nameof(Steps);

        [ModelProperty(PropertyAlias = "St")]
        public int Steps
        {
            get => steps;
            set
            {
                SetValue(ref steps, value, StepsPropertyName);
                UpdateStepSize();
            }
        }

        private void UpdateStepSize()
        {
            // Writes the field directly, not through the StepSize setter, so Steps is not
            // re-derived and the two updates never call each other; 0..10 with 5 steps gives 2.5,
            // and fewer than 2 steps gives the full span.
            stepSize = steps < 2 ? max - min : (max - min) / (steps - 1);
            OnPropertyChanged(nameof(StepSize));
        }

        private void UpdateSteps()
        {
            // A step size within 1e-7 of zero leaves Steps unchanged, which avoids dividing by
            // zero.
            if (Math.Abs(stepSize) > 1.0E-07)
            {
                // Counts intervals rounded half away from zero, plus one for the start: 0..10 with
                // step size 3 gives round(3.33) + 1 = 4 steps, while StepSize keeps 3 and the
                // indexer spaces values by 10/3.
                steps = (int) Math.Round((max - min) / stepSize, MidpointRounding.AwayFromZero) + 1;
                OnPropertyChanged(StepsPropertyName);
            }
            
        }
        
        [ModelProperty(PropertyAlias = "StSi")]
        public double StepSize
        {
            get => stepSize;
            set
            {
                SetValue(ref stepSize, value, nameof(StepSize));
                UpdateSteps();
            }
        }

        private double min;
        private double max;
        private int steps;
        private double stepSize;
    }
}
