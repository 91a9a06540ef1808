/*
 * Defines a closed set of custom-property owner kinds. Each kind is one static instance holding a
 * stored name, a deferred label lookup and four permissions for reading and writing public and
 * private properties. The constructor is private, so these static fields are the only instances,
 * and conversions compare them by reference. Static Map methods translate between instances,
 * CustomPropertyEntityTypeEnum values and search-type filters. The string helpers turn names into
 * instances and back through ALL_CUSTOMPROPERTIES, and the two GetCustomPropertiesType overloads
 * pick a kind from a sample type or a domain object. Static fields initialise in declaration
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Localization;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;

namespace Selratia.Domain.Constants
{
  /// <summary>
  /// There is no Equals override here, so equality is reference equality; List.Contains in IsIn and
  /// the ReferenceEquals checks in Map both depend on that.
  /// </summary>
  public class CustomPropertiesType: ICustomPropertiesType
  {
    /// <summary>
    /// Has an empty name and null permissions. It is the fallback of FromNameOrDefault and of
    /// GetCustomPropertiesType(object), but TryGetFromStringName never yields it because it rejects
    /// empty names.
    /// </summary>
    public static readonly CustomPropertiesType NONE = new CustomPropertiesType("",
      () => "",
      publicReadPermission: null,
      publicWritePermission: null,
      privateReadPermission: null,
      privateWritePermission: null
      );
    public static readonly CustomPropertiesType SAMPLE = new CustomPropertiesType("Sample", () => LiteralsResx.CUST_PRO_SAMPLE,
      Permission.SamplePublicpropertiesR,
      Permission.SamplePublicpropertiesW,
      Permission.SamplePrivatepropertiesR,
      Permission.SamplePrivatepropertiesW);
    public static readonly CustomPropertiesType STANDARD = new CustomPropertiesType("Standard", () => CustomizedLiterals.Standard, Permission.StandardPublicpropertiesR,
      Permission.StandardPublicpropertiesW,
      Permission.StandardPrivatepropertiesR,
      Permission.StandardPrivatepropertiesW);
    public static readonly CustomPropertiesType SUBSTRATE = new CustomPropertiesType("Substrate", () => LiteralsResx.CUST_PRO_SUBSTRATE,
      Permission.SubstratePublicpropertiesR,
      Permission.SubstratePublicpropertiesW,
      Permission.SubstratePrivatepropertiesR,
      Permission.SubstratePrivatepropertiesW);
    /// <summary>
    /// Has null permissions, as do NONE, RESULTSEQUENCE, PRODUCTIONDATA, FOLDER, CANDATA and the
    /// two evaluation kinds; code that reads the permission properties gets null for these.
    /// </summary>
    public static readonly CustomPropertiesType CATALOG = new CustomPropertiesType("Catalog", () => LiteralsResx.CUST_PRO_CATALOG, null, null, null, null);
    public static readonly CustomPropertiesType PARTNER = new CustomPropertiesType("Partner", () => LiteralsResx.CUST_PRO_PARTNER, Permission.PartnerPublicpropertiesR,
      Permission.PartnerPublicpropertiesW,
      Permission.PartnerPrivatepropertiesR,
      Permission.PartnerPrivatepropertiesW);
    public static readonly CustomPropertiesType USER = new CustomPropertiesType("User", () => LiteralsResx.CUST_PRO_USER, Permission.UserPublicpropertiesR,
      Permission.UserPublicpropertiesW,
      Permission.UserPrivatepropertiesR,
      Permission.UserPrivatepropertiesW);
    public static readonly CustomPropertiesType BRAND = new CustomPropertiesType("Brand", () => CustomizedLiterals.Brand, Permission.BrandPublicpropertiesR,
      Permission.BrandPublicpropertiesW,
      Permission.BrandPrivatepropertiesR,
      Permission.BrandPrivatepropertiesW);
    /// <summary>
    /// Stored under the name "Design", but it maps to CustomPropertyEntityTypeEnum.BrandSku and
    /// uses the Sku permissions.
    /// </summary>
    public static readonly CustomPropertiesType DESIGN = new CustomPropertiesType("Design", ()=> LiteralsResx.BrandItemCustomProperties, Permission.SkuPublicPropertiesR,
      Permission.SkuPublicPropertiesW,
      Permission.SkuPrivatePropertiesR,
      Permission.SkuPrivatePropertiesW);
    public static readonly CustomPropertiesType JOB= new CustomPropertiesType("Job", ()=> LiteralsResx.CUST_PRO_JOB, Permission.JobPublicpropertiesR,
      Permission.JobPublicpropertiesW,
      Permission.JobPrivatepropertiesR,
      Permission.JobPrivatepropertiesW);
    /// <summary>
    /// nameof yields "ColorQuality", so that is the Name stored, matched by the lookups and printed
    /// by ToString, not "ColorQualityJob".
    /// </summary>
    public static readonly CustomPropertiesType ColorQualityJob= new CustomPropertiesType(nameof(ColorQuality), () => LiteralsResx.ColorQualityJobCustomProperties, Permission.ColorQualityJobPublicPropertiesR,
      Permission.ColorQualityJobPublicPropertiesW,
      Permission.ColorQualityJobPrivatePropertiesR,
      Permission.ColorQualityJobPrivatePropertiesW);
    /// <summary>
    /// Its Name is "JobMeasurement"; GetCustomPropertiesType(object) returns it for every
    /// JobMeasurement whose classification is not Target.
    /// </summary>
    public static readonly CustomPropertiesType ColorQualitySample = new CustomPropertiesType(nameof(JobMeasurement), () => LiteralsResx.ColorQualitySampleCustomProperties, Permission.ColorQualitySamplePublicPropertiesR,
      Permission.ColorQualitySamplePublicPropertiesW,
      Permission.ColorQualitySamplePrivatePropertiesR,
      Permission.ColorQualitySamplePrivatePropertiesW);
    /// <summary>
    /// nameof refers to this field itself, so Name is "EvaluationJob".
    /// </summary>
    public static readonly CustomPropertiesType EvaluationJob = new CustomPropertiesType(nameof(EvaluationJob), () => LiteralsResx.EvaluationJob, publicReadPermission: null,
      publicWritePermission: null,
      privateReadPermission: null,
      privateWritePermission: null);
    public static readonly CustomPropertiesType EvaluationTarget = new CustomPropertiesType (nameof(EvaluationTarget), ()=> LiteralsResx.EvaluationTarget, publicReadPermission: null,
      publicWritePermission: null,
      privateReadPermission: null,
      privateWritePermission: null);
    /// <summary>
    /// The name is "TargetJobMeasurement", the key the custom property store uses for colour
    /// quality targets.
    /// </summary>
    public static readonly CustomPropertiesType ColorQualityTarget = new CustomPropertiesType("TargetJobMeasurement", ()=> LiteralsResx.ColorQualityTargetCustomProperties, Permission.ColorQualityTargetPublicPropertiesR,
      Permission.ColorQualityTargetPublicPropertiesW,
      Permission.ColorQualityTargetPrivatePropertiesR,
      Permission.ColorQualityTargetPrivatePropertiesW);
    /// <summary>
    /// It is not listed in ALL_CUSTOMPROPERTIES, so TryGetFromStringName, StringToList and
    /// GetListFromStringList never return it and FromNameOrDefault gives NONE for "ResultSequence";
    /// Map(CustomPropertyEntityTypeEnum.ResultSequence) reaches it.
    /// </summary>
    public static readonly CustomPropertiesType RESULTSEQUENCE = new CustomPropertiesType("ResultSequence", () => LiteralsResx.CUST_PRO_RESULTSEQUENCE, null, null, null, null);
    public static readonly CustomPropertiesType RESULT = new CustomPropertiesType("Result", () => LiteralsResx.CUST_PRO_RESULT, Permission.RecipePublicPropertiesR,
      Permission.RecipePublicPropertiesW,
      Permission.RecipePrivatePropertiesR,
      Permission.RecipePrivatePropertiesW);
    public static readonly CustomPropertiesType PRODUCTIONDATA = new CustomPropertiesType("ProductionData", () => LiteralsResx.CUST_PRO_PRODUCTIONDATA, null, null, null, null);
    public static readonly CustomPropertiesType FOLDER = new CustomPropertiesType("Folder", () => LiteralsResx.CUST_PRO_FOLDER, null, null, null, null);
    public static readonly CustomPropertiesType CANDATA = new CustomPropertiesType("CanData", () => LiteralsResx.CUST_PRO_CANDATA, null, null, null, null);
    /// <summary>
    /// Holds 19 of the 20 instances and sets the order in which every name lookup searches. It must
    /// stay declared after the instances it holds, because a static field read before its own
    /// initialiser runs is still null.
    /// </summary>
    public static readonly CustomPropertiesType[] ALL_CUSTOMPROPERTIES = new CustomPropertiesType[]{
      NONE,
      SAMPLE,
      STANDARD,
      SUBSTRATE,
      CATALOG,
      PARTNER,
      USER,
      BRAND,
      DESIGN,
      JOB,
      RESULT,
      PRODUCTIONDATA,
      FOLDER,
      CANDATA,
      ColorQualityJob,
      ColorQualityTarget,
      ColorQualitySample, 
      EvaluationJob,
      EvaluationTarget
    };
    /// <summary>
    /// A separate List copy of the array, made once at type initialisation; changes to one do not
    /// reach the other.
    /// </summary>
    public static readonly IList<CustomPropertiesType> ALL_CUSTOMPROPERTIES_LIST = new List<CustomPropertiesType>(ALL_CUSTOMPROPERTIES);

    /// <summary>
    /// Undefined, All and any unlisted value return the shared ALL_CUSTOMPROPERTIES array itself,
    /// which is fixed size, and writes through it would change the shared set. Every specific
    /// search gets a new list. ColorQualityJobs is the only case that covers two kinds,
    /// ColorQualityJob and JOB; for example, Recipes gives [RESULT].
    /// </summary>
    public static IList<CustomPropertiesType> Map(GenericSearchType searchType)
    {
      switch (searchType.TypeEnum)
      {
        case GenericSearchTypeEnum.Undefined:
          return ALL_CUSTOMPROPERTIES;
        case GenericSearchTypeEnum.All:
          return ALL_CUSTOMPROPERTIES;
        case GenericSearchTypeEnum.Substrates:
          return new List<CustomPropertiesType>
              {SUBSTRATE};
        case GenericSearchTypeEnum.Standards:
          return new List<CustomPropertiesType>
              {STANDARD};
        case GenericSearchTypeEnum.Catalogs:
          return new List<CustomPropertiesType>
              {CATALOG};
        case GenericSearchTypeEnum.Brands:
          return new List<CustomPropertiesType>
              {BRAND};
        case GenericSearchTypeEnum.ColorQualityJobs:
          return new List<CustomPropertiesType>
              {ColorQualityJob, JOB};
        case GenericSearchTypeEnum.BrandItems:
          return new List<CustomPropertiesType>
              {DESIGN};
        case GenericSearchTypeEnum.Recipes:
          return new List<CustomPropertiesType>() { RESULT };
        default:
          return ALL_CUSTOMPROPERTIES;
      }
    }

    /// <summary>
    /// Resolves to the Map(CustomPropertiesType) overload, which has a branch for each of the 20
    /// instances, so it does not throw for any of them.
    /// </summary>
    public CustomPropertyEntityTypeEnum ToEntityTypeEnum()
    {
      return Map(this);
    }

    /// <summary>
    /// Inverse of Map(CustomPropertiesType): for each of the 20 instances, Map(Map(x)) returns x.
    /// An enum value with no branch here, such as an integer cast to the enum, falls through to
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static CustomPropertiesType Map(CustomPropertyEntityTypeEnum typeEnum)
    {
      if (typeEnum == CustomPropertyEntityTypeEnum.None)
      {
        return NONE;
      }
      if (typeEnum == CustomPropertyEntityTypeEnum.Sample)
      {
        return SAMPLE;
      }
      if (typeEnum == CustomPropertyEntityTypeEnum.Standard)
      {
        return STANDARD;
      }
      if (typeEnum == CustomPropertyEntityTypeEnum.Substrate)
      {
        return SUBSTRATE;
      }
      if (typeEnum == CustomPropertyEntityTypeEnum.Catalog)
      {
        return CATALOG;
      }
      if (typeEnum == CustomPropertyEntityTypeEnum.Partner)
      {
        return PARTNER;
      }
      if (typeEnum == CustomPropertyEntityTypeEnum.User)
      {
        return USER;
      }
      if (typeEnum == CustomPropertyEntityTypeEnum.Brand)
      {
        return BRAND;
      }
      if (typeEnum == CustomPropertyEntityTypeEnum.BrandSku)
      {
        return DESIGN;
      }
      if (typeEnum == CustomPropertyEntityTypeEnum.QcJob)
      {
        return JOB;
      }
      if (typeEnum == CustomPropertyEntityTypeEnum.ResultSequence)
      {
        return RESULTSEQUENCE;
      }
      if (typeEnum == CustomPropertyEntityTypeEnum.Result)
      {
        return RESULT;
      }
      if (typeEnum == CustomPropertyEntityTypeEnum.ProductionData)
      {
        return PRODUCTIONDATA;
      }
      if (typeEnum == CustomPropertyEntityTypeEnum.Folder)
      {
        return FOLDER;
      }
      if (typeEnum == CustomPropertyEntityTypeEnum.CanData)
      {
        return CANDATA;
      }
      if (typeEnum == CustomPropertyEntityTypeEnum.ColorQualityJob)
      {
        return ColorQualityJob;
      }
      if (typeEnum == CustomPropertyEntityTypeEnum.ColorQualityTarget)
      {
        return ColorQualityTarget;
      }
      if (typeEnum == CustomPropertyEntityTypeEnum.ColorQualitySample)
      {
        return ColorQualitySample;
      }
      if (typeEnum == CustomPropertyEntityTypeEnum.EvaluationJob)
      {
        return EvaluationJob;
      }
      if (typeEnum == CustomPropertyEntityTypeEnum.EvaluationTarget)
      {
        return EvaluationTarget;
      }
      throw new ArgumentOutOfRangeException(nameof(CustomPropertiesType), typeEnum, nameof(typeEnum));
    }
    /// <summary>
    /// Reference comparison is valid because the private constructor leaves the static fields as
    /// the only instances. A null argument matches no branch and throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static CustomPropertyEntityTypeEnum Map(CustomPropertiesType customPropertiesType)
    {
      if (ReferenceEquals(customPropertiesType, NONE))
      {
        return CustomPropertyEntityTypeEnum.None;
      }
      if (ReferenceEquals(customPropertiesType, SAMPLE))
      {
        return CustomPropertyEntityTypeEnum.Sample;

      }
      if (ReferenceEquals(customPropertiesType, STANDARD))
      {
        return CustomPropertyEntityTypeEnum.Standard;

      }
      if (ReferenceEquals(customPropertiesType, SUBSTRATE))
      {
        return CustomPropertyEntityTypeEnum.Substrate;

      }
      if (ReferenceEquals(customPropertiesType, CATALOG))
      {
        return CustomPropertyEntityTypeEnum.Catalog;

      }
      if (ReferenceEquals(customPropertiesType, PARTNER))
      {
        return CustomPropertyEntityTypeEnum.Partner;

      }
      if (ReferenceEquals(customPropertiesType, USER))
      {
        return CustomPropertyEntityTypeEnum.User;

      }
      if (ReferenceEquals(customPropertiesType, BRAND))
      {
        return CustomPropertyEntityTypeEnum.Brand;

      }
      if (ReferenceEquals(customPropertiesType, DESIGN))
      {
        return CustomPropertyEntityTypeEnum.BrandSku;

      }
      if (ReferenceEquals(customPropertiesType, JOB))
      {
        return CustomPropertyEntityTypeEnum.QcJob;

      }
      if (ReferenceEquals(customPropertiesType, RESULTSEQUENCE))
      {
        return CustomPropertyEntityTypeEnum.ResultSequence;

      }
      if (ReferenceEquals(customPropertiesType, RESULT))
      {
        return CustomPropertyEntityTypeEnum.Result;

      }
      if (ReferenceEquals(customPropertiesType, PRODUCTIONDATA))
      {
        return CustomPropertyEntityTypeEnum.ProductionData;

      }
      if (ReferenceEquals(customPropertiesType, FOLDER))
      {
        return CustomPropertyEntityTypeEnum.Folder;
      }
      if (ReferenceEquals(customPropertiesType, CANDATA))
      {
        return CustomPropertyEntityTypeEnum.CanData;

      }
      if (ReferenceEquals(customPropertiesType, ColorQualityJob))
      {
        return CustomPropertyEntityTypeEnum.ColorQualityJob;
      }
      if (ReferenceEquals(customPropertiesType, ColorQualityTarget))
      {
        return CustomPropertyEntityTypeEnum.ColorQualityTarget;
      }
      if (ReferenceEquals(customPropertiesType, ColorQualitySample))
      {
        return CustomPropertyEntityTypeEnum.ColorQualitySample;
      }
      if (ReferenceEquals(customPropertiesType, EvaluationJob))
      {
        return CustomPropertyEntityTypeEnum.EvaluationJob;
      }
      if (ReferenceEquals(customPropertiesType, EvaluationTarget))
      {
        return CustomPropertyEntityTypeEnum.EvaluationTarget;
      }
      throw new ArgumentOutOfRangeException(nameof(customPropertiesType), customPropertiesType, typeof(CustomPropertiesType).FullName);
    }
    readonly string name;
    /// <summary>
    /// Called on every LabelText read instead of being stored as text, so the label comes from the
    /// resource lookup at the moment it is read.
    /// </summary>
    readonly Func<string> literalsDelegate;
    /// <summary>
    /// The four permissions gate reading and writing of public and private properties for this
    /// kind; they may be null, as the instances above show.
    /// </summary>
    readonly Permission publicReadPermission;
    readonly Permission publicWritePermission;
    readonly Permission privateReadPermission;
    readonly Permission privateWritePermission;

    /// <summary>
    /// Private, so only the static fields declared above can ever exist; a permission argument may
    /// be null.
    /// </summary>
    CustomPropertiesType(String name, Func<string> literalsDelegate,Permission publicReadPermission,
      Permission publicWritePermission,
      Permission privateReadPermission,
      Permission privateWritePermission)
    {
      this.name = name;
      this.literalsDelegate = literalsDelegate;
      this.publicReadPermission = publicReadPermission;
      this.publicWritePermission = publicWritePermission;
      this.privateReadPermission = privateReadPermission;
      this.privateWritePermission = privateWritePermission;
    }

    [ModelProperty(PropertyAlias = "Na")]
    public string Name => name;

    [ModelProperty(PropertyAlias = "LaTe")]
    public string LabelText => literalsDelegate();

    [MetaInfoTracking]
    public Permission PublicReadPermission => publicReadPermission;

    [MetaInfoTracking]
    public Permission PublicWritePermission => publicWritePermission;

    [MetaInfoTracking]
    public Permission PrivateReadPermission => privateReadPermission;

    [MetaInfoTracking]
    public Permission PrivateWritePermission => privateWritePermission;

    /// <summary>
    /// Returns the stored Name, so ColorQualityJob prints "ColorQuality" and NONE prints an empty
    /// string.
    /// </summary>
    public override string ToString()
    {
      return Name;
    }

    /// <summary>
    /// Starts at NONE, so Whitebase, whose case only breaks, yields NONE; any SAMPLE_TYPE without a
    /// case throws ArgumentOutOfRangeException. For example, Calibration_Backing gives SUBSTRATE,
    /// Target gives STANDARD and Produced gives SAMPLE.
    /// </summary>
    public static CustomPropertiesType GetCustomPropertiesType(SAMPLE_TYPE sampleType)
    {
      CustomPropertiesType result = NONE;

      switch(sampleType)
      {
        case SAMPLE_TYPE.Backing:
        case SAMPLE_TYPE.Calibration_Backing:
          result = SUBSTRATE;          
          break;
        case SAMPLE_TYPE.CatalogShade:
          result = CATALOG;
          break;
        case SAMPLE_TYPE.Standard:
        case SAMPLE_TYPE.Target:
        case SAMPLE_TYPE.StandardTemplate:
          result = STANDARD;
          break;
        case SAMPLE_TYPE.Real:
        case SAMPLE_TYPE.Calibration:
        case SAMPLE_TYPE.Produced:
          result = SAMPLE;          
          break;
        // This group falls back to SAMPLE, the same result as the group above.
        case SAMPLE_TYPE.Unspecified:
        case SAMPLE_TYPE.Predicted:
        case SAMPLE_TYPE.Temporary:
        case SAMPLE_TYPE.JobLimitHolder:
          result = SAMPLE;
          break;
        case SAMPLE_TYPE.Whitebase:
          break;
        default:
          throw new ArgumentOutOfRangeException("sampleType", sampleType, null);
      }

      return result;
    }

    /// <summary>
    /// The csv is parsed with StringToList and names must match exactly. NONE is never found,
    /// because its empty name is dropped when parsing.
    /// </summary>
    public bool IsIn(string csv)
    {
      return (!String.IsNullOrEmpty(csv) && StringToList(csv).Contains(this));
    }

    public static IList<CustomPropertiesType> StringToList(string csv)
    {
      var list = new List<CustomPropertiesType>();

      if (String.IsNullOrEmpty(csv))
      {
        return list;
      }

      // Removes every space, not only those next to commas, then splits on commas. Empty pieces
      // and unknown names are skipped and duplicates are kept; "Sample, Brand,,Foo, Sample"
      // becomes [SAMPLE, BRAND, SAMPLE], and "Color Quality" matches ColorQualityJob.
      string[] strings = csv.Replace(" ", string.Empty).Split(',');
      foreach (string s in strings)
      {
        CustomPropertiesType customPropertiesType;
        if (TryGetFromStringName(s, out customPropertiesType))
        {
          list.Add(customPropertiesType);
        }
      }

      return list;
    }

    /// <summary>
    /// Joins each Name with ", " and then cuts the final separator; an empty list gives "". NONE
    /// adds an empty name, so [NONE, SAMPLE] gives ", Sample", which StringToList reads back as
    /// [SAMPLE].
    /// </summary>
    public static string ListToString(IList<CustomPropertiesType> types)
    {
      var sb = new StringBuilder();

      foreach (CustomPropertiesType type in types)
      {
        sb.Append(type.Name).Append(", ");
      }

      // Anything appended always ends with the two-character separator, so removing that length
      // drops exactly the last ", ".
      if (sb.Length > 0)
      {
        int sepLen = ", ".Length;
        sb.Remove(sb.Length - sepLen, sepLen);
      }

      return sb.ToString();
    }

    /// <summary>
    /// Matches with case-sensitive ordinal comparison against ALL_CUSTOMPROPERTIES, and the first
    /// hit wins. "Sample" succeeds and "sample" fails. Null or empty input is rejected first, so
    /// NONE is never found.
    /// </summary>
    public static bool TryGetFromStringName(string name, out CustomPropertiesType customPropertiesType)
    {
      if (String.IsNullOrEmpty(name))
      {
        customPropertiesType = null;
        return false;
      }

      foreach (var type in ALL_CUSTOMPROPERTIES)
      {
        if (type.Name.Equals(name))
        {
          customPropertiesType = type;
          return true;
        }
      }

      customPropertiesType = null;
      return false;
    }

    public static CustomPropertiesType FromNameOrDefault(string name)
    {
      // Unlike TryGetFromStringName, an empty string matches NONE directly. Null, unknown names
      // and "ResultSequence" reach NONE through the ?? fallback, so this never returns null.
      return ALL_CUSTOMPROPERTIES.FirstOrDefault(c => c.Name == name) ?? NONE;
    }

    /// <summary>
    /// Trims only leading and trailing whitespace of each entry, while StringToList strips every
    /// space. Null entries become empty and are skipped along with unknown names, and a null list
    /// gives an empty list.
    /// </summary>
    public static IList<CustomPropertiesType> GetListFromStringList(IList<string> nameList)
    {
      var list = new List<CustomPropertiesType>();

      if (nameList == null)
      {
        return list;
      }

      foreach (string name in nameList)
      {
        CustomPropertiesType customPropertiesType;
        if (TryGetFromStringName((name ?? "").Trim(), out customPropertiesType))
        {
          list.Add(customPropertiesType);
        }
      }

      return list;
    }

    /// <summary>
    /// A null list gives an empty list; NONE adds an empty string, which GetListFromStringList
    /// drops when the names are read back.
    /// </summary>
    public static List<string> GetStringListFromList(IList<CustomPropertiesType> typeList)
    {
      var nameList = new List<string>();

      if (typeList == null)
      {
        return nameList;
      }

      foreach (var customPropertiesType in typeList)
      {
        nameList.Add(customPropertiesType.Name);
      }

      return nameList;
    }

    /// <summary>
    /// Checks run top to bottom and the first match wins, so moving one changes the result for an
    /// object that matches more than one type. Null and unmatched objects give NONE. Samples go to
    /// the SAMPLE_TYPE overload, which throws for a sample type without a case.
    /// </summary>
    public static CustomPropertiesType GetCustomPropertiesType(object o)
    {
      if(o is AbstractSample sample)
      {
        return GetCustomPropertiesType(sample.SampleType);
      }

      if(o is Result)
      {
        return RESULT;
      }
      if(o is ColorQuality)
      {
        return ColorQualityJob;
      }

      if(o is JobMeasurement cqMeasurement)
      {
        // Only the Target classification yields ColorQualityTarget; every other classification
        // yields ColorQualitySample.
        if (cqMeasurement.Classification != MeasurementClassification.Target)
        {
          return ColorQualitySample;
        }
        else
        {
          return ColorQualityTarget;
        }
      }

      if(o is CanData)
      {
        return CANDATA;
      }

      if(o is ProductionData)
      {
        return PRODUCTIONDATA;
      }

      if(o is ColibriUser)
      {
        return USER;
      }

      if(o is ColibriUserGroup)
      {
        return PARTNER;
      }

      if(o is Brand)
      {
        return BRAND;
      }

      if(o is Design)
      {
        return DESIGN;
      }

      if(o is JobBase)
      {
        return JOB;
      }

      if(o is Folder)
      {
        return FOLDER;
      }

      return NONE;
    }
  }
}
