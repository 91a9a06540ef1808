/*
 * Window model for a color quality single report. Initialize sets the window title from the
 * white-label job name, falls back to a default report template when none has been assigned, and
 * then builds the report view model through the object factory. It blocks until that view model
 * has finished its async setup and only then installs it as the root view model. ColorQuality and
 * the template are expected to be set before Initialize runs.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.SingleReports.ViewModels;
using ObriLin.Core;
using ObriLin.Core.Serialization;
using System.Threading.Tasks;

namespace Selratia.Ui.SingleReports.App
{
    public class ColorQualitySingleReportWindowModel : RamphastosWindowModel
    {
        private readonly IWhiteLabelService whiteLabelService;
        private readonly IObjectFactory objectFactory;
        private readonly IColorQualityReportTemplateFactory colorQualityReportTemplateFactory;
        private ColorQuality colorQuality;
        private ColorQualityReportTemplate colorQualityReportTemplate;

        public ColorQualitySingleReportWindowModel(IObjectFactory objectFactory, 
                                            IWhiteLabelService whiteLabelService,
                                            IColorQualityReportTemplateFactory colorQualityReportTemplateFactory)
        {
            this.objectFactory = objectFactory;
            this.whiteLabelService = whiteLabelService;
            this.colorQualityReportTemplateFactory = colorQualityReportTemplateFactory;
        }

        [RamphastosSerializeSessionOnly]
        public ColorQuality ColorQuality
        {
            get { return colorQuality; }
            set { colorQuality = value; }
        }

        [RamphastosSerializeSessionOnly]
        public ColorQualityReportTemplate ColorQualityReportTemplate
        {
            get { return colorQualityReportTemplate; }
            set { colorQualityReportTemplate = value; }
        }

        protected override void Initialize()
        {
            WindowTitle = string.Format(LiteralsResx.ZReport, whiteLabelService.JobName());
            
            if (ColorQualityReportTemplate  == null)
            {
                // Only used when no template was supplied, so a caller-provided template is never
                // replaced.
                var colorQualityReportTemplate = colorQualityReportTemplateFactory.CreateWithDefaultValues();
                ColorQualityReportTemplate = colorQualityReportTemplate;
            }

            var colorQualitySingleReportViewModel = objectFactory.Create<ColorQualitySingleReportViewModel>();
            // InitAsync runs on the thread pool and Wait blocks Initialize until it finishes; any
            // failure surfaces as an AggregateException and RootViewModel stays unset.
            Task.Run(() => colorQualitySingleReportViewModel.InitAsync(ColorQuality, ColorQualityReportTemplate)).Wait();
            RootViewModel = colorQualitySingleReportViewModel;
        }
    }
}
