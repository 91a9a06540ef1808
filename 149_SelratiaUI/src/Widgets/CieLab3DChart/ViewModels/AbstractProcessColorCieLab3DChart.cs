/*
 * Holds the concrete 3D CIE Lab chart view models. CieLab3DChartViewModel queries its data source
 * per condition only. The Cyan, Magenta, Yellow and Black view models share
 * AbstractProcessColorCieLab3DChartViewModel, which passes a process color index into every
 * data-source query. Both paths refresh in the same order. First they restrict the offered delta
 * types and correct the stored one. Then they load standard coordinates, the illuminant, limit
 * templates and samples, and last the limit hulls. The process-color base also re-renders whenever
 * the data source's selected sequence changes, subscribing in Initialize and unsubscribing in
 * Dispose.
 */
using System;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DataContext.WidgetDataSource;
using Selratia.Domain.Events;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Constants;

namespace Selratia.Ui.Widgets.CieLab3DChart.ViewModels
{
    /// <summary>
    /// Fixes the process color to Black and supplies the matching localized title.
    /// </summary>
    public class CieLab3DBlackChartViewModel : AbstractProcessColorCieLab3DChartViewModel, ICieLab3DBlackChartWidget
    {
        public CieLab3DBlackChartViewModel(IColibriLoggerSingleton colibriLogger, IObjectFactory objectFactory) :
            base(colibriLogger, objectFactory)
        {
        }

        protected override string TitleBase()
        {
            return LiteralsResx.CieLab3dBlack;
        }

        protected override ProcessColorIndex GetProcessColorIndex()
        {
            return ProcessColorIndex.Black;
        }
    }

    /// <summary>
    /// The chart that is not tied to a process color; its data source is queried by delta type and
    /// condition only.
    /// </summary>
    public class CieLab3DChartViewModel : AbstractCieLab3DChartBaseViewModel<IHasColorCoordinateData3DLimitTemplateConditionNameAndOidListAndDefaultConditionOid>, ICieLab3DChartWidget
    {
        public CieLab3DChartViewModel(IColibriLoggerSingleton colibriLogger, IObjectFactory objectFactory) : base(colibriLogger, objectFactory)
        {
        }

        protected override string TitleBase()
        {
            return LiteralsResx.CieLab3d;
        }

        /// <summary>
        /// The delta type is corrected before the queries that read
        /// CieLab3DSettings.ChartDeltaType, so they run with an allowed type.
        /// </summary>
        protected override void UpdateChartFromDataSource(Guid conditionOid)
        {
            AllCieLabChartDeltaTypes = new ImprovedObservableCollection<CieLabChartDeltaType>(DataSource.RestrictCieLabChartDeltaTypes(CieLabChartDeltaType.AllCieLabChartDeltaTypesFor3D(), conditionOid));

            // If the stored type is not offered, the first offered type is used, or DeltaE2000
            // when the list is empty. For example, with offered types [A, B] and stored C, the
            // type becomes A. The value is written to the settings directly rather than through
            // DeltaTypeEnum, so this does not re-enter UpdateChartFromDataSource.
            if (!AllCieLabChartDeltaTypes.Contains(CieLabChartDeltaType.FromEnumOrDefault(CieLab3DSettings.DeltaType)))
            {
                CieLab3DSettings.DeltaType = AllCieLabChartDeltaTypes.FirstOrDefault()?.TypeEnum ?? CieLabChartDeltaTypeEnum.DeltaE2000;
            }

            StandardCoordinates = DataSource.StandardCoordinates(CieLab3DSettings.ChartDeltaType, conditionOid);
            Illuminant = DataSource.FirstIlluminant(CieLab3DSettings.ChartDeltaType, conditionOid);
            // Limit templates are taken from the data source without a condition or delta type.
            TemplateValues = new ImprovedObservableCollection<LimitValueTemplate>(DataSource.LimitValueTemplates);
            Samples = DataSource.ColorCoordinates(CieLab3DSettings.ChartDeltaType, conditionOid);
            UpdateHull(conditionOid);
            
        }
        
        /// <summary>
        /// On failure, LimitHulls keeps its previous value. MissingFileException supplies
        /// ErrorMessage from its Reason, and DllNotFoundException yields the localized error
        /// prefix, ":" and the exception message. Any other exception is only logged and leaves
        /// ErrorMessage unchanged.
        /// </summary>
        private void UpdateHull(Guid conditionOid)
        {
            try
            {
                LimitHulls = DataSource.LimitHulls(CieLab3DSettings.ChartDeltaType, conditionOid);
            }
            catch (MissingFileException e)
            {
                Logger.Error("Missing dll while trying to retrieve limit hulls", e);
                ErrorMessage = e.Reason;
            }
            catch (DllNotFoundException e)
            {
                Logger.Error("Missing dll while trying to retrieve limit hulls", e);
                ErrorMessage = LiteralsResx.ERROR + ":" + e.Message;
            }
            catch (Exception e)
            {
                Logger.Error("Exception while trying to retrieve limit hulls", e);
            }
        }
    }

    /// <summary>
    /// Fixes the process color to Cyan and supplies the matching localized title.
    /// </summary>
    public class CieLab3DCyanChartViewModel : AbstractProcessColorCieLab3DChartViewModel, ICieLab3DCyanChartWidget
    {
        public CieLab3DCyanChartViewModel(IColibriLoggerSingleton colibriLogger, IObjectFactory objectFactory) : base(colibriLogger, objectFactory)
        {
        }

        protected override string TitleBase()
        {
            return LiteralsResx.CieLab3dCyan;
        }

