namespace Selratia.Domain.Interfaces.Domain;

/// <summary>
/// A sample as the solvent and viscosity calculations read it: its name and its ordered solid
/// recipe entries.
/// </summary>
public interface ISampleWithNameAndSolidRecipes : ISampleWithName, ISampleWithSolidRecipes
{
}
