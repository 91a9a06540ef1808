/*
 * Enumerates three result parts that can be selected for inclusion.
 */
namespace Selratia.Library.Backend.Infrastructure.Persister.IncludeEnums;

public enum ResultIncludes
{
    TargetLab,
    TargetViscosity,
    CustomProperties
}
