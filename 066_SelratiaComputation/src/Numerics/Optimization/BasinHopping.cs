using System;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.Numerics.Optimization
{
    /// <summary>
    /// This class implements the Basin Hopping Search Algorithm.
    /// Useful for initial channel estimation
    /// </summary>
    public class BasinHopping
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BasinHopping"/> class.
        /// </summary>
        /// <param name="function">The function.</param>
        /// <param name="maxIterationsForBasinHoppingSteps">The max iterations for basin hopping steps.</param>
        /// <param name="stepsize">The stepsize.</param>
        public BasinHopping(IGradientDescentFunction function, int maxIterationsForBasinHoppingSteps, double stepsize)
        {
            Function = function;
            MaxIterations = maxIterationsForBasinHoppingSteps;
            Stepsize = stepsize;

            Parameters = Function.InitialParameters;
        }

        /// <summary>
        /// Gets the function to create gradient descent.
        /// </summary>
        /// <value>
        /// The gradient descent function.
        /// </value>
        protected IGradientDescentFunction Function { get; }

        /// <summary>
        /// Gets the maximum iteration count.
        /// </summary>
        /// <value>
        /// The maximum iterations.
        /// </value>
        protected int MaxIterations { get; }

        /// <summary>
        /// Gets the current stepsize.
        /// </summary>
        /// <value>
        /// The stepsize.
        /// </value>
        protected double Stepsize { get; private set; }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <value>
        /// The parameters.
        /// </value>
        protected double[] Parameters { get; }

        /// <summary>
        /// Idea for use: such as to find a good starting point for the channel estimation.
        /// Attempts to find the minimum using the basin hopping algorithm
        /// </summary>
        /// <returns></returns>
        public double[] SearchMinimum()
        {
            var numParams = Parameters.Length;
            var tempParams = new double[numParams];
            // The fixed seed makes the same inputs produce the same sequence of hops and the same
            // result on every run.
            var rnd = new Random(123456789);

            for (int n = 0; n < numParams; n++)
            {
                // Every search restarts from the function's initial parameters, not from the
                // result of an earlier call.
                Parameters[n] = Function.InitialParameters[n];
            }

            // calculate energy for initial parameters
            var oldEnergy = Function.CalculateEnergy(Parameters);
            var minimum = oldEnergy;

            var minPara = new double[numParams];
            Parameters.CopyTo(minPara, 0);

            var gdParams = new double[numParams];
            const double temp = 500.0;
            var beta = 1.0 / (1.38e-23 * temp);

            // Runs MaxIterations + 1 hops unless the best energy drops below Epsilon first.
            for (int i = 0; i <= MaxIterations; i++)
            {
                for (int n = 0; n < numParams; n++)
                {
                    // Uniform perturbation in [-Stepsize, +Stepsize) around the last accepted
                    // point.
                    tempParams[n] = Parameters[n] + Stepsize * 2 * (rnd.NextDouble() - 0.5);
                }

                var gd = new GradientDescent(Function);
                tempParams.CopyTo(gd.Parameters, 0);

                gd.SearchMinimum();
                gd.Parameters.CopyTo(gdParams, 0);

                var energy = Function.CalculateEnergy(gdParams);
                // Metropolis acceptance with unit temperature. A drop in energy is always
                // accepted, and a rise of 0.5 is accepted with probability exp(-0.5), about 0.61.
                var w = Math.Exp(-1.0 * (energy - oldEnergy));

                if (energy < oldEnergy || rnd.NextDouble() < w)
                {
                    gdParams.CopyTo(Parameters, 0);
                    oldEnergy = energy;
                    // Accepted hops widen later perturbations and rejected hops narrow them.
                    Stepsize *= Function.StepSizeAdaptionIncreaseFactor;
                }
                else
                {
                    Stepsize *= Function.StepSizeAdaptionDecreaseFactor;
                }

                if (oldEnergy < minimum)
                {
                    minimum = oldEnergy;
                    // The best point is kept separately because accepted uphill moves can leave
                    // Parameters worse than an earlier point.
                    Parameters.CopyTo(minPara, 0);
                }

                if (minimum < Function.Epsilon)
                {
                    break;
                }
            }

            return minPara;
        }
    }
}
