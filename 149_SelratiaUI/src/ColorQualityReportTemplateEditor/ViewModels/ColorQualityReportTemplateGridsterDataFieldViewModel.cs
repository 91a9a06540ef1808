/*
 * Backs one grid cell that shows a report data field. It keeps the chosen field as integer text,
 * parses it back into the enum on demand, and derives the cell's border color from the template's
 * border settings.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Ui.ColorQualityReportTemplateEditor.ViewModels
{
    public class ColorQualityReportTemplateGridsterDataFieldViewModel : ColibriViewModel, IDisposable
    {
        private readonly IColibriLoggerSingleton log;
        private bool enableRemove;
        private string currentDataField;

        public ColorQualityReportTemplateGridsterDataFieldViewModel(IColibriLoggerSingleton log)
        {
            this.WatchPropertyChanges = true;
            this.log = log;
        }

        [DoNotSerializeToUi]
        public ColorQualityReportTemplate ColorQualityReportTemplate { get; set; }

        public bool EnableRemove
        {
            get => this.enableRemove;
            set => this.SetValue(ref this.enableRemove, value);
        }

        /// <summary>
        /// Defaults to the Spectrum field. The enum is stored as integer text so that it matches
        /// the int keys of AllDataFieldsForPageLayout.
        /// </summary>
        public void Initialize(ColorQualityReportTemplate colorQualityReportTemplate, ReportTemplateDataFieldEnumeration value = ReportTemplateDataFieldEnumeration.Spectrum)
        {
            this.log.Debug("Initialize ColorQualityReportTemplateGridsterDataFieldViewModel");
            this.ColorQualityReportTemplate = colorQualityReportTemplate;
            this.CurrentDataField = ((int)value).ToString();
        }

        public Dictionary<int, string> AllDataFieldsForPageLayout => ReportTemplateDataFieldType.AllContentCompatibleDataFields;

        public string CurrentDataField
        {
            get => this.currentDataField;
            set => this.SetValue(ref this.currentDataField, value);
        }

        /// <summary>
        /// Text that is null or not numeric gives Empty. For example, "5" gives the enum member
        /// with value 5, and "abc" gives Empty.
        /// </summary>
        public ReportTemplateDataFieldEnumeration CurrentDataFieldEnumeration
        {
            get
            {
                if (int.TryParse(this.currentDataField, out int enumValue))
                {
                    return (ReportTemplateDataFieldEnumeration)enumValue;
                }

                return ReportTemplateDataFieldEnumeration.Empty;
            }
        }

        /// <summary>
        /// Reads the template directly, so Initialize must run first. When widget borders are off,
        /// opaque white is returned in place of the template's BorderColor.
        /// </summary>
        public string BorderColor
        {
            get
            {
                if (this.ColorQualityReportTemplate.EnableWidgetBorders)
                {
                    return this.ColorQualityReportTemplate.BorderColor;
                }

                return "rgba(255, 255, 255, 1)";
            }
        }

        public void Dispose()
        {
        }
    }
}
