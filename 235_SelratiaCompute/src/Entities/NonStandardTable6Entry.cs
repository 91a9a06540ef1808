namespace Selratia.Compute.Entities;

//Record only type for immutable data
#pragma warning disable S2094 // Classes should not be empty
public record NonStandardTable6Entry(double[][] Xyz, NonStandardTableCheckSums CheckSums, NonStandardTableWhitePoint WhitePoint) : 
    NonStandardTableEntry(Xyz, CheckSums, WhitePoint);
#pragma warning restore S2094 // Classes should not be empty
