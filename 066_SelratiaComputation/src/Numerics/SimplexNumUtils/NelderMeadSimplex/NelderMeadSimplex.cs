using System;

namespace Selratia.Computation.Numerics.SimplexNumUtils.NelderMeadSimplex;

/// <summary>
/// Downhill simplex (Nelder–Mead) minimiser over the constants' values. The starting simplex is the
/// start point plus one vertex per constant moved by its InitialPerturbation; each step reflects the
/// worst vertex through the centroid of the others (-1), expands a good reflection (2), contracts a
/// poor one (0.5) or shrinks the whole simplex halfway towards the best vertex.
/// </summary>
public sealed class NelderMeadSimplex
{
    // keeps the relative convergence test defined when both values are zero
    private const double Jitter = 1e-10d;

    public static RegressionResult Regress(SimplexConstant[] simplexConstants, double convergenceTolerance, int maxEvaluations,
                                           ObjectiveFunctionDelegate objectiveFunction)
    {
        if (objectiveFunction == null) throw new InvalidOperationException("ObjectiveFunction must be set to a valid ObjectiveFunctionDelegate");
        if (simplexConstants == null) throw new InvalidOperationException("SimplexConstants must be initialized");

        int dimensions = simplexConstants.Length;
        int vertexCount = dimensions + 1;
        double[][] vertices = new double[vertexCount][];
        double[] errors = new double[vertexCount];

        vertices[0] = new double[dimensions];
        for (int i = 0; i < dimensions; i++)
        {
            vertices[0][i] = simplexConstants[i].Value;
        }
        for (int v = 1; v < vertexCount; v++)
        {
            vertices[v] = (double[])vertices[0].Clone();
            vertices[v][v - 1] += simplexConstants[v - 1].InitialPerturbation;
        }
        for (int v = 0; v < vertexCount; v++)
        {
            errors[v] = objectiveFunction(vertices[v]);
        }

        int evaluationCount = 0;
        TerminationReason reason;
        int lowest, nextHighest, highest;
        while (true)
        {
            Rank(errors, out lowest, out nextHighest, out highest);

            double range = 2.0 * Math.Abs(errors[highest] - errors[lowest]) / (Math.Abs(errors[highest]) + Math.Abs(errors[lowest]) + Jitter);
            if (range < convergenceTolerance)
            {
                reason = TerminationReason.Converged;
                break;
            }

            double reflected = TryScale(-1.0, highest, vertices, errors, objectiveFunction);
            evaluationCount++;
            if (reflected <= errors[lowest])
            {
                TryScale(2.0, highest, vertices, errors, objectiveFunction);
                evaluationCount++;
            }
            else if (reflected >= errors[nextHighest])
            {
                double worst = errors[highest];
                double contracted = TryScale(0.5, highest, vertices, errors, objectiveFunction);
                evaluationCount++;
                if (contracted >= worst)
                {
                    for (int v = 0; v < vertexCount; v++)
                    {
                        if (v == lowest) continue;
                        for (int i = 0; i < dimensions; i++)
                        {
                            vertices[v][i] = vertices[lowest][i] + 0.5 * (vertices[v][i] - vertices[lowest][i]);
                        }
                        errors[v] = objectiveFunction(vertices[v]);
                    }
                    evaluationCount += vertexCount;
                }
            }

            if (evaluationCount >= maxEvaluations)
            {
                Rank(errors, out lowest, out nextHighest, out highest);
                reason = TerminationReason.MaxFunctionEvaluations;
                break;
            }
        }

        return new RegressionResult(reason, vertices[lowest], errors[lowest], evaluationCount);
    }

    // Indices of the lowest, second highest and highest error.
    private static void Rank(double[] errors, out int lowest, out int nextHighest, out int highest)
    {
        lowest = 0;
        highest = 0;
        for (int v = 1; v < errors.Length; v++)
        {
            if (errors[v] < errors[lowest]) lowest = v;
            if (errors[v] > errors[highest]) highest = v;
        }
        nextHighest = lowest;
        for (int v = 0; v < errors.Length; v++)
        {
            if (v != highest && errors[v] > errors[nextHighest]) nextHighest = v;
        }
    }

    // Moves the given vertex to centroid + scale * (vertex - centroid) of the other vertices when
    // that lowers its error; returns the error at the tried point.
    private static double TryScale(double scale, int vertex, double[][] vertices, double[] errors, ObjectiveFunctionDelegate objectiveFunction)
    {
        int dimensions = vertices[0].Length;
        double[] centroid = new double[dimensions];
        for (int v = 0; v < vertices.Length; v++)
        {
            if (v == vertex) continue;
            for (int i = 0; i < dimensions; i++) centroid[i] += vertices[v][i];
        }
        double[] trial = new double[dimensions];
        for (int i = 0; i < dimensions; i++)
        {
            centroid[i] /= dimensions;
            trial[i] = centroid[i] + scale * (vertices[vertex][i] - centroid[i]);
        }
        double error = objectiveFunction(trial);
        if (error < errors[vertex])
        {
            vertices[vertex] = trial;
            errors[vertex] = error;
        }
        return error;
    }
}
