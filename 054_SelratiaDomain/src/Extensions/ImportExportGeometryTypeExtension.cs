/*
 * Converts specular geometry values in both directions between the spectrometer's
 * SpecularGeometryType and the import/export DTO enum ImportExportGeometryType. The outbound
 * method first resolves the value to SpecularGeometryTypeEnum and switches on that, while the
 * inbound method switches directly on the DTO enum. In each direction, any value the switch does
 * not list falls to an ArgumentOutOfRangeException.
 */
using Selratia.ImportExportTools.Abstractions.Dtos;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Extensions;

/// <summary>
/// Maps specular geometries between the spectrometer representation and the import/export DTO. The
/// two directions are not inverses: D8 and D8SciSce are read in but cannot be written out.
/// </summary>
public static class ImportExportGeometryTypeExtension
{
    /// <summary>
    /// Exporting D8 raises InvalidOperationException and D8SciSce raises NotImplementedException,
    /// so callers must screen those two out before exporting. Every other listed geometry has a DTO
    /// member of the same name, FortyFiveZero included.
    /// </summary>
    public static ImportExportGeometryType ToImportExportGeometryType(this SpecularGeometryType specularGeometryType)
    {
        // The switch matches on the enum returned by GetTypeEnum, not on the geometry value
        // itself.
        var specularGeometryTypeEnum = specularGeometryType.GetTypeEnum();
        return specularGeometryTypeEnum  switch
        {
            SpecularGeometryTypeEnum.Wildcard => ImportExportGeometryType.Wildcard,
            SpecularGeometryTypeEnum.D8Sci => ImportExportGeometryType.D8Sci,
            SpecularGeometryTypeEnum.D8Sce => ImportExportGeometryType.D8Sce,
            SpecularGeometryTypeEnum.D8 => throw new System.InvalidOperationException(),
            SpecularGeometryTypeEnum.D8SciSce => throw new System.NotImplementedException(),
            
            SpecularGeometryTypeEnum.FortyFiveZero => ImportExportGeometryType.FortyFiveZero,
            
            SpecularGeometryTypeEnum.ZeroZero => ImportExportGeometryType.ZeroZero,
            SpecularGeometryTypeEnum.DZero => ImportExportGeometryType.DZero,
            
            SpecularGeometryTypeEnum.Ma3Circular => ImportExportGeometryType.Ma3Circular,
            SpecularGeometryTypeEnum.Ma4Circular => ImportExportGeometryType.Ma4Circular,
            SpecularGeometryTypeEnum.Ma5Planar => ImportExportGeometryType.Ma5Planar,
            SpecularGeometryTypeEnum.Ma6Planar => ImportExportGeometryType.Ma6Planar,
            
            SpecularGeometryTypeEnum.Transmission => ImportExportGeometryType.Transmission,
            
            _ => throw new System.ArgumentOutOfRangeException(nameof(specularGeometryTypeEnum), specularGeometryTypeEnum, $"{specularGeometryTypeEnum}")
        };
    }
    
    /// <summary>
    /// A geometry read in here can still fail on re-export. A round trip through both methods works
    /// only for the eleven members that both switches accept: Wildcard, D8Sci, D8Sce,
    /// FortyFiveZero, ZeroZero, DZero, the four Ma geometries and Transmission.
    /// </summary>
    public static SpecularGeometryType ToSpecularGeometryType(this ImportExportGeometryType importExportGeometryType)
    {
        return importExportGeometryType switch
        {
            ImportExportGeometryType.Wildcard => SpecularGeometryType.Wildcard,
            ImportExportGeometryType.D8Sci => SpecularGeometryType.D8Sci,
            ImportExportGeometryType.D8Sce => SpecularGeometryType.D8Sce,
            ImportExportGeometryType.D8 => SpecularGeometryType.D8,
            ImportExportGeometryType.D8SciSce => SpecularGeometryType.D8SciSce,
            ImportExportGeometryType.FortyFiveZero => SpecularGeometryType.FourtyFiveZero,
            ImportExportGeometryType.ZeroZero => SpecularGeometryType.ZeroZero,
            ImportExportGeometryType.DZero => SpecularGeometryType.DZero,
            
            ImportExportGeometryType.Ma3Circular => SpecularGeometryType.Ma3Circular,
            ImportExportGeometryType.Ma4Circular => SpecularGeometryType.Ma4Circular,
            ImportExportGeometryType.Ma5Planar => SpecularGeometryType.Ma5Planar,
            ImportExportGeometryType.Ma6Planar => SpecularGeometryType.Ma6Planar,
            
            ImportExportGeometryType.Transmission => SpecularGeometryType.Transmission,
            _ => throw new System.ArgumentOutOfRangeException(nameof(importExportGeometryType), importExportGeometryType, $"{typeof(ImportExportGeometryType)}")
        };
    }
}
