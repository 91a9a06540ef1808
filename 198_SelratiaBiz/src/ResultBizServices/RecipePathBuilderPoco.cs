using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Architecture;
using Selratia.Startup.Common.Abstractions;

namespace Selratia.Biz.ResultBizServices;

/// <summary>
/// Helper class responsible for creating recipe variations.
/// It has a single responsibility: take an input path/name and replace
/// variations as needed to return an output path/name.
/// </summary>
public class RecipePathBuilderPoco : IRecipePathBuilderPoco
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IFolderRepository folderRepository;
    private readonly IResultRepository resultRepository;
    private readonly IPathBuilderService pathBuilderService;
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    private readonly IAppType appType;

    private const string IfLessTagBegin = "<If-Less(";
    private const string TemplateFolderTagBegin = "<TemplateFolder";
    private const string StandardTag = "<Standard>";
    private const string StandardFolderTag = "<StandardFolder>";
    private const string TemplateTag = "<Template>";
    private const string TemplateFolderTag = "<TemplateFolder>";
    private const string ColorantSetTag = "<ColorantSet>";
    private const string BinderTag = "<Binder>";
    private const string DateTag = "<Date>";

    public RecipePathBuilderPoco(IFolderRepository folderRepository,
     IResultRepository resultRepository,
     IColibriLoggerSingleton logger,
     IPathBuilderService pathBuilderService,
     IColorCoordinateCalculator colorCoordinateCalculator,
     IAppType appType)
    {
        this.folderRepository = folderRepository;
        this.resultRepository=resultRepository;
        this.logger = logger;
        this.pathBuilderService = pathBuilderService;
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.appType = appType;
    }

    // Tag getter methods
    public string GetStandardTag() => StandardTag;
    public string GetStandardFolderTag() => StandardFolderTag;
    public string GetTemplateTag() => TemplateTag;
    public string GetTemplateFolderTag() => TemplateFolderTag;
    public string GetColorantSetTag() => ColorantSetTag;
    public string GetBinderTag() => BinderTag;
    public string GetDateTag() => DateTag;

    /// <summary>
    /// Given an input string <paramref name="naming"/>, replace <paramref name="naming"/> parts with the
    /// corresponding values from the <paramref name="standardSample"/>/<paramref name="recipe"/> object.
    /// </summary>
    public async Task<string> GetRecipePathAndNameAsync(string naming, Standard standardSample, Result recipe, string? userName, string? userGroupName, CancellationToken cancellationToken)
    {
        Check.ArgumentNullCheck(naming, nameof(naming), "GetRecipePathAndNameAsync");
        logger.DebugFormat("Replacing name/path for '{0}'.", naming);
        var name = new StringBuilder(naming);

        // A missing standard name becomes an empty string, so its tag is replaced with nothing.
        var standardName = standardSample.Name ?? "";
        pathBuilderService.ReplaceStandardName(name, standardName);
        await pathBuilderService.ReplaceStandardFolderPathAsync(standardSample.Oid, name, cancellationToken).ConfigureAwait(false);
        // A cancellation that the awaited call did not act on is caught here, before the template
        // steps run.
        cancellationToken.ThrowIfCancellationRequested();

        var templateName = recipe.TemplateData?.TemplateName ?? "";
        pathBuilderService.ReplaceTemplateName(name, templateName);
        await ReplaceTemplateFolderPathAsync(recipe, name, cancellationToken).ConfigureAwait(false);
        cancellationToken.ThrowIfCancellationRequested();

        var colorantSetName = recipe.ColorantSet?.Name ?? "";
        pathBuilderService.ReplaceColorantSetName(name, colorantSetName);
        ReplaceBinderWithColorantSet(naming, recipe, name);
        pathBuilderService.NumberNoLongerSupported(standardSample, name);
        // These calls return the builder, and each result is reassigned to name, so later steps
        // work on whatever instance they return.
        name = pathBuilderService.ReplaceLValue(name, standardSample.L);
        name = pathBuilderService.ReplaceAValue(name, standardSample.a);
        name = pathBuilderService.ReplaceBValue(name, standardSample.b);
        name = pathBuilderService.ReplaceCValue(name, standardSample.C);
        name = pathBuilderService.ReplaceHValue(name, standardSample.h);
        pathBuilderService.ReplaceUser(name, userName);
        pathBuilderService.ReplaceGroup(name, userGroupName);
        // The date always comes from the current UTC time, not from the recipe, and the app type
        // is passed along with it.
        pathBuilderService.ReplaceDate(name, DateTime.UtcNow, appType);
        // Each pass replaces the first If-Less tag still present, and the loop runs until none is
        // left. It only ends if ReplaceIfLess removes that tag, so a tag it cannot resolve would
        // keep the loop going.
        while (name.ToString().IndexOf(IfLessTagBegin, StringComparison.Ordinal) != -1)
        {
            name = ReplaceIfLess(name, name.ToString().IndexOf(IfLessTagBegin, StringComparison.Ordinal), standardSample);
        }

        return name.ToString();
    }

    /// <summary>
    /// Replaces the template folder tag with the folder path of the recipe's template.
    /// </summary>
    private async Task ReplaceTemplateFolderPathAsync(Result recipe, StringBuilder name, CancellationToken cancellationToken)
    {
        var resultRepository = this.resultRepository;
        // Every pass rereads the template and its folder, so a pattern with several TemplateFolder
        // tags does that lookup once per tag. The check matches the prefix "<TemplateFolder", not
        // only the full tag, so ReplaceTemplateFolderPath must remove whatever matched or the loop
        // does not end.
        while (name.ToString().IndexOf(TemplateFolderTagBegin, StringComparison.Ordinal) != -1)
        {
            var templateOid = recipe.TemplateData?.TemplateOid;
            // The missing template is only reported if the pattern asks for its folder. A pattern
            // without the tag never touches TemplateData here.
            if (templateOid == null)
            {
                throw new ArgumentException("TemplateOid not set => cannot find template!");
            }

            var resultFilterSet1 = new ResultFilterSet();
            resultFilterSet1.AddPrimaryKeys(templateOid.Value);
            resultFilterSet1.ForNavigation = true;
            var recipeTemplate = (await resultRepository.GetByFilterAsync(resultFilterSet1, cancellationToken).ConfigureAwait(false)).FirstOrDefault();

            if (recipeTemplate == null || recipeTemplate.FolderOid == null)
            {
                throw new ArgumentException("Could not find OID for the folder of the template!");
            }

            cancellationToken.ThrowIfCancellationRequested();
            var path = await this.folderRepository.GetFolderPathAsync(recipeTemplate.FolderOid.Value, cancellationToken).ConfigureAwait(false);
            // ReplaceTemplateFolderPath returns the builder, and the result is assigned to the
            // local only. The caller's reference is not updated, so this relies on the call
            // editing the same instance in place.
            name = this.pathBuilderService.ReplaceTemplateFolderPath(name, path);
        }
    }

    /// <summary>
    /// Replaces the binder tag with the binder of the recipe's colorant set.
    /// </summary>
    private void ReplaceBinderWithColorantSet(string naming, Result recipe, StringBuilder name)
    {
        // This runs only when the literal text "Binder" appears in the original pattern. The
        // search is case-sensitive, and any occurrence counts, not just the full tag.
        if (!naming.Contains("Binder"))
        {
            return;
        }
        // The binder comes from the colorant set ingredient whose IngredientOid matches the first
        // solid recipe of the predicted sample. If either list is missing, the OID becomes null,
        // and only an ingredient with a null OID would match it.
        var firstSolidRecipe = recipe.ColorantSet?.ColorantSetIngredient?.FirstOrDefault((i) => i.IngredientOid==recipe.PredictedSample?.SolidRecipes?.FirstOrDefault()?.IngredientOid);
        if (firstSolidRecipe == null) {
            throw new ApplicationException("ColorantSet_Ingredient was null.");
        }
        var ingredient = firstSolidRecipe.Ingredient;
        // A matching ingredient that is not an excipient or binder leaves the Binder tag untouched
        // in the output.
        if (ingredient.IngredientType==Specify.Domain.Models.ColorantSetAggregate.IngredientType.ExcipientOrBinder)
        {
            // The trade name takes priority, and the plain name is used only when the trade name
            // is null.
            var binderName = ingredient.TradeName ?? ingredient.Name;
            pathBuilderService.ReplaceBinder(name, binderName);
        }
    }

    /// <summary>
    /// The function takes the naming convention for conditionally replacing part of a file or folder path based on the
    /// L, a or b value of the sample.
    /// The form of a naming convention is  &lt;If-Less(Value(Lab), Value, TrueValue, FalseValue)&gt;, where Lab is
    /// any of L, a, b or LAb, and Value is a numerical or LAb value.
    /// </summary>
    /// <param name="name">The string Builder for the name to be replaced.</param>
    /// <param name="startIndex">The start index of the '&lt;' of the "&lt;If" tag.</param>
    /// <param name="sampleRow">The standard or predicted (cached) sample object for finding the Lab value.</param>
    /// <returns> the string builder object with the replaced value.</returns>
    public StringBuilder ReplaceIfLess(StringBuilder name, int startIndex, Sample? sampleRow)
    {
        // A missing sample gives NaN for L, a and b, and those values go into the LabCh
        // conversion.
        var cal = colorCoordinateCalculator.LabChFromLab(sampleRow?.L ?? double.NaN, sampleRow?.a ?? double.NaN, sampleRow?.b ?? double.NaN);
        return pathBuilderService.ReplaceIfLess(name, startIndex, cal);
    }
}
