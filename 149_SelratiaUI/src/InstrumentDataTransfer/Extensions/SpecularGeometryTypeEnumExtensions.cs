/*
 * Converts the spectrometer's combined geometry enum into the two separate enums used by the color
 * quality domain: one for the measurement geometry and one for the specular component. The two
 * extension methods are independent and can be called in any order. Used together, they split a
 * value such as D8Sci into geometry GEOMETRY_D8 plus specular type SpIn. Any value without an
 * explicit case falls back to NA or Na rather than throwing.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using ColorQualitySpecularTypeEnum=Selratia.Domain.DbEntities.ColorQualityAggregate.Enums.ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum;

namespace Selratia.Ui.InstrumentDataTransfer.Extensions;

public static class SpecularGeometryTypeEnumExtensions
{
   /// <summary>
   /// Several inputs collapse onto one geometry: D8, D8Sci and D8Sce all yield GEOMETRY_D8, so the
   /// specular distinction must be read from ToColorQualitySpecularTypeEnum instead, while D8SciSce
   /// keeps its own value.
   /// </summary>
   public static ColorQualitySpecularGeometryType.ColorQualityGeometryType ToColorQualityGeometryType(this SpecularGeometryTypeEnum specularGeometryType)
   {
      switch (specularGeometryType)
      {
         case SpecularGeometryTypeEnum.D8:
            return ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_D8;
         case SpecularGeometryTypeEnum.D8Sci:
            return ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_D8;
         case SpecularGeometryTypeEnum.D8Sce:
            return ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_D8;
         case SpecularGeometryTypeEnum.D8SciSce:
            return ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_D8_SCI_SCE;
         case SpecularGeometryTypeEnum.FortyFiveZero:
            return ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_45_0;
         case SpecularGeometryTypeEnum.ZeroZero:
            return ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_0_0;
         case SpecularGeometryTypeEnum.DZero:
            return ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_D0;
         case SpecularGeometryTypeEnum.Ma3Circular:
            return ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_MA3_Circular;
         case SpecularGeometryTypeEnum.Ma4Circular:
            return ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_MA4_Circular;
         case SpecularGeometryTypeEnum.Ma5Planar:
            return ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_MA5_Planar;
         case SpecularGeometryTypeEnum.Ma6Planar:
            return ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_MA6_Planar;
         case SpecularGeometryTypeEnum.Transmission:
            return ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_TRANSMISSION;
         // NA and any value not named here, including an integer cast to the enum outside its
         // defined members, map to NA.
         case SpecularGeometryTypeEnum.NA:
         default:
            return ColorQualitySpecularGeometryType.ColorQualityGeometryType.NA;
      }
   }
   
   /// <summary>
   /// Only D8Sci and D8Sce carry a specular mode, giving SpIn and SpEx; every other input,
   /// including D8SciSce, returns Na.
   /// </summary>
   public static ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum ToColorQualitySpecularTypeEnum(this SpecularGeometryTypeEnum specularGeometryType)
   {
      switch (specularGeometryType)
      {
         case SpecularGeometryTypeEnum.D8Sci:
            return ColorQualitySpecularTypeEnum.SpIn;
         case SpecularGeometryTypeEnum.D8Sce:
            return ColorQualitySpecularTypeEnum.SpEx;
         case SpecularGeometryTypeEnum.DZero:
         case SpecularGeometryTypeEnum.D8:
         case SpecularGeometryTypeEnum.D8SciSce:
         case SpecularGeometryTypeEnum.ZeroZero:
         case SpecularGeometryTypeEnum.FortyFiveZero:
         case SpecularGeometryTypeEnum.Transmission:
         case SpecularGeometryTypeEnum.Ma3Circular:
         case SpecularGeometryTypeEnum.Ma4Circular:
         case SpecularGeometryTypeEnum.Ma5Planar:
         case SpecularGeometryTypeEnum.NA:
         case SpecularGeometryTypeEnum.Ma6Planar:
         default:
            return ColorQualitySpecularTypeEnum.Na;
      }
   }
}
