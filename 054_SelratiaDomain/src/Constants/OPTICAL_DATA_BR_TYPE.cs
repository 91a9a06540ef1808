namespace Selratia.Domain.Constants;

/// <summary>
/// The entries of an optical data row's Br spectrum string, by index.
/// </summary>
public enum OPTICAL_DATA_BR_TYPE
{
    SURFACE_CORR
}
