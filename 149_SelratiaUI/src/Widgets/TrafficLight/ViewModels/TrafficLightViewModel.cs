/*
 * Shows a pass or fail state as the name of a limit value template. Initialize loads the templates
 * from the data source and chooses the index source: the last sequence or the whole job, depending
 * on the settings. A sequence change, or closing the settings through the swap command, reloads
 * the index. Each time the templates or the index change, InformationText is recalculated from
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObriLin.Core.Commands;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DataContext.WidgetDataSource;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Widgets.Common.ViewModels;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Widgets.TrafficLight.ViewModels;

public class TrafficLightViewModel : DataContextWidgetViewModel<Guid, ITrafficLightDataContext>, ITrafficLightWidget
{
    private readonly IColibriLoggerSingleton logger;
    private IList<LimitValueTemplate> passingStates;
    private int selectedPassState;
    private string informationText;
    private TrafficLightSettingsModel trafficLightSettingsModel;

    public TrafficLightViewModel(IColibriLoggerSingleton logger)
    {
        this.logger = logger;
    }

    /// <summary>
    /// Setting the list recalculates InformationText, so the shown name stays matched to the
    /// current index.
    /// </summary>
    public IList<LimitValueTemplate> PassingStates
    {
        get => passingStates;
        set
        {
            SetValue(ref passingStates, value);
            UpdateInfoText();
        }
    }

    /// <summary>
    /// Every assignment recalculates InformationText from the current templates.
    /// </summary>
    public int SelectedPassState
    {
        get => selectedPassState;
        set
        {
            SetValue(ref selectedPassState, value);
            UpdateInfoText();
        }
    }

    public string InformationText
    {
        get => informationText;
        private set => SetValue(ref informationText, value);
    }

    public TrafficLightSettingsModel TrafficLightSettingsModel
    {
        get => trafficLightSettingsModel;
        private set => SetValue(ref trafficLightSettingsModel, value);
    }

    [RamphastosCommand]
    public void OnSwapCommand(bool settingsOpened)
    {
        Swap(settingsOpened);
    }

    /// <inheritdoc />
    public override void Dispose()
    {
        // Only detaches the sequence handler, and only when a data source is set.
        if (DataSource != null)
        {
            DataSource.SelectedSequenceChanged -= DataSourceOnSequenceChanged;
        }
    }
    
    public override void Initialize(IWidgetSettingsModel widgetSettings)
    {
        // The templates are assigned before any index, so the index setter's text lookup already
        // has a list. Settings of another type are replaced with new defaults.
        PassingStates = DataSource.LimitValueTemplates;
        if (widgetSettings is not TrafficLightSettingsModel newSettings)
        {
            logger.Debug("No settings found. Creating new settings.");
            newSettings = new TrafficLightSettingsModel();
        }
            
        TrafficLightSettingsModel = newSettings;
        
        DataSource.SelectedSequenceChanged += DataSourceOnSequenceChanged;
        
        UpdateFromDataSource();
    }

    private void DataSourceOnSequenceChanged(SelectedJobSequenceChangedEventArgs sequenceChangedEventArgs)
    {
        UpdateFromDataSource();
    }
    
    public override IWidgetSettingsModel GetSettings()
    {
        return TrafficLightSettingsModel;
    }

    /// <inheritdoc />
    public override string Title => LiteralsResx.TrafficLight;

    private void UpdateFromDataSource()
    {
        try
        {
            // This pattern matches only when settings exist and the flag is true. All other cases
            // read the whole-job index.
            if (TrafficLightSettingsModel is { ShowPassedIndexOfLastSequenceInsteadOfWholeJob: true })
            {
                SelectedPassState = GetIndexFromLastSequence();
                return;
            }
            
            if (TrafficLightSettingsModel == null)
            {
                logger.Info("No settings found. Will take passed/failed index from whole job.");
            }
            SelectedPassState = GetIndexOfWholeJob();
            
        }
        catch (Exception e)
        {
            logger.Error("Could not find passed index.", e);
        }    
    }

    private int GetIndexOfWholeJob()
    {
        // Returns -1 when DataSource is null or no index comes back.
        var passedIndex = DataSource?.IndexOfWholeJob();
        return passedIndex ?? -1;
    }

    private int GetIndexFromLastSequence()
    {
        var passedIndex = DataSource?.LastSequenceEvaluationIndex;
        return passedIndex ?? -1;
    }

    private void UpdateInfoText()
    {
        // An index with no matching template, such as -1, gives an empty string. Otherwise the
        // text is the name of the first template whose Index equals SelectedPassState.
        InformationText = passingStates.FirstOrDefault(i => i.Index == SelectedPassState)?.Name ?? "";
    }

    private void Swap(bool settingsOpened)
    {
        if (settingsOpened == false)
        {
            UpdateFromDataSource();
        }
    }
}
