using System;

namespace Selratia.ScientificEngine.Abstractions
{
    /// <summary>
    /// Input of the calculation
    /// </summary>
    /// <param name="dosage">(unit none) 1. Polydisp,Mie,Poisson,Dichromated-V1,Dichromated-V2 - No effect although specified. 2. Formulation -  is is NOT the amount of each individual pigment in a formulation but the sum of all<para/>Normally 0.1 for pgmcolor and 0.2 for the formulation</param>
    /// <param name="by_volume">(unit none) false for Mie-S and MieP, true otherwise</param>
    /// <param name="number_of_pigments">(unit none) NP for formulations, NumberOfPigments for Mie family, 0 for other eqs.</param>
    /// <param name="paste">(unit none) concentration of pigment in paste per pigment at index in array</param>
    /// <param name="pig">identification of pigments taken out of the database. Not used in most equations (e.g. Poisson)<para/>e.g. 2 pigment ids per pigp file and 1 pigment ids per pigr file. Single pigment formulations are possible (under Mie, Polydispersion)</param>
    public record SolidsInputDto(double dosage, bool by_volume, int number_of_pigments, double[] paste, int[] pig);
}
