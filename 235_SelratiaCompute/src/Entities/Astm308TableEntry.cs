/*
 * Abstract base record that holds the XYZ rows, their checksums and a nullable white point.
 */
namespace Selratia.Compute.Entities;

public abstract record Astm308TableEntry
    (double[][]              Xyz,
     Astm308TableCheckSums   CheckSums,
     Astm308TableWhitePoint? WhitePoint);
