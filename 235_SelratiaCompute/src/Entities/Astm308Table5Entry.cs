/*
 * Instantiable table entry that forwards its XYZ rows, checksums and optional white point
 * unchanged to the base record.
 */
namespace Selratia.Compute.Entities;

public record Astm308Table5Entry
    (double[][]              Xyz,
     Astm308TableCheckSums   CheckSums,
     Astm308TableWhitePoint? WhitePoint)
    : Astm308TableEntry(Xyz, CheckSums, WhitePoint);
