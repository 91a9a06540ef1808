using System;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Computation.Numerics;

namespace Selratia.Computation.Numerics.Optimization
{
    /// <summary>
    /// Implementation of the gradient descent alogrithm. This algorithm can be used to find an energy function (e.g. variance) minimum via optimizing
    /// a function calculated with the energy function. Type of function is variable and implemented via "GradientDescentFunction".
    /// </summary>
    public class GradientDescent : IOptimization
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GradientDescent"/> class.
        /// </summary>
        /// <param name="function">The function to apply the gradient descent algorithm.</param>
        public GradientDescent(IGradientDescentFunction function)
        {
            Function = function;
            Parameters = Function.InitialParameters;
            // Trial points are written into a clone, so Parameters changes only when a trial
            // lowers the energy.
            TempParameters = (double[])Parameters?.Clone();
            MaxIterations = Function.MaxIterations;
            Epsilon = Function.Epsilon;
            DeltaX = Function.DeltaX;
            MaxStepSize = Function.MaxStepSize;
            MinParameters = Function.ParameterMinimum;
            MaxParameters = Function.ParameterMaximum;
            StepSizeAdaptionIncreaseFactor = Function.StepSizeAdaptionIncreaseFactor;
            StepSizeAdaptionDecreaseFactor = Function.StepSizeAdaptionDecreaseFactor;
        }

        /// <summary>
        /// Gets the function to create gradient descent.
        /// </summary>
        /// <value>
        /// The gradient descent function.
        /// </value>
        protected IGradientDescentFunction Function { get; }

        /// <summary>
        /// Gets the parameters of the parameter being optimized for.
        /// </summary>
        /// <value>
        /// The parameters.
        /// </value>
        public double[] Parameters { get; }

        /// <summary>
        /// Gets the temporary parameters used while the algorithm is running.
        /// </summary>
        /// <value>
        /// The temporary parameters.
        /// </value>
        protected double[] TempParameters { get; }

        /// <summary>
        /// Gets the maximum parameters.
        /// </summary>
        /// <value>
        /// The maximum parameters.
        /// </value>
        protected double[] MaxParameters { get; }

        /// <summary>
        /// Gets the minimum parameters.
        /// </summary>
        /// <value>
        /// The minimum parameters.
        /// </value>
        protected double[] MinParameters { get; }

        /// <summary>
        /// Gets the number of parameters.
        /// </summary>
        /// <value>
        /// The number parameters.
        /// </value>
        protected int NumParameters
        {
            get { return Parameters.Length; }
        }

        /// <summary>
        /// Gets the current energy.
        /// </summary>
        /// <value>
        /// The minimum energy.
        /// </value>
        protected double CurrentEnergy { get; private set; }

        /// <summary>
        /// Gets the old energy.
        /// </summary>
        /// <value>
        /// The minimum energy.
        /// </value>
        protected double OldEnergy { get; private set; }

        /// <summary>
        /// Gets the max iterations.
        /// </summary>
        /// <value>
        /// The maximum iterations.
        /// </value>
        protected int MaxIterations { get; }

        /// <summary>
        /// Gets the epsilon.
        /// </summary>
        /// <value>
        /// The epsilon.
        /// </value>
        protected double Epsilon { get; }

        /// <summary>
        /// Gets the delta x.
        /// </summary>
        /// <value>
        /// The delta x.
        /// </value>
        protected double DeltaX { get; private set; }

        /// <summary>
        /// Gets the maximum step size.
        /// </summary>
        /// <value>
        /// The maximum step size.
        /// </value>
        protected double MaxStepSize { get; private set; }

        /// <summary>
        /// Gets the step size adaption increase factor.
        /// </summary>
        /// <value>
        /// The step size adaption increase factor.
        /// </value>
        protected double StepSizeAdaptionIncreaseFactor { get; }

        /// <summary>
        /// Gets the step size adaption decrease factor.
        /// </summary>
        /// <value>
        /// The step size adaption decrease factor.
        /// </value>
        protected double StepSizeAdaptionDecreaseFactor { get; }

