/*
 * Immutable bounds on L, a and b. Record equality compares all six values.
 */
using System. Collections. Generic;

namespace Selratia.Domain.Tuples;

public record LabBoundingBox(double MaxL, double MinL, double MaxA, double MinA, double MaxB, double MinB);
