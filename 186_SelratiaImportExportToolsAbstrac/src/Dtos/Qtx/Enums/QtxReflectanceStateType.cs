/*
 * Lists QTX reflectance states by declaration order; Regular is 0, Standard 10.
 */
namespace Selratia.ImportExportTools.Abstractions.Dtos.Qtx.Enums;

public enum QtxReflectanceStateType
{
    Regular,
    ROL,
    ROD,
    R0,
    DR,
    DT,
    TT,
    ROO,
    ROP,
    ReflectanceOfLightSource,
    Standard
}
