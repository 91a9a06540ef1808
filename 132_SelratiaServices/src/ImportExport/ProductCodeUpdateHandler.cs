/*
 * Brings the product codes of recipe ingredients into line with the codes that a colorant set
 * defines for each ingredient Oid. One public overload takes a slim recipe and walks its flat list
 * of solid recipes. The other two wrap a Result or an export recipe in private adapters (recipe,
 * sequence, sample, ingredient) that give one common shape and write changes back through
 * delegates. A caller-owned dictionary caches one ProductCodeMap per colorant set Oid across
 * calls. For each ingredient, a missing code is reported as an error, a differing code is replaced
 * and reported, and a matching code is left alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.ImportExport;
using Selratia.Domain.Interfaces.Biz.ImportExport;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.Tuples;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Services.ImportExport
{
  public class ProductCodeUpdateHandler : IProductCodeUpdateHandler
  {
    private readonly IColibriLoggerSingleton logger;

    public ProductCodeUpdateHandler(IColibriLoggerSingleton logger)
    {
      this.logger = logger;
    }

    /// <summary>
    /// Handles a slim recipe by updating only its SolidRecipes list; no sequences or samples are
    /// involved. Null arguments are reported through progress and the log and give false, whereas a
    /// colorant set mismatch throws.
    /// </summary>
    public bool UpdateProductCodes(
      Dictionary<Guid, ProductCodeMap> productCodeMapCache,
      ColorantSet colorantSet,
      SlimRecipe slimRecipe,
      IProgress<ProgressInformation> progress,
      CancellationToken cancellationToken)
    {
      if (colorantSet == null || slimRecipe == null || productCodeMapCache == null)
      {
        progress?.Report(new ProgressInformation(
          LiteralsResx.ERROR,
          ProgressInfoType.Error));
        logger.Error("Cannot update product codes in recipe!");
        return false;
      }
      // A map built from one colorant set must only be applied to recipes of that same set. A
      // mismatch is treated as a usage error and throws instead of returning false.
      if (colorantSet.Oid != slimRecipe.ColorantSetOid)
        throw new InvalidOperationException("Error in product code update.");
      // The cache is keyed by colorant set Oid. For example, exporting three recipes of the same
      // set with one shared dictionary builds the ProductCodeMap once and looks it up twice.
      if (!productCodeMapCache.TryGetValue(colorantSet.Oid, out var productCodeMap))
      {
        productCodeMap = new ProductCodeMap(colorantSet);
        productCodeMapCache.Add(colorantSet.Oid, productCodeMap);
      }
      // Each wrapper's setter assigns SlimSolidRecipe.ProductCode directly, so updates land on the
      // slim recipe's own objects. ToList takes the snapshot before the loop starts.
      UpdateProductCodeInternal(
        colorantSet,
        slimRecipe.Oid,
        slimRecipe.Name,
        slimRecipe.SolidRecipes.Select(i => new UpdatableIngredient(i)).ToList(),
        productCodeMap,
        progress,
        cancellationToken);
      return true;
    }

    /// <summary>
    /// Wraps the Result in a new Recipe and then in an UpdatableRecipe, so it takes the same
    /// sequence-based path as the export overload.
    /// </summary>
    public bool UpdateProductCodes(
      Dictionary<Guid, ProductCodeMap> productCodeMapCache,
      ColorantSet colorantSet,
      Result recipe,
      IProgress<ProgressInformation> progress,
      CancellationToken cancellationToken)
    {
      return UpdateProductCodesInternal(
        productCodeMapCache,
        colorantSet,
        new UpdatableRecipe(
          new Recipe(recipe)),
        progress,
        cancellationToken);
    }

    public bool UpdateProductCodes(
      Dictionary<Guid, ProductCodeMap> productCodeMapCache,
      ColorantSet colorantSet,
      IExportRecipe recipe,
      IProgress<ProgressInformation> progress,
      CancellationToken cancellationToken)
    {
      return UpdateProductCodesInternal(
        productCodeMapCache,
        colorantSet,
        new UpdatableRecipe(recipe),
        progress,
        cancellationToken);
    }

    /// <summary>
    /// Shared path for the wrapped overloads. It repeats the slim overload's validation and
    /// caching, then walks every sequence of the recipe.
    /// </summary>
    private bool UpdateProductCodesInternal(
      Dictionary<Guid, ProductCodeMap> productCodeMapCache,
      ColorantSet colorantSet,
      IProductCodeUpdatableRecipe recipe,
      IProgress<ProgressInformation> progress,
      CancellationToken cancellationToken)
    {
      if (colorantSet == null || recipe == null || productCodeMapCache == null)
      {
        progress?.Report(new ProgressInformation(
          LiteralsResx.ERROR,
          ProgressInfoType.Error));
        logger.Error("Cannot update product codes in recipe!");
        return false;
      }
      if (colorantSet.Oid != recipe.ColorantSetOid)
        throw new InvalidOperationException("Error in product code update.");
      if (!productCodeMapCache.TryGetValue(colorantSet.Oid, out var productCodeMap))
      {
        productCodeMap = new ProductCodeMap(colorantSet);
        productCodeMapCache.Add(colorantSet.Oid, productCodeMap);
      }
      // Samples are processed per sequence in the fixed order predicted, physical, standard,
      // target. The loop itself never checks cancellation: after a cancel, each remaining call
      // breaks before its first ingredient, and the method still returns true.
      foreach (var sequence in recipe.Sequences)
      {
        UpdateProductCodeInternalResult(
          colorantSet,
          recipe.ResultOid,
          sequence.Name,
          sequence.PredictedSample,
          productCodeMap,
          progress,
          cancellationToken);
        UpdateProductCodeInternalResult(
          colorantSet,
          recipe.ResultOid,
          sequence.Name,
          sequence.PhysicalSample,
          productCodeMap,
          progress,
          cancellationToken);
        UpdateProductCodeInternalResult(
          colorantSet,
          recipe.ResultOid,
          sequence.Name,
          sequence.StandardSample,
          productCodeMap,
          progress,
          cancellationToken);
        UpdateProductCodeInternalResult(
          colorantSet,
          recipe.ResultOid,
          sequence.Name,
          sequence.TargetSample,
          productCodeMap,
          progress,
          cancellationToken);
      }
      return true;
    }

    /// <summary>
    /// A sequence without a given sample passes null, which is skipped quietly and not reported.
    /// </summary>
    private void UpdateProductCodeInternalResult(
      INameableWithOid colorantSet,
      Guid resultOid,
      string resultName,
      IProductCodeUpdatableSample? sample,
      ProductCodeMap productCodeMap,
      IProgress<ProgressInformation> progress,
      CancellationToken cancellationToken)
    {
      if (sample == null)
        return;
      UpdateProductCodeInternal(
        colorantSet,
        resultOid,
        resultName,
        sample.OrderedIngredients,
        productCodeMap,
        progress,
        cancellationToken);
    }

    /// <summary>
    /// Core of the update. Each ingredient Oid is looked up in the map. A null or empty code is
    /// reported as an error and leaves the ingredient unchanged. A different code is logged, set
    /// and reported as OK. For example, if the map gives "A12" and the ingredient holds "A10", the
    /// ingredient becomes "A12" and progress shows "'A10' =&gt; 'A12'".
    /// </summary>
    private void UpdateProductCodeInternal(
      INameableWithOid colorantSet,
      Guid resultOid,
      string resultName,
      IReadOnlyCollection<IProductCodeUpdatableRecipeIngredient>? solidRecipes,
      ProductCodeMap productCodeMap,
      IProgress<ProgressInformation> progress,
      CancellationToken cancellationToken)
    {
      if (solidRecipes == null)
        return;
      foreach (var ingredient in solidRecipes)
      {
        // Cancellation ends the loop quietly with a debug log instead of throwing. Ingredients not
        // yet visited keep their current codes.
        if (cancellationToken.IsCancellationRequested)
        {
          logger.Debug("Cancellation requested.");
          break;
        }
        var productCode = productCodeMap.FromOid(ingredient.IngredientOid);
        if (string.IsNullOrEmpty(productCode))
        {
          progress?.Report(new ProgressInformation(
            $"{LiteralsResx.ERROR}: {LiteralsResx.NO_PRODUCT_CODE_DEFINED} : '{ingredient.IngredientName}' ({ingredient.IngredientOid})!",
            ProgressInfoType.Error));
          logger.ErrorFormat(
            "Could not find product code for ingredient '{0}' ({1}) in recipe '{2}' ({3}) of ColorantSet '{4}' ({5}).",
            ingredient.IngredientName,
            ingredient.IngredientOid,
            resultName,
            resultOid,
            colorantSet.Name,
            colorantSet.Oid);
        }
        else if (ingredient.ProductCode != productCode)
        {
          logger.Info($"The product code '{ingredient.ProductCode ?? "?"}' of ingredient '{ingredient.IngredientName ?? "?"}' ({ingredient.IngredientOid}) is different than the product code for recipe '{resultName ?? "?"}' ({resultOid}) of ColorantSet '{colorantSet.Name ?? "?"}' ({colorantSet.Oid}).");
          // The old code is captured before the set call, because ProductCode reads live through
          // the getter delegate and would return the new value afterwards.
          var oldProductCode = ingredient.ProductCode;
          ingredient.SetProductCode(productCode);
          progress?.Report(new ProgressInformation(
            $"{LiteralsResx.UpdatedProductCode}: '{ingredient.IngredientName}' - '{resultName}' | '{oldProductCode}' => '{productCode}'",
            ProgressInfoType.Ok));
        }
      }
    }

    /// <summary>
    /// Common view of a recipe: which colorant set it belongs to, an Oid used in log messages, and
    /// its sequences to update.
    /// </summary>
    private interface IProductCodeUpdatableRecipe
    {
      public Guid ColorantSetOid { get; }

      public Guid ResultOid { get; }

      IReadOnlyCollection<IProductCodeUpdatableResultSequence> Sequences { get; }
    }

    /// <summary>
    /// Sequence wrappers are built with ToArray when the object is constructed, so the set of
    /// sequences is fixed from then on, while ingredient codes are still read and written live.
    /// </summary>
    private class UpdatableRecipe : IProductCodeUpdatableRecipe
    {
      private UpdatableRecipe(
        Guid colorantSetOid,
        Guid resultOid,
        IReadOnlyCollection<IProductCodeUpdatableResultSequence> sequences)
      {
        ColorantSetOid = colorantSetOid;
        ResultOid = resultOid;
        Sequences = sequences;
      }

      public UpdatableRecipe(IExportRecipe recipe) :
        this(
          recipe.ColorantSetOid,
          recipe.ResultOid,
          recipe.Sequences.Select(i => new UpdatableResult(i)).ToArray())
      {
      }

      /// <summary>
      /// The colorant set Oid comes from the last sequence result, or Guid.Empty if there is none.
      /// The recipe's Oid serves as the result Oid, and every Result becomes one sequence.
      /// </summary>
      public UpdatableRecipe(Recipe recipe) :
        this(
          recipe.LastSequenceResult?.GetColorantSetOid() ?? Guid.Empty,
          recipe.RecipeOid,
          recipe.Results.Select(i => new UpdatableResult(i)).ToArray())
      {
      }

      public Guid ColorantSetOid { get; }

      public Guid ResultOid { get; }

      public IReadOnlyCollection<IProductCodeUpdatableResultSequence> Sequences { get; }
    }

    private interface IProductCodeUpdatableResultSequence
    {
      string Name { get; }

      IProductCodeUpdatableSample? PredictedSample { get; }

      IProductCodeUpdatableSample? PhysicalSample { get; }

      IProductCodeUpdatableSample? StandardSample { get; }

      IProductCodeUpdatableSample? TargetSample { get; }
    }

    /// <summary>
    /// Each sample is wrapped only when present, so null samples pass through as null and
    /// UpdateProductCodeInternalResult skips them.
    /// </summary>
    private class UpdatableResult : IProductCodeUpdatableResultSequence
    {
      public UpdatableResult(Result result)
        : this(
          result.Name,
          result.PredictedSample == null
            ? null
            : new UpdatableSample(result.PredictedSample),
          result.PhysicalSample == null
            ? null
            : new UpdatableSample(result.PhysicalSample),
          result.StandardSample == null
            ? null
            : new UpdatableSample(result.StandardSample),
          result.TargetSample == null
            ? null
            : new UpdatableSample(result.TargetSample))
      {
      }

      private UpdatableResult(
        string name,
        IProductCodeUpdatableSample? predictedSample,
        IProductCodeUpdatableSample? physicalSample,
        IProductCodeUpdatableSample? standardSample,
        IProductCodeUpdatableSample? targetSample)
      {
        Name = name;
        PredictedSample = predictedSample;
        PhysicalSample = physicalSample;
        StandardSample = standardSample;
        TargetSample = targetSample;
      }

      public UpdatableResult(IExportResultSequence result) :
        this(
          result.Name,
          result.Predicted == null
            ? null
            : new UpdatableSample(result.Predicted),
          result.Physical == null
            ? null
            : new UpdatableSample(result.Physical),
          result.Target == null
            ? null
            : new UpdatableSample(result.Target),
          result.Target == null
            ? null
            : new UpdatableSample(result.Target))
      {
      }

      public string Name { get; }

      public IProductCodeUpdatableSample? PredictedSample { get; }

      public IProductCodeUpdatableSample? PhysicalSample { get; }

      public IProductCodeUpdatableSample? StandardSample { get; }

      public IProductCodeUpdatableSample? TargetSample { get; }
    }

    private interface IProductCodeUpdatableSample
    {
      public IReadOnlyCollection<IProductCodeUpdatableRecipeIngredient> OrderedIngredients { get; }
    }

    /// <summary>
    /// Ingredients are taken in the order given by GetOrderedSolidRecipes or OrderedIngredients and
    /// captured with ToArray when the wrapper is built.
    /// </summary>
    private class UpdatableSample : IProductCodeUpdatableSample
    {
      public UpdatableSample(ISampleWithSolidRecipes sample)
        : this(
          sample.GetOrderedSolidRecipes()
            .Select(i => new UpdatableIngredient(i))
            .ToArray())
      {
      }

      private UpdatableSample(
        IReadOnlyCollection<IProductCodeUpdatableRecipeIngredient> orderedIngredients)
      {
        OrderedIngredients = orderedIngredients;
      }

      public UpdatableSample(IExportSample sample) :
        this(
          sample.OrderedIngredients.Select(i => new UpdatableIngredient(i)).ToArray())
      {
      }

      public IReadOnlyCollection<IProductCodeUpdatableRecipeIngredient> OrderedIngredients { get; }
    }

    private interface IProductCodeUpdatableRecipeIngredient
    {
      Guid IngredientOid { get; }

      string IngredientName { get; }

      string ProductCode { get; }

      void SetProductCode(string newProductCode);
    }

    /// <summary>
    /// Ingredient Oid and name are copied when the wrapper is built, while the product code is read
    /// and written live through delegates. For ISolidRecipe and IExportIngredientData the change
    /// goes through their SetProductCode methods; for SlimSolidRecipe it goes through direct
    /// property assignment.
    /// </summary>
    private class UpdatableIngredient : IProductCodeUpdatableRecipeIngredient
    {
      private readonly Func<string> getProductCodeDelegate;
      private readonly Action<string> setProductCodeDelegate;

      public UpdatableIngredient(ISolidRecipe solidRecipe) :
        this(
          solidRecipe.IngredientOid,
          solidRecipe.IngredientName,
          () => solidRecipe.ProductCode,
          productCode => solidRecipe.SetProductCode(productCode))
      {
      }

      public UpdatableIngredient(IExportIngredientData ingredient) :
        this(
          ingredient.IngredientOid,
          ingredient.IngredientName,
          () => ingredient.ProductCode,
          productCode => ingredient.SetProductCode(productCode))
      {
      }

      public UpdatableIngredient(SlimSolidRecipe solidRecipe) :
        this(
          solidRecipe.IngredientOid,
          solidRecipe.IngredientName,
          () => solidRecipe.ProductCode,
          productCode => solidRecipe.ProductCode = productCode)
      {
      }

      private UpdatableIngredient(
        Guid ingredientOid,
        string ingredientName,
        Func<string> getProductCodeDelegate,
        Action<string> setProductCodeDelegate)
      {
        IngredientOid = ingredientOid;
        IngredientName = ingredientName;
        this.getProductCodeDelegate = getProductCodeDelegate;
        this.setProductCodeDelegate = setProductCodeDelegate;
      }

      public Guid IngredientOid { get; }

      public string IngredientName { get; }

      /// <summary>
      /// Calls the getter each time, so the comparison in UpdateProductCodeInternal always sees the
      /// current value of the wrapped object.
      /// </summary>
      public string ProductCode => getProductCodeDelegate();

      public void SetProductCode(string newProductCode)
      {
        setProductCodeDelegate(newProductCode);
      }
    }
  }
}
