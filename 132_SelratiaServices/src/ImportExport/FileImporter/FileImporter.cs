/*
 * Attaches a file's bytes to a recipe as a custom property. The recipe is found by exact name
 * within one folder, and the property by its property type. The public method checks that the
 * property type exists and that the folder holds exactly one recipe of that name with at least one
 * result. It then either updates the existing property of that type or creates a new one. In both
 * cases the file is serialized into the property value. Every failure is reported through progress
 * and returns false, and a dry run stops just before saving.
 */
using Selratia.Domain;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.CustomProperty;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using System.Diagnostics.CodeAnalysis;
using AbstractionsSerializationContext = Selratia.Domain.Abstractions.Constants.SerializationContext;
using Constants = Selratia.Domain.Constants;

namespace Selratia.Services.ImportExport.FileImporter;

/// <summary>
/// File importer class
/// </summary>
public class FileImporter : IFileImporter
{
    private readonly IColibriLoggerSingleton log;
    private readonly IPropertyTypeRepository propertyTypeRepository;
    private readonly IRecipeRepository recipeRepository;
    private readonly IPropertyRepository propertyRepository;
    private readonly IFolderRepository folderRepository;
    private readonly ISerializationService serializationService;
    private readonly IPropertyFactory propertyFactory;

    /// <summary>
    /// Initializes a new instance of the <see cref="FileImporter" /> class.
    /// </summary>
    /// <param name="propertyTypeRepository">The property type repository.</param>
    /// <param name="recipeRepository">The recipe repository.</param>
    /// <param name="propertyRepository">The property repository.</param>
    /// <param name="serializationService">The serialization service.</param>
    /// <param name="log">The log.</param>
    /// <param name="propertyFactory">The property factory.</param>
    /// <param name="folderRepository">The folder repository.</param>
    public FileImporter(IPropertyTypeRepository propertyTypeRepository,
        IRecipeRepository recipeRepository,
        IPropertyRepository propertyRepository,
        ISerializationService serializationService,
        IColibriLoggerSingleton log,
        IPropertyFactory propertyFactory,
        IFolderRepository folderRepository)
    {
        this.propertyTypeRepository = propertyTypeRepository;
        this.recipeRepository = recipeRepository;
        this.propertyRepository = propertyRepository;
        this.serializationService = serializationService;
        this.log = log;
        this.propertyFactory = propertyFactory;
        this.folderRepository = folderRepository;
    }

