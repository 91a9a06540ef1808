/*
 * Edits the parameters of one job attribute of a ColorQuality, chosen from a fixed list of
 * attribute types. Initialize stores the quality's attribute settings and visibility settings.
 * Choosing an attribute Oid then looks up that attribute's configuration, creating and storing a
 * default one if none exists, and asks the factory for a matching parameter editor view-model.
 * After each selection, UpdateVisibility pushes the visibility state and the template flag into
 * that editor. A failure while building the editor falls back to an empty view-model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Constants;
using Selratia.Ui.Modal;
using Selratia.Ui.Widgets.AttributeParametersEditor.App;
using Selratia.Ui.Widgets.AttributeParametersEditor.ViewModels;
using ObriLin.Core;
using ObriLin.Core.Commands;

namespace Selratia.Ui.ColorQualityEditor.ViewModels.Settings;

public class AttributeGeneralSettingsViewModel : ColibriViewModel, IModalSubmitDialogViewModel
{
    private readonly IColibriLoggerSingleton log;

    private JobVisibilitySettings jobVisibilitySettings;
    private JobAttributeSettings jobAttributeSettings;
    /// <summary>
    /// Copied from the ColorQuality in Initialize and forwarded to the parameter editor in
    /// UpdateVisibility.
    /// </summary>
    public bool IsTemplate;
    private readonly IJobAttributeConfigurationFactory jobAttributeConfigurationFactory;
    private readonly IColibriStatusPoco selratiaStatusPoco;
    private readonly AttributeParameterViewModelFactory attributeParameterViewModelFactory;
    private RamphastosViewModel parametersEditorViewModel;
    private ImprovedObservableCollection<AttributeType> parameterAttributeTypeOptions;
    private Guid? selectedParameterAttributeTypeOption;

    public AttributeGeneralSettingsViewModel(IColibriLoggerSingleton log, IJobAttributeConfigurationFactory jobAttributeConfigurationFactory, AttributeParameterViewModelFactory attributeParameterViewModelFactory, IColibriStatusPoco selratiaStatusPoco)
    {
        this.log = log;
        this.jobAttributeConfigurationFactory = jobAttributeConfigurationFactory;
        this.attributeParameterViewModelFactory = attributeParameterViewModelFactory;
        this.selratiaStatusPoco = selratiaStatusPoco;

        // Placeholder shown until an attribute is selected; the same empty view-model is restored
        // when building a real editor fails.
        ParametersEditorViewModel = new SelratiaEmptyViewModel();

        // Only these attribute types can be picked; a selection is matched against their
        // AttributeOid, so an Oid outside this list leaves the editor unchanged.
        ParameterAttributeTypeOptions = new ImprovedObservableCollection<AttributeType>
                                            {
                                                AttributeType.CmcResult,
                                                AttributeType.DeltaE94Result,
                                                AttributeType.DeltaE2000Result,
                                                AttributeType.LabCh99,
                                                AttributeType.StrengthLambdaUserWavelength,
                                                AttributeType.AdjustedSpectrumOverwhite,
                                                AttributeType.MetamerismIndexResult,
                                                AttributeType.ToneValueIncreaseResult,
                                                AttributeType.DeltaToneValueIncrease,
                                                AttributeType.ColorInconstancyResult,
                                                AttributeType.DeltaDensity,
                                                AttributeType.DeltaDensityLambdaMax,
                                                AttributeType.MiResult,
                                                AttributeType.SmartmatchResult,
                                                AttributeType.SmartmatchUndertoneResult
                                            };
    }

    /// <summary>
    /// Must run before SelectedParameterAttributeTypeOption is set: SetParameterEditorViewModel
    /// reads jobAttributeSettings, and UpdateVisibility, which runs outside its try block, reads
    /// jobVisibilitySettings.
    /// </summary>
    public void Initialize(ColorQuality colorQuality, bool modalModeActive)
    {
        Check.ArgumentNullCheck(colorQuality, nameof(colorQuality), nameof(Initialize));

        IsTemplate = colorQuality.IsTemplate;
        jobVisibilitySettings = colorQuality.Settings.TemplateData.JobVisibilitySettings;
        jobAttributeSettings = colorQuality.Settings.JobAttributeSettings;
        ModalModeActive = modalModeActive;
    }

    public bool ModalModeActive { get; private set; }
    public event SubmitEventHandler OnSubmit;

    public RamphastosViewModel ParametersEditorViewModel
    {
        get => parametersEditorViewModel;
        private set => SetValue(ref parametersEditorViewModel, value);
    }

    public ImprovedObservableCollection<AttributeType> ParameterAttributeTypeOptions
    {
        get => parameterAttributeTypeOptions;
        private set => SetValue(ref parameterAttributeTypeOptions, value);
    }

    public Guid? SelectedParameterAttributeTypeOption
    {
        get => selectedParameterAttributeTypeOption;
        set
        {
            // The editor is rebuilt on each assignment, even when the same Oid is set again.
            SetValue(ref selectedParameterAttributeTypeOption, value);
            SetParameterEditorViewModel();
        }
    }

    private void SetParameterEditorViewModel()
    {
        try
        {
            // A null selection matches nothing here, so only UpdateVisibility runs.
            var selectedAttribute = ParameterAttributeTypeOptions.FirstOrDefault(x => x.AttributeOid == SelectedParameterAttributeTypeOption);
            if (selectedAttribute != null)
            {
                var attributeConfiguration = jobAttributeSettings.GetConfiguration(selectedAttribute.AttributeOid);
                // A missing configuration is created from defaults and added to
                // jobAttributeSettings, so merely selecting an attribute can add an entry to the
                // settings being edited.
                if (attributeConfiguration == null)
                {
                    log.DebugFormat("Attempt to create default configuration on the fly for attribute with Oid='{0}'", selectedAttribute.AttributeOid);
                    attributeConfiguration = jobAttributeConfigurationFactory.CreateDefaultConfiguration(selectedAttribute.AttributeOid);
                    jobAttributeSettings.AddConfiguration(attributeConfiguration);
                }

                // Reached when neither a stored nor a default configuration was obtained; the
                // editor is cleared instead of being built without parameters.
                if (attributeConfiguration == null)
                {
                    log.ErrorFormat("Could not retrieve configuration for attribute type {0}. If this is a new attribute you might need to recreate ", selectedAttribute.GetType());
                    ParametersEditorViewModel = new SelratiaEmptyViewModel();
                    return;
                }

                var parameters = attributeConfiguration.Parameters;

                // Only the metamerism-index parameters get the list of illuminants offered to the
                // user.
                if (parameters is ParametersIndexOfMetamerism ioM)
                {
                    // prefill the value with the possible values
                    var favoured = selratiaStatusPoco.DbFavouredStdIllObs;
                    if (favoured != null && favoured.Length > 0)
                    {
                        IList<StdIlluminant> illuminants = new List<StdIlluminant>();

                        // Collects the distinct illuminants of the favoured illuminant/observer
                        // pairs in first-seen order: for pairs (X, observer 1), (X, observer 2),
                        // (Y, observer 2) the list becomes [X, Y]. With no favoured pairs,
                        // AllStdIlluminants is left as it was.
                        foreach (var favStdIllObs in favoured)
                        {
                            if (!illuminants.Contains(favStdIllObs.Illuminant))
                            {
                                illuminants.Add(favStdIllObs.Illuminant);
                            }
                        }

                        ioM.AllStdIlluminants = illuminants.ToList();
                    }
                }

                // The factory picks the editor from the attribute's ParameterType and binds it to
                // the configuration's parameter object.
                ParametersEditorViewModel = attributeParameterViewModelFactory.Create(selectedAttribute.ParameterType, parameters);
            }
        }
        catch (Exception exc)
        {
            // Any exception in the lookup, the default creation or the editor creation is logged
            // and shown to the user, and the editor falls back to the empty view-model.
            log.Error("Exception while trying to set parameter view-model", exc);
            ShowErrorAndLogDetails(log, exc, ColibriModule.ColibriModuleEnum.UiSelratia5, nameof(SetParameterEditorViewModel));
            ParametersEditorViewModel = new SelratiaEmptyViewModel();
        }
        // Runs on success, failure and no match alike, so the visibility state is refreshed for
        // whichever editor is now set.
        UpdateVisibility();
    }

    #region Visibility

    /// <summary>
    /// Without limit-strategy settings the parameters are ENABLED.
    /// </summary>
    public GuiElementStateEnum AttributeParametersVisibility => jobVisibilitySettings.JobVisibilityLimitStrategySettings?.AttributeParameters ?? GuiElementStateEnum.ENABLED;

    public void UpdateVisibility()
    {
        OnPropertyChanged(nameof(AttributeParametersVisibility));

        // Only a real parameter editor receives these values; the empty placeholder has none to
        // set.
        if (ParametersEditorViewModel is AttributeParametersEditorViewModel vm)
        {
            vm.AttributeParametersVisibility = AttributeParametersVisibility;
            vm.IsTemplate = IsTemplate;
        }
    }

    #endregion
}