        protected override ProcessColorIndex GetProcessColorIndex()
        {
            return ProcessColorIndex.Cyan;
        }
    }

    /// <summary>
    /// Fixes the process color to Magenta and supplies the matching localized title.
    /// </summary>
    public class CieLab3DMagentaChartViewModel : AbstractProcessColorCieLab3DChartViewModel, ICieLab3DMagentaChartWidget
    {
        public CieLab3DMagentaChartViewModel(IColibriLoggerSingleton colibriLogger, IObjectFactory objectFactory) : base(colibriLogger, objectFactory) 
        {
        }

        protected override string TitleBase()
        {
            return LiteralsResx.CieLab3dMagenta;
        }

        protected override ProcessColorIndex GetProcessColorIndex()
        {
            return ProcessColorIndex.Magenta;
        }
    }

    /// <summary>
    /// Fixes the process color to Yellow and supplies the matching localized title.
    /// </summary>
    public class CieLab3DYellowChartViewModel : AbstractProcessColorCieLab3DChartViewModel, ICieLab3DYellowChartWidget
    {
        public CieLab3DYellowChartViewModel(IColibriLoggerSingleton colibriLogger, IObjectFactory objectFactory) : base(colibriLogger, objectFactory)
        {
        }

        protected override string TitleBase()
        {
            return LiteralsResx.CieLab3dYellow;
        }

        protected override ProcessColorIndex GetProcessColorIndex()
        {
            return ProcessColorIndex.Yellow;
        }
    }

    /// <summary>
    /// Each subclass chooses its color through GetProcessColorIndex, which is passed to every
    /// data-source call below.
    /// </summary>
    public abstract class AbstractProcessColorCieLab3DChartViewModel : AbstractCieLab3DChartBaseViewModel<IHasColorCoordinateData3DLimitTemplateConditionNameAndOidListAndDefaultConditionOidForAProcessColorIndex>
    {
        protected abstract ProcessColorIndex GetProcessColorIndex();

        protected AbstractProcessColorCieLab3DChartViewModel(IColibriLoggerSingleton colibriLogger, IObjectFactory objectFactory) : base(colibriLogger, objectFactory)
        {
        }

        public override void Initialize(IWidgetSettingsModel widgetSettings)
        {
            base.Initialize(widgetSettings);
            // Dispose removes this same handler, so the pair must stay in step.
            DataSource.SelectedSequenceChanged += DataSourceOnSelectedSequenceChange;
        }

        /// <summary>
        /// Follows the same order as CieLab3DChartViewModel.UpdateChartFromDataSource, with the
        /// process color index added to each query.
        /// </summary>
        protected override void UpdateChartFromDataSource(Guid conditionOid)
        {
            var processColorIndex = GetProcessColorIndex();
            AllCieLabChartDeltaTypes = new ImprovedObservableCollection<CieLabChartDeltaType>(DataSource.RestrictCieLabChartDeltaTypes(processColorIndex, CieLabChartDeltaType.AllCieLabChartDeltaTypesFor3D(), conditionOid));

            if (!AllCieLabChartDeltaTypes.Contains(CieLabChartDeltaType.FromEnumOrDefault(CieLab3DSettings.DeltaType)))
            {
                CieLab3DSettings.DeltaType = AllCieLabChartDeltaTypes.FirstOrDefault()?.TypeEnum ?? CieLabChartDeltaTypeEnum.DeltaE2000;
            }
            
            StandardCoordinates = DataSource.StandardCoordinates(processColorIndex, CieLab3DSettings.ChartDeltaType, conditionOid);
            Illuminant = DataSource.FirstIlluminant(processColorIndex, CieLab3DSettings.ChartDeltaType, conditionOid);
            TemplateValues = new ImprovedObservableCollection<LimitValueTemplate>(DataSource.LimitValueTemplates);
            Samples = DataSource.ColorCoordinates(processColorIndex, CieLab3DSettings.ChartDeltaType, conditionOid);
            UpdateHull(conditionOid);
        }

        private void UpdateHull(Guid conditionOid)
        {
            try
            {
                // The index is read inside the try block, so an exception from
                // GetProcessColorIndex is caught and logged like a query failure.
                var processColorIndex = GetProcessColorIndex();
                LimitHulls = DataSource.LimitHulls(processColorIndex, CieLab3DSettings.ChartDeltaType, conditionOid);
            }
            catch (MissingFileException e)
            {
                Logger.Error("Missing dll while trying to retrieve limit hulls", e);
                ErrorMessage = e.Reason;
            }
            catch (DllNotFoundException e)
            {
                Logger.Error("Missing dll while trying to retrieve limit hulls", e);
                ErrorMessage = LiteralsResx.ERROR + ":" + e.Message;
            }
            catch (Exception e)
            {
                Logger.Error("Exception while trying to retrieve limit hulls", e);
            }
        }

        public override void Dispose()
        {
           // The check lets Dispose run when DataSource was never assigned. The handler is removed
           // before base.Dispose runs.
           if(DataSource != null)
               DataSource.SelectedSequenceChanged -= DataSourceOnSelectedSequenceChange;

           base.Dispose();
        }

        /// <summary>
        /// The event arguments are ignored; the chart is rebuilt for the condition currently
        /// selected in the condition selector.
        /// </summary>
        void DataSourceOnSelectedSequenceChange(SelectedJobSequenceChangedEventArgs a)
        {
            UpdateChartFromDataSource(ConditionSelectionViewModelSelectedItemOid);
        }
    }
}
