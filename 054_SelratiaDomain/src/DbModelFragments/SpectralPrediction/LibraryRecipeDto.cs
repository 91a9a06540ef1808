/*
 * Represents a spectral prediction recipe as shown in the library, with colour coordinates, target
 * values, differences and custom properties. It serves both as a recipe preview and as its own
 * result preview. GetLastResult returns the same object, so result-level members such as
 * ResultType and the sample oids live here too. Dates have their DateTimeKind normalised when set.
 * The recipe type is resolved from the stored enum on each read. The read-only custom property
 * view is built once from the mutable dictionary and then reused.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;

using Selratia.Framework;

using Selratia.CustomProperties.Abstractions.PublishedLanguage;

using Newtonsoft.Json;


using Selratia.Services.Concerns.Abstractions;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tracking;

namespace Selratia.Domain.DbModelFragments.SpectralPrediction;

public class LibraryRecipeDto : IPreviewResult, IPreviewRecipe, IHasCustomPropertiesAsString {
    /// <summary>
    /// Readonly reference: callers fill this instance, and it is never swapped.
    /// </summary>
    private readonly Dictionary<string, DomainCustomProperty> customProperties = new Dictionary<string, DomainCustomProperty>();

    private DateTime? creationDate;
    private DateTime? modificationDate;
    private Dictionary<string, CustomPropertyReadOnlyModel> customPropertiesAsString;

    public Guid Oid { get; set; }

    public string Name { get; set; }

    public int Sequence { get; set; }

    public string RecipeId { get; set; }

    public DateTime? CreationDate {
        get => creationDate;
        set {
            creationDate = value;
            // Runs after storing, so reads return the normalised kind; the by-ref call changes the
            // field in place.
            DateTimeExtensions.UpdateDateTimeKind(ref creationDate);
        }
    }

    public DateTime? ModificationDate {
        get => modificationDate;
        set {
            modificationDate = value;
            DateTimeExtensions.UpdateDateTimeKind(ref modificationDate);
        }
    }

    public string ColorPreview { get; set; }

    public RECIPE_TYPE RecipeType { get; set; }

    /// <summary>
    /// Resolved through the constants lookup on every read, so it always follows the current
    /// RecipeType.
    /// </summary>
    public RecipeType RecipeTypeSafe => Constants.RecipeType.FromEnumOrDefault(RecipeType);

    public Guid ColorantSetOid { get; set; }
    public string ColorantSetName { get; set; }

    /// <summary>
    /// Every colour value may stay null. Nothing here derives one from another, so DeltaL, for
    /// example, is not computed from L and TargetL.
    /// </summary>
    public double? L { get; set; }
    public double? A { get; set; }
    public double? B { get; set; }
    public double? C { get; set; }
    public double? H { get; set; }
    public double? ColorInconstancy { get; set; }
    public double? TargetL { get; set; }
    public double? TargetA { get; set; }
    public double? TargetB { get; set; }
    public double? TargetC { get; set; }
    public double? TargetH { get; set; }

    public double? DeltaL { get; set; }
    public double? DeltaA { get; set; }
    public double? DeltaB { get; set; }
    public double? DeltaC { get; set; }
    public double? DeltaH { get; set; }

    public double? DeltaE { get; set; }
    public double? DeltaE00 { get; set; }
    public double? DeltaECmc { get; set; }

    public double? Lrv { get; set; }

    public Dictionary<string, DomainCustomProperty> CustomProperties => customProperties;

    public Dictionary<string, CustomPropertyReadOnlyModel> CustomPropertiesAsReadOnly {
        get {
            // Built on first read and cached. Later changes to CustomProperties do not show up in
            // this view.
            return customPropertiesAsString ??= Selratia.Domain.Tracking.CustomPropertiesExtensions.CreateCustomPropertiesModels(CustomProperties);
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// CallerMemberName fills in the calling property's name when no argument is given.
    /// </summary>
    protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    public Guid? FolderOid { get; set; }
    /// <summary>
    /// Explicit implementation, reachable only through the interface. It returns ColorPreview
    /// unchanged, null included.
    /// </summary>
    string Interfaces.Domain.IEntityWithColorPreview.GetColorPreview() {
        return ColorPreview;
    }

    /// <summary>
    /// The recipe is its own last result, so a caller asking for the latest result gets the same
    /// oids, colour values and custom properties.
    /// </summary>
    public IPreviewResult GetLastResult() {
        return this;
    }

    public RESULT_TYPE ResultType { get; set; }

    public RESULT_TYPE GetResultType() => ResultType;

    public Guid? StandardSampleOid { get; set; }
    public Guid? PhysicalSampleOid { get; set; }
    public Guid? PredictedSampleOid { get; set; }

    public Guid GetColorantSetOid() => ColorantSetOid;

    /// <summary>
    /// Returns the same cached dictionary as CustomPropertiesAsReadOnly, fixed at its first read.
    /// </summary>
    public IReadOnlyDictionary<string, CustomPropertyReadOnlyModel> GetPropertiesAsReadOnly() {
        return CustomPropertiesAsReadOnly;
    }
}
