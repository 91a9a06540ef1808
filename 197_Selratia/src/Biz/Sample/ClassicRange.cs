using System;
using System.Diagnostics;

namespace Selratia.Biz.Sample
{
    /// <summary>
    /// The classic range is a search feature from TDS, which can be used to define boundaries
    /// between which arbitrary attributes should lie in order such a sample can be found
    /// by an appropriate search mechanism.
    /// </summary>
    public class ClassicRange
    {
        /// <summary>
        /// Constructor with no boundaries (not set)
        /// </summary>
        public ClassicRange()
        {
            // NaN marks a bound as not set; any comparison against NaN is false, so code testing
            // these bounds must check for NaN first.
            lower = Double.NaN;
            upper = Double.NaN;
            step = 0.1;
        }

        /// <summary>
        /// Constructor by bounds. Step unknown (but is set to an default value of 0.1 that should not be used)
        /// </summary>
        /// <param name="lower">The lower valid boundary</param>
        /// <param name="upper">The upper valid boundary</param>
        public ClassicRange(double lower, double upper)
        {
            this.lower = lower;
            this.upper = upper;
            step = 0.1;
        }

        /// <summary>
        /// Constructor by bounds.
        /// </summary>
        /// <param name="lower">The lower valid boundary</param>
        /// <param name="upper">The upper valid boundary</param>
        /// <param name="step">The step by which the borders should be modified</param>
        public ClassicRange(double lower, double upper, double step)
        {
            this.lower = lower;
            this.upper = upper;
            this.step = step;
        }

        public ClassicRange(double lower, double upper, double step, double defaultVal)
        {
            this.lower = lower;
            this.upper = upper;
            this.step = step;
            DefaultVal = defaultVal;
        }

        /// <summary>
        /// reverses the values so that a negated search can be executed with the same method
        /// </summary>
        public ClassicRange Reverse()
        {
            // Negating and swapping keeps Lower not greater than Upper, e.g. [2, 5] becomes [-5,
            // -2]. Step stays positive because it is a width, not a position.
            return new ClassicRange(-upper, -lower, step, -DefaultVal);
        }

        private double lower, upper, step;
        /// <summary>
        /// Constructors other than the four-argument one leave this at 1, so Reverse on such a
        /// range gives -1.
        /// </summary>
        private double defaultVal = 1;

        public double Lower
        {
            [DebuggerStepThrough]
            get { return lower; }
            [DebuggerStepThrough]
            set { lower = value; }
        }

        public double Upper
        {
            [DebuggerStepThrough]
            get { return upper; }
            [DebuggerStepThrough]
            set { upper = value; }
        }

        public double Step
        {
            [DebuggerStepThrough]
            get { return step; }
            [DebuggerStepThrough]
            set { step = value; }
        }

        public double DefaultVal
        {
            get { return defaultVal; }
            set { defaultVal = value; }
        }
    }
}
