/*
 * Holds a report settings object for display in a preview, assigned through SetValue with the
 * property's name.
 */
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Localization.Abstractions;
using Selratia.Domain.Localization;
using ObriLin.Core;
using ObriLin.Core.MessageBox;
using ObriLin.Core.Notification;

namespace Selratia.Ui.Library.ViewModels.Previews
{
    public class ReportTemplatePreviewViewModel : RamphastosViewModel
    {
        private ReportSettings reportTemplateData;

        public ReportTemplatePreviewViewModel()
        {
        }

        /// <summary>
        /// Lists three member names of the settings for the SyncOnly attribute, passed as string
        /// literals rather than nameof.
        /// </summary>
        [SyncOnly("Name", "ReportType", "ReportTypeTypedOrDefault")]
        public ReportSettings ReportTemplateData 
        {
            get => reportTemplateData;
            set => SetValue(ref reportTemplateData, value, nameof(ReportTemplateData));
        }
    }
}
