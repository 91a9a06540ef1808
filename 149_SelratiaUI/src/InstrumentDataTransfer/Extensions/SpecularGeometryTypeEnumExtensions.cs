using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using ColorQualitySpecularTypeEnum=Selratia.Domain.DbEntities.ColorQualityAggregate.Enums.ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum;

namespace Selratia.Ui.InstrumentDataTransfer.Extensions;

public static class SpecularGeometryTypeEnumExtensions
{
   /// <summary>
   /// Maps an instrument geometry onto the quality domain's geometry. The geometry and the specular
   /// component are split: SCI and SCE variants fold into plain D8 here, and
   /// ToColorQualitySpecularTypeEnum carries which component was measured.
   /// </summary>
   public static ColorQualitySpecularGeometryType.ColorQualityGeometryType ToColorQualityGeometryType(this SpecularGeometryTypeEnum specularGeometryType)
   {
      switch (specularGeometryType)
      {
         case SpecularGeometryTypeEnum.GEOMETRY_D8:
            return ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_D8;
         // D8 with specular included still yields plain D8; the SCI part is kept only by the
         // specular type mapping.
         case SpecularGeometryTypeEnum.GEOMETRY_D8_SCI:
            return ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_D8;
         // The 8D SCE value also becomes D8, so D8, D8 SCI and 8D SCE cannot be told apart by
         // geometry alone.
         case SpecularGeometryTypeEnum.GEOMETRY_8D_SCE:
            return ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_D8;
         // The combined SCI/SCE geometry keeps its own value rather than folding into D8.
         case SpecularGeometryTypeEnum.GEOMETRY_D8_SCI_SCE:
            return ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_D8_SCI_SCE;
         case SpecularGeometryTypeEnum.GEOMETRY_45_0:
            return ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_45_0;
         case SpecularGeometryTypeEnum.GEOMETRY_0_0:
            return ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_0_0;
         case SpecularGeometryTypeEnum.GEOMETRY_D0:
            return ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_D0;
         case SpecularGeometryTypeEnum.GEOMETRY_MA3_Circular:
            return ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_MA3_Circular;
         case SpecularGeometryTypeEnum.GEOMETRY_MA4_Circular:
            return ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_MA4_Circular;
         case SpecularGeometryTypeEnum.GEOMETRY_MA5_Planar:
            return ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_MA5_Planar;
         case SpecularGeometryTypeEnum.GEOMETRY_MA6_Planar:
            return ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_MA6_Planar;
         case SpecularGeometryTypeEnum.GEOMETRY_TRANSMISSION:
            return ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_TRANSMISSION;
         case SpecularGeometryTypeEnum.NA:
         // Any value not listed, including ones added to the instrument enum later, maps to NA
         // rather than throwing.
         default:
            return ColorQualitySpecularGeometryType.ColorQualityGeometryType.NA;
      }
   }
   
   /// <summary>
   /// Only the two single-component geometries carry a specular type; every other geometry, the
   /// combined SCI/SCE one included, gives Unknown.
   /// </summary>
   public static ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum ToColorQualitySpecularTypeEnum(this SpecularGeometryTypeEnum specularGeometryType)
   {
      switch (specularGeometryType)
      {
         case SpecularGeometryTypeEnum.GEOMETRY_D8_SCI:
            return ColorQualitySpecularTypeEnum.SCI;
         case SpecularGeometryTypeEnum.GEOMETRY_8D_SCE:
            return ColorQualitySpecularTypeEnum.SCE;
         case SpecularGeometryTypeEnum.GEOMETRY_D0:
         case SpecularGeometryTypeEnum.GEOMETRY_D8:
         case SpecularGeometryTypeEnum.GEOMETRY_D8_SCI_SCE:
         case SpecularGeometryTypeEnum.GEOMETRY_0_0:
         case SpecularGeometryTypeEnum.GEOMETRY_45_0:
         case SpecularGeometryTypeEnum.GEOMETRY_TRANSMISSION:
         case SpecularGeometryTypeEnum.GEOMETRY_MA3_Circular:
         case SpecularGeometryTypeEnum.GEOMETRY_MA4_Circular:
         case SpecularGeometryTypeEnum.GEOMETRY_MA5_Planar:
         case SpecularGeometryTypeEnum.NA:
         case SpecularGeometryTypeEnum.GEOMETRY_MA6_Planar:
         // Unlisted values fall through to Unknown as well, so a new SCI or SCE geometry needs its
         // own case here.
         default:
            return ColorQualitySpecularTypeEnum.Unknown;
      }
   }
}
