/*
 * Narrows the shared color-quality grid to substrate measurements and supplies a localized title.
 * Construction, updating and the context menu come from
 * AbstractColorQualityFilteredBaseGridWidgetViewModel; the constructor forwards every dependency
 * unchanged, and the class overrides only the classification filter and the title.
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
using ObriLin.Core.Commands;

namespace Selratia.Ui.Widgets.GridChart.ViewModels;

public class SubstratesGridWidgetViewModel 
    : AbstractColorQualityFilteredBaseGridWidgetViewModel, 
        ISubstratesGridWidget
{
    #region fields

    /// <summary>
    /// View model for substrates grid
    /// </summary>
    /// <param name="log"></param>
    /// <param name="attributeSelectionViewModel"></param>
    /// <param name="objectFactory"></param>
    /// <param name="colibriClaimsPrincipalProvider"></param>
    /// <param name="allSamplesGridContextMenuUiService"></param>
    public SubstratesGridWidgetViewModel(IColibriLoggerSingleton log, AttributeSelectionViewModel attributeSelectionViewModel,
        IObjectFactory objectFactory, AllSamplesGridContextMenuUiService allSamplesGridContextMenuUiService,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider) 
        : base(log, attributeSelectionViewModel, objectFactory, allSamplesGridContextMenuUiService, colibriClaimsPrincipalProvider)
    {
    }

    /// <inheritdoc/>
    protected override PrintMeasurementClassification? PrintMeasurementClassificationFilter => PrintMeasurementClassification.Substrate;

    #endregion

    #region override bassedonpropertsi

    /// <summary>
    /// Title
    /// </summary>
    public override string Title
    {
        // Evaluated on every read from the localized substrates text, so the title follows the
        // current condition selection rather than a cached value.
        get
        {
            // default condition
            var result = LiteralsResx.SUBSTRATES;
            // Without a condition selection view model the plain substrates text is returned; a
            // null postfix likewise leaves the text unchanged, since concatenating null adds
            // nothing.
            if (AttributeSelectionViewModel.ConditionSelectionViewModel != null)
            {
                // postfix (extended name)
                result += AttributeSelectionViewModel.ConditionSelectionViewModel?.GetConditionPostFix(DataSource.ConditionNameAndOidList, true, DataSource.DefaultConditionOid);
            }

            // The postfix is built from the data source's condition names and oids together with
            // the default condition oid.
            return result;
        }
    }

    #endregion
}
