/*
 * Defines the three fixed mapping categories, each pairing an enum value with a localized display
 * name.
 */
using Selratia.Localization.Abstractions;
using System;

namespace Selratia.Ui.ConversionTools.QcJobConversion.Models;

public class CustomPropertyMappingUiModelCategory
{
    /// <summary>
    /// The private constructor limits instances to these three static fields, so each category
    /// value exists once.
    /// </summary>
    public static readonly CustomPropertyMappingUiModelCategory Job = new CustomPropertyMappingUiModelCategory(
        CustomPropertyMappingUiModelCategoryEnum.Job, () => LiteralsResx.QC_JOB);
    public static readonly CustomPropertyMappingUiModelCategory Target = new CustomPropertyMappingUiModelCategory(
        CustomPropertyMappingUiModelCategoryEnum.Target, () => LiteralsResx.TARGET);
    public static readonly CustomPropertyMappingUiModelCategory Sample = new CustomPropertyMappingUiModelCategory(
        CustomPropertyMappingUiModelCategoryEnum.Sample, () => LiteralsResx.SAMPLE);
    
    
    private CustomPropertyMappingUiModelCategory(CustomPropertyMappingUiModelCategoryEnum categoryEnum, Func<string> displayNameDelegate)
    {
        this.CategoryEnum = categoryEnum;
        this.DisplayNameDelegate = displayNameDelegate;
    }

    public CustomPropertyMappingUiModelCategoryEnum CategoryEnum { get; }
    private Func<string> DisplayNameDelegate { get; }
    /// <summary>
    /// The delegate is invoked on every read, so the text comes from the resource lookup at that
    /// moment rather than at type initialization.
    /// </summary>
    public string DisplayName => this.DisplayNameDelegate.Invoke();
}
