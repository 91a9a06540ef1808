/*
 * Backs one grid cell that shows free label text. The label is kept in a SetValue-backed property,
 * and the border color comes from the template's border settings.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Ui.ColorQualityReportTemplateEditor.ViewModels
{
    public class ColorQualityReportTemplateGridsterLabelViewModel : ColibriViewModel, IDisposable
    {
        private readonly IColibriLoggerSingleton log;
        private string labelValue;
        public ColorQualityReportTemplateGridsterLabelViewModel(IColibriLoggerSingleton log)
        {
            this.WatchPropertyChanges = true;
            this.log = log;
        }

        [DoNotSerializeToUi]
        public ColorQualityReportTemplate ColorQualityReportTemplate { get; set; }

        public string LabelValue
        {
            get => this.labelValue;
            set => this.SetValue(ref this.labelValue, value);
        }

        /// <summary>
        /// The label defaults to an empty string when no value is passed.
        /// </summary>
        public void Initialize(ColorQualityReportTemplate colorQualityReportTemplate, string value = "")
        {
            this.log.Debug("Initialize ColorQualityReportTemplateGridsterLabelViewModel");
            this.ColorQualityReportTemplate = colorQualityReportTemplate;
            this.LabelValue = value;
        }

        /// <summary>
        /// Reads the template directly, so Initialize must run first. When widget borders are off,
        /// it returns "#ffffff" in hex, unlike the rgba fallback of the data field cell.
        /// </summary>
        public string BorderColor
        {
            get
            {
                if (this.ColorQualityReportTemplate.EnableWidgetBorders)
                {
                    return this.ColorQualityReportTemplate.BorderColor;
                }

                return "#ffffff";
            }
        }

        public void Dispose()
        {
        }
    }
}
