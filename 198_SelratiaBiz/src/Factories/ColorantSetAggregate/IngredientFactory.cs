/*
 * Builds Ingredient entities in four ways: as deep copies of a read-only ingredient, from a full
 * list of field values with or without a caller-given Oid, as empty shells, or as one of two fixed
 * built-in ingredients. Copy rebuilds every child collection through the injected optical data,
 * sample, viscosity and expert key factories, then joins the CreateIngredient overloads in the
 * private SetValues, which assigns the scalars and appends the children. The two built-in
 * ingredients skip SetValues and set a fixed subset of fields directly.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Biz.Factories.ColorantSetAggregate;

public class IngredientFactory : EntityFactoryBase<Ingredient>, IIngredientFactory
{
  private readonly IOpticalDataFactory opticalDataFactory;
  private readonly ISampleFactory sampleFactory;
  private readonly IViscosityFactory viscosityFactory;
  private readonly IIngredientExpertKeyFactory ingredientExpertKeyFactory;
  
  public IngredientFactory(
    IOpticalDataFactory opticalDataFactory,
    ISampleFactory sampleFactory,
    IViscosityFactory viscosityFactory,
    IIngredientExpertKeyFactory ingredientExpertKeyFactory)
  {
    this.opticalDataFactory = opticalDataFactory;
    this.sampleFactory = sampleFactory;
    this.viscosityFactory = viscosityFactory;
    this.ingredientExpertKeyFactory = ingredientExpertKeyFactory;
  }
  
  public Ingredient Copy(IReadOnlyIngredient ingredient)
  {
    Check.ArgumentNullCheck(ingredient, nameof(ingredient), nameof(Copy));
    // The copy keeps the source's Oid, and each child below is a new object from its own factory.
    // Calibration samples go through sampleFactory.Clone rather than a Copy method.
    var result = Create(ingredient.Oid);
    var test = new List<OpticalData>();
    foreach (var opticalData in ingredient.GetOpticalDataList())
    {
      test.Add(opticalDataFactory.Copy(opticalData));
    }

    var calibrationSamples = new List<Sample>();
    foreach (var calibration in ingredient.GetCalibrationSamples())
    {
      calibrationSamples.Add(sampleFactory.Clone(calibration));
    }

    var ingredientExpertKeys = new List<Ingredient_ExpertKey>();
    foreach (var ingredientExpertKey in ingredient.GetIngredientExpertKeys())
    {
      ingredientExpertKeys.Add(ingredientExpertKeyFactory.Copy(ingredientExpertKey));
    }

    var viscosityList = new List<Viscosity>();
    foreach (var viscosity in ingredient.GetViscosityList())
    {
      viscosityList.Add(viscosityFactory.Copy(viscosity));
    }

    // Some values come through accessors rather than raw properties: the type through
    // GetIngredientTypeOrDefault().EnumType, approval through GetApprovedOrDefault, and the colour
    // group through ColorGroupTypeSafe, which yields null when ColorGroupTypeSafe is null. The
    // source's creation and modification dates are passed on, so SetValues only falls back to the
    // current time when the source has none.
    SetValues(result, ingredient.GetIngredientTypeOrDefault().EnumType, ingredient.GetName(), ingredient.GetProductCode(), ingredient.TradeName,
      ingredient.Density, ingredient.BindConc, ingredient.Conc, ingredient.InkPasteConc, ingredient.GlobalPrice, ingredient.ColorIndex, ingredient.GetDisplayColorOverWhiteBlack(), ingredient.ColorGroupTypeSafe?.Group, 
      ingredient.MinConc, ingredient.MaxConc, ingredient.Memo, ingredient.LotNo, ingredient.TranslationCode, ingredient.Titer, 
      ingredient.Effect, ingredient.Special, ingredient.IsConcCorr, ingredient.CreationDate, ingredient.ModificationDate, 
      ingredient.IsTransparent, ingredient.GetApprovedOrDefault(), ingredient.AliasName, ingredient.Strength, test, calibrationSamples, viscosityList, ingredientExpertKeys);
    return result;
  }

  public Ingredient CreateEmptyIngredient()
  {
    return Create();
  }
  
  /// <summary>
  /// Uses the given Oid for the new entity; the overload below differs only in letting the base
  /// Create choose it.
  /// </summary>
  public Ingredient CreateIngredient(
    Guid ingredientOid,
    IngredientType ingredientType,
    string name,
    string productCode,
    string tradeName,
    double? density,
    double? bindConc,
    double? conc,
    double? inkPasteConc,
    decimal? globalPrice,
    string colorIndex,
    string displayColorOverWhiteBlack,
    ColorGroup? colorGroup,
    double? minConc,
    double? maxConc,
    string memo,
    string lotNo,
    int? translationCode,
    double? titer,
    int? effect,
    bool? special,
    bool? isConcCorr,
    DateTime? creationDate,
    DateTime? modificationDate,
    bool? isTransparent,
    bool? approved,
    string aliasName,
    double? strength,
    List<OpticalData> opticalDataList,
    List<Sample> calibrationSamples,
    List<Viscosity> viscosityList,
    List<Ingredient_ExpertKey> ingredientExpertKeys)
  {
    var result = Create(ingredientOid);
    SetValues(result, ingredientType, name, productCode, tradeName,
      density, bindConc, conc, inkPasteConc, globalPrice, colorIndex, displayColorOverWhiteBlack, colorGroup, 
      minConc, maxConc, memo, lotNo, translationCode, titer, 
      effect, special, isConcCorr, creationDate, modificationDate, 
      isTransparent, approved, aliasName, strength, opticalDataList, calibrationSamples, viscosityList, ingredientExpertKeys);
    return result;
  }

  public Ingredient CreateIngredient(
    IngredientType ingredientType,
    string name,
    string productCode,
    string tradeName,
    double? density,
    double? bindConc,
    double? conc,
    double? inkPasteConc,
    decimal? globalPrice,
    string colorIndex,
    string displayColorOverWhiteBlack,
    ColorGroup? colorGroup,
    double? minConc,
    double? maxConc,
    string memo,
    string lotNo,
    int? translationCode,
    double? titer,
    int? effect,
    bool? special,
    bool? isConcCorr,
    DateTime? creationDate,
    DateTime? modificationDate,
    bool? isTransparent,
    bool? approved,
    string aliasName,
    double? strength,
    List<OpticalData> opticalDataList,
    List<Sample> calibrationSamples,
    List<Viscosity> viscosityList,
    List<Ingredient_ExpertKey> ingredientExpertKeys)
  {
    var result = Create();
    SetValues(result, ingredientType, name, productCode, tradeName,
      density, bindConc, conc, inkPasteConc, globalPrice, colorIndex, displayColorOverWhiteBlack, colorGroup, 
      minConc, maxConc, memo, lotNo, translationCode, titer, 
      effect, special, isConcCorr, creationDate, modificationDate, 
      isTransparent, approved, aliasName, strength, opticalDataList, calibrationSamples, viscosityList, ingredientExpertKeys);
    return result;
  }
  
  /// <summary>
  /// Every call assigns the same constant Oid, so two calls give two distinct objects that share
  /// one Oid. The values describe a colourless, priceless ingredient whose Conc and InkPasteConc
  /// are 100, the top of its 0 to 100 MinConc to MaxConc range. SetValues is not called, so
  /// CreationDate, ModificationDate, TradeName, the child lists and the other unset fields keep
  /// whatever Create() leaves.
  /// </summary>
  public Ingredient CreateSolvent()
  {
    var result = Create();
    result.Oid = INGREDIENT_GUID.SOLVENT_OID;
    result.IngredientType = IngredientType.Solvent;
    result.Name = LiteralsResx.SOLVENT;
    result.Density = 1;
    result.BindConc = 0;
    result.Conc = 100;
    result.InkPasteConc = 100;
    result.GlobalPrice = 0.0M;
    result.ColorIndex = "";
    result.DisplayColorOverWhiteBlack = "";
    result.ColorGroup = ColorGroup.PROCESS;
    result.ProductCode = "";
    result.MinConc = 0;
    result.MaxConc = 100;
    result.Memo = "";
    result.LotNo = "";
    return result;
  }
  
  /// <summary>
  /// Mirrors CreateSolvent field for field; only the Oid constant, the type and the name differ.
  /// </summary>
  public Ingredient CreateTechnicalBinder()
  {
    var result = Create();
    result.Oid = INGREDIENT_GUID.TECHNICAL_BINDER_OID;
    result.IngredientType = IngredientType.TechBinder;
    result.Name = LiteralsResx.TECHNICAL_BINDER;
    result.Density = 1;
    result.BindConc = 0;
    result.Conc = 100;
    result.InkPasteConc = 100;
    result.GlobalPrice = 0.0M;
    result.ColorIndex = "";
    result.DisplayColorOverWhiteBlack = "";
    result.ColorGroup = ColorGroup.PROCESS;
    result.ProductCode = "";
    result.MinConc = 0;
    result.MaxConc = 100;
    result.Memo = "";
    result.LotNo = "";
    return result;
  }

  public Ingredient CreateIngredient_of_ColorantSetAggregate()
  {
    return Create();
  }
  
  /// <summary>
  /// Assigns every scalar exactly as given, with no range or length checks. For example, minConc 80
  /// with maxConc 20 is stored unchanged.
  /// </summary>
  private void SetValues(Ingredient ingredient,
    IngredientType ingredientType,
    string name,
    string productCode,
    string tradeName,
    double? density,
    double? bindConc,
    double? conc,
    double? inkPasteConc,
    decimal? globalPrice,
    string colorIndex,
    string displayColorOverWhiteBlack,
    ColorGroup? colorGroup,
    double? minConc,
    double? maxConc,
    string memo,
    string lotNo,
    int? translationCode,
    double? titer,
    int? effect,
    bool? special,
    bool? isConcCorr,
    DateTime? creationDate,
    DateTime? modificationDate,
    bool? isTransparent,
    bool? approved,
    string aliasName,
    double? strength,
    List<OpticalData> opticalDataList,
    List<Sample> calibrationSamples,
    List<Viscosity> viscosityList,
    List<Ingredient_ExpertKey> ingredientExpertKeys)
  {
    ingredient.IngredientType = ingredientType;
    ingredient.Name = name;
    ingredient.ProductCode = productCode;
    ingredient.TradeName = tradeName;
    ingredient.Density = density;
    ingredient.BindConc = bindConc;
    ingredient.Conc = conc;
    ingredient.InkPasteConc = inkPasteConc;
    ingredient.GlobalPrice = globalPrice;
    ingredient.ColorIndex = colorIndex;
    ingredient.DisplayColorOverWhiteBlack = displayColorOverWhiteBlack;
    ingredient.ColorGroup = colorGroup;
    ingredient.MinConc = minConc;
    ingredient.MaxConc = maxConc;
    ingredient.Memo = memo;
    ingredient.LotNo = lotNo;
    ingredient.TranslationCode = translationCode;
    ingredient.Titer = titer;
    ingredient.Effect = effect;
    ingredient.Special = special;
    ingredient.IsConcCorr = isConcCorr;
    // A null date becomes the current UTC time, so newly built ingredients get timestamps even
    // when the caller gives none. Each line reads the clock separately, so the two defaults can
    // differ slightly.
    ingredient.CreationDate = creationDate ?? DateTime.UtcNow;
    ingredient.ModificationDate = modificationDate ?? DateTime.UtcNow;
    ingredient.IsTransparent = isTransparent;
    ingredient.Approved = approved;
    ingredient.AliasName = aliasName;
    ingredient.Strength = strength;
    // Each child list may be null, in which case it is skipped; non-null lists are appended item
    // by item in list order through the entity's Add methods, in the order optical data,
    // calibrations, expert keys, viscosities.
    if (opticalDataList is not null)
    {
      foreach (var opticalData in opticalDataList)
      {
        ingredient.AddOpticalData(opticalData);
      }
    }
    if (calibrationSamples is not null)
    {
      foreach (var colorSample in calibrationSamples)
      {
        ingredient.AddIngredientCalibrations(colorSample);
      }
    }
    if (ingredientExpertKeys is not null)
    {
      foreach (var ingredientExpertKey in ingredientExpertKeys)
      {
        ingredient.AddIngredientExpertKey(ingredientExpertKey);
      }
    }
    if (viscosityList is not null)
    {
      foreach (var viscosity in viscosityList)
      {
        ingredient.AddViscosity(viscosity);
      }
    }
  }

}
