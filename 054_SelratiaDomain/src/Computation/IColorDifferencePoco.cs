namespace Selratia.Domain.Computation
{
    /// <summary>
    /// Plain object with equal a subset of properties of <see cref="ColorDifferenceAttribute"/>
    /// </summary>
    public interface IColorDifferencePoco
    {
        /// <summary>
        /// Always present, while the CMC difference is nullable and may be missing.
        /// </summary>
        double DeltaE { get; }
        double? DeltaECmc { get; }

        double E94 { get; }
        double E00 { get; }
        double DeltaEHunter { get; }
        double DeltaEFmc2 { get; }
        double ColorInconstancyIndex { get; }
        double DeltaL { get; }
        double DeltaLowercaseA { get; }
        double DeltaLowercaseB { get; }
        double DeltaC { get; }
        double DeltaH { get; }
    }
}
