/*
 * Narrows the shared color-quality grid to tertiary measurements and supplies a localized title.
 * Construction, updating and the context menu come from
 * AbstractColorQualityFilteredBaseGridWidgetViewModel; this class only forwards its dependencies
 * and overrides the classification filter and the title.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Widgets.AttributeSelection.ViewModels;

namespace Selratia.Ui.Widgets.GridChart.ViewModels;

public class TertiariesGridWidgetViewModel 
    : AbstractColorQualityFilteredBaseGridWidgetViewModel,
        ITertiariesGridWidget
{
    #region fields

    /// <inheritdoc/>
    public TertiariesGridWidgetViewModel(IColibriLoggerSingleton log, AttributeSelectionViewModel attributeSelectionViewModel,
        IObjectFactory objectFactory, AllSamplesGridContextMenuUiService allSamplesGridContextMenuUiService,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider) 
        : base(log, attributeSelectionViewModel, objectFactory, allSamplesGridContextMenuUiService, colibriClaimsPrincipalProvider)
    {
    }

    /// <inheritdoc/>
    protected override PrintMeasurementClassification? PrintMeasurementClassificationFilter => PrintMeasurementClassification.Tertiary;

    #endregion

    #region override bassedonpropertsi

    /// <summary>
    /// Title
    /// </summary>
    public override string Title
    {
        // Computed again on each read, so the postfix matches the condition selected at that
        // moment.
        get
        {
            // default condition
            var result = LiteralsResx.Tertiaries;
            // With no condition selection view model only the tertiaries text is returned; a null
            // postfix also leaves the string unchanged.
            if (AttributeSelectionViewModel.ConditionSelectionViewModel != null)
            {
                // postfix (extended name)
                result += AttributeSelectionViewModel.ConditionSelectionViewModel?.GetConditionPostFix(DataSource.ConditionNameAndOidList, true, DataSource.DefaultConditionOid);
            }

            return result;
        }
    }

    #endregion
}
