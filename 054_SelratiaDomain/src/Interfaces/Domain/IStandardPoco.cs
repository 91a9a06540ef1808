namespace Selratia.Domain.Interfaces.Domain;

/// <summary>
/// A colour standard: a sample that recipes are calculated and quality is judged against.
/// </summary>
public interface IStandardPoco : ISamplePoco
{
}
