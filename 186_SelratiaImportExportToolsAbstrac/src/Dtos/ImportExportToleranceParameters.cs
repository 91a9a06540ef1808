/*
 * Declares three immutable records, one per delta-E formula, each deriving from a shared
 * tolerance-parameters base and holding its own double coefficients.
 */
namespace Selratia.ImportExportTools.Abstractions.Dtos
{
    public record ImportExportToleranceParametersDeltaECmc(double Kl, double Kc) : ImportExportToleranceParameters;

    public record ImportExportToleranceParametersDeltaE2000(double Kl, double Kc, double Kh) : ImportExportToleranceParameters;

    public record ImportExportToleranceParametersDeltaE94(double Kl) : ImportExportToleranceParameters;
}