        /// <summary>
        /// Tries to find a minimum of the provided gradient descent function using gradient descent method.
        /// </summary>
        /// <returns></returns>
        public double[] SearchMinimum()
        {
            var counter = 0;

            // calculate initial energy
            CurrentEnergy = Function.CalculateEnergy(Parameters);
            // Starts far from CurrentEnergy so that the first pass through the loop normally runs.
            OldEnergy = int.MaxValue;

            // Ends when an accepted step changes the energy by at most Epsilon, or after
            // MaxIterations passes. A rejected step leaves both energies unchanged, so it only
            // shrinks the step and counts toward the limit.
            while (Math.Abs(CurrentEnergy - OldEnergy) > Epsilon)
            {
                counter++;
                if (counter > MaxIterations)
                {
                    break;
                }

                // calculate forces (gradient) on initial position
                var forces = CalculateForces();

                // calculated move along gradient to next point
                for (int n = 0; n < NumParameters; n++)
                {
                    // Moves against the gradient. CalculateForces has already limited the largest
                    // component to MaxStepSize.
                    TempParameters[n] = Parameters[n] - forces[n];
                }

                // Clamps before evaluating so the energy is never computed outside the parameter
                // limits.
                ApplyBoundaryValues(TempParameters);

                // calculate energy at next point
                var energy = CalculateEnergy(TempParameters);

                // if energy at next point is less than energy at starting point, then go to next point. Otherwise, repeat loop
                if (energy < CurrentEnergy)
                {
                    OldEnergy = CurrentEnergy;
                    CurrentEnergy = energy;
                    TempParameters.CopyTo(Parameters, 0);
                    MaxStepSize *= StepSizeAdaptionIncreaseFactor;
                    // DeltaX scales together with the step, so the finite-difference width follows
                    // the step size.
                    DeltaX *= StepSizeAdaptionIncreaseFactor;
                }
                else
                {
                    MaxStepSize *= StepSizeAdaptionDecreaseFactor;
                    DeltaX *= StepSizeAdaptionDecreaseFactor;
                }
            }

            // Returns the Parameters array itself, not a copy.
            return Parameters;
        }

        /// <summary>
        /// Calculates the energy using the gradient descent function.
        /// </summary>
        /// <param name="tempParams">The temp parameters.</param>
        /// <returns></returns>
        protected double CalculateEnergy(double[] tempParams)
        {
            return Function.CalculateEnergy(tempParams);
        }

        /// <summary>
        /// Calculate energy gradient = forces
        /// </summary>
        /// <returns></returns>
        protected double[] CalculateForces()
        {
            var forces = new double[NumParameters];

            // Central difference per dimension: gradient = (E(x + DeltaX) - E(x - DeltaX)) / (2
            // DeltaX). Example: DeltaX 0.01 with energies 0.98 and 1.02 gives 2.0.
            for (int n = 0; n < NumParameters; n++)
            {
                // do the parameters of dimension n first before or after parameter deltaX added/subtracted from parameters of dimension n
                Parameters[n] -= DeltaX;
                // The energy function receives the live Parameters array while it is shifted, and
                // the array is restored afterward.
                var energy1 = CalculateEnergy(Parameters);

                Parameters[n] += 2 * DeltaX;
                var energy2 = CalculateEnergy(Parameters);

                // do the parameters of dimension n after parameter deltaX added from parameters of dimension n
                Parameters[n] -= DeltaX;
                forces[n] = (energy2 - energy1) / (2 * DeltaX);

                if (double.IsNaN(forces[n]))
                {
                    // A NaN difference, for example from two infinite energies, leaves this
                    // dimension unmoved for this step.
                    forces[n] = 0;
                }
            }

            // calculate max force component
            var maxForce = 0.0;
            for (int n = 0; n < NumParameters; n++)
            {
                if (Math.Abs(forces[n]) > maxForce)
                {
                    maxForce = Math.Abs(forces[n]);
                }
            }

            // control stepsize, so it wont get too small or big which could lead to a worse fit
            if (maxForce > MaxStepSize)
            {
                for (int n = 0; n < NumParameters; n++)
                {
                    // All components are divided by the same factor, so the direction is kept.
                    // Example: a largest component of 4 with MaxStepSize 0.5 multiplies each
                    // component by 0.125.
                    forces[n] = forces[n] / maxForce * MaxStepSize;
                }
            }

            return forces;
        }

        /// <summary>
        /// Applies the boundary values. This function make sure, that the parameter limits are kept.
        /// </summary>
        /// <param name="tempParams">The temporary parameters.</param>
        protected void ApplyBoundaryValues(double[] tempParams)
        {
            // MinParameters and MaxParameters need at least NumParameters entries. The array is
            // clamped in place.
            for (int n = 0; n < NumParameters; n++)
            {
                if (tempParams[n] < MinParameters[n])
                {
                    tempParams[n] = MinParameters[n];
                }

                if (tempParams[n] > MaxParameters[n])
                {
                    tempParams[n] = MaxParameters[n];
                }
            }
        }
    }
}