    /// <inheritdoc />
    public async Task<bool> AddFileToResultCustomPropertiesAsync(string recipeName,
        Guid folderUid,
        string fileName,
        string propertyTypeIdString,
        byte[] givenFileData,
        IProgress<ProgressInformation> progress,
        int givenCurrentProgress,
        bool dryRunActive,
        CancellationToken cancellationToken)
    {
        try
        {
            // Get the PropertyType
            var searchPropertyTypeString = new PropertyTypeFilterSet();
            // The filter is keyed on the name, and the results are then checked again for an exact
            // PropertyTypeId match; the first match is taken.
            searchPropertyTypeString.AddNames(propertyTypeIdString);
            var propertyTypes = await propertyTypeRepository.GetByFilterAsync(searchPropertyTypeString, cancellationToken).ConfigureAwait(false);
            var propertyType = propertyTypes.FirstOrDefault(i => i.PropertyTypeId == propertyTypeIdString);
            if (propertyType is null)
            {
                // This message carries no progress value, unlike the later failures, which pass
                // the caller's current progress.
                progress.Report(new ProgressInformation("No propertyType found. Please add the type before trying to add it via file import.", Constants.ProgressInfoType.Error));
                return false;
            }

            // The loaded recipes are used only for their count, name, identifiers and number of
            // results.
            var recipes = await LoadRecipesAsync(recipeName, folderUid, cancellationToken).ConfigureAwait(false);
            if (recipes.Count == 0)
            {
                // The folder is fetched only to name it in the messages; a missing folder leaves
                // the name empty there.
                var folder = await folderRepository.GetSingleAsync(folderUid, cancellationToken).ConfigureAwait(false);
                progress.Report(new ProgressInformation($"No Recipe found {recipeName} in {folder?.Name}.", Constants.ProgressInfoType.Error, currentProgress: givenCurrentProgress));
                log.ErrorFormat("No Recipe '{0}' found in folder '{1}'.", recipeName, folder?.Name);
                return false;
            }

            // Two or more recipes with the same name in one folder are rejected instead of
            // updating one of them at random.
            if (recipes.Count > 1)
            {
                var folder = await folderRepository.GetSingleAsync(folderUid, cancellationToken).ConfigureAwait(false);
                progress.Report(new ProgressInformation($"Duplicate Recipe found {recipeName} in {folder?.Name}.", Constants.ProgressInfoType.Error, currentProgress: givenCurrentProgress));
                log.ErrorFormat("Duplicate Recipe '{0}' found in folder '{1}'.", recipeName, folder?.Name);
                return false;
            }

            // The single property is wrapped in a list because the save call takes a collection.
            IList<Property> properties = new List<Property>();
            
            var recipe = recipes[0];
            // A recipe without results is rejected; the message calls results sequences.
            if (recipe.Results.Count == 0)
            {
                progress.Report(new ProgressInformation("Recipe " + recipe.Name + " (" + recipe.Oid + ") has no sequences.", Constants.ProgressInfoType.Error, currentProgress: givenCurrentProgress));
                log.ErrorFormat("Recipe '{0}' ({1}) has no sequences.", recipe.Name, recipe.Oid);
                return false;
            }
            // The repository match is checked again with an ordinal, case-sensitive comparison.
            // For example, a stored name "Blue" fails a request for "blue".
            if (!recipe.Name.Equals(recipeName))
            {
                progress.Report(new ProgressInformation("Could not find recipe " + recipeName, Constants.ProgressInfoType.Error, currentProgress: givenCurrentProgress));
                log.WarnFormat("Could not find recipe with name '{0}', was {1}", recipeName, recipe.Name);
                return false;
            }
            PropertyFilterSet searchSet = new();
            // Properties are searched by the recipe's RecipeOid, and the first one whose type
            // matches is reused.
            searchSet.AddRecordOids(recipe.RecipeOid);
            var property = (await propertyRepository.GetByFilterAsync(searchSet, cancellationToken).ConfigureAwait(false)).FirstOrDefault(i => i.PropertyTypeId == propertyType.PropertyTypeId);

            if (property is null)
            {
                // No property of this type exists yet, so a new one is built from the serialized
                // file.
                property = this.CreateProperty(propertyType, recipe, fileName, givenFileData);
            }
            else
            {
                // Only the value of the existing property is replaced; its other fields stay as
                // loaded.
                property.PropertyValue = GetPropertyValue(fileName, givenFileData);
            }
            // Success is reported before saving, so a dry run reports it as well.
            progress.Report(new ProgressInformation("Added custom property for " + recipeName, Constants.ProgressInfoType.Ok, currentProgress: givenCurrentProgress));
            properties.Add(property);
            
            // A dry run has done every lookup and check and built the property, but returns true
            // without saving it.
            if(dryRunActive)
            {
                return true;
            }
            
            await propertyRepository.SaveAsync(properties, cancellationToken).ConfigureAwait(false);

            return true;
        }
        catch (OperationCanceledException)
        {
            // Cancellation is not rethrown; it is reported and turned into a false result.
            progress.Report(new ProgressInformation("File adding canceled in FileImporter", Constants.ProgressInfoType.Error));
            log.Debug("File adding canceled in FileImporter");
        }
        catch (Exception e)
        {
            // Any other exception is logged and turned into false, so callers see failures only
            // through the return value and progress.
            progress.Report(new ProgressInformation("Unexpected Exception occured in FileImporter", Constants.ProgressInfoType.Error));
            log.Error("Unexpected Exception occured in FileImporter", e);
        }
        // This line is reached only after one of the catch blocks.
        return false;
    }

    #region private methods

    [ExcludeFromCodeCoverage]
    private async Task<IList<Recipe>> LoadRecipesAsync(string recipeName, Guid folderUid, CancellationToken cancellationToken)
    {
        // The filter turns off loading of measurements, samples, blobs and custom properties,
        // because the caller needs only basic recipe data.
        var set = new ResultFilterSet
        {
            ExcludeMeasurements = true,
            ExcludePhysical = true,
            ExcludePredicted = true,
            ExcludeSharedBlobs = true,
            ExcludeStandard = true,
            ExcludeSubstrate = true,
            ExcludeTarget = true,
            ExcludeWhitebase = true,
            ExcludeCustomProperties = true
        };
        // Both conditions apply: the name must match and the recipe must be in the given folder.
        set.AddNames(recipeName);
        set.AddFolderPks(folderUid);
        return await recipeRepository.GetByFilterAsync(set, cancellationToken).ConfigureAwait(false);
    }


    private Property CreateProperty(PropertyType propertyType,
        Recipe recipe,
        string fileName,
        byte[] givenFileData)
    {
        var propertyValue = GetPropertyValue(fileName, givenFileData);
        // The property is tied to the recipe's RecipeOid and the default sequence constant.
        return propertyFactory.Create(propertyType, propertyValue, false, recipe.RecipeOid, Constants.CustomPropertyConstants.DEFAULT_SEQUENCE);
    }

    private string GetPropertyValue(string fileName, byte[] givenFileData)
    {
        // The bytes and file name are wrapped and marked Dirty, then serialized in the BlobDeblob
        // context. The create and update paths therefore store the value in the same format.
        FileCustomProperty fileCustomProperty = new()
        {
            EditValue = givenFileData,
            Name = fileName,
            Dirty = true
        };
        return serializationService.Serialize(fileCustomProperty, AbstractionsSerializationContext.BlobDeblob);
    }
    #endregion
}
