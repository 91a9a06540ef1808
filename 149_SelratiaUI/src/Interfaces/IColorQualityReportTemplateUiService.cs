/*
 * Saves a report template from a view model into a folder type, either through the checked save or
 * as a new item; both calls return Task<bool>.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;

namespace Selratia.Ui.Interfaces
{
    public interface IColorQualityReportTemplateUiService
    {
        /// <summary>
        /// Both methods take synchronous System.Action callbacks for before and after saving,
        /// unlike the Func&lt;Task&gt; callbacks of IColorQualityUiService; the default token, new
        /// CancellationToken(), is never cancelled.
        /// </summary>
        Task<bool> SaveColorQualityReportTemplateWithCheckAsync(ColibriViewModel thisViewModel,
                                                                ColorQualityReportTemplate colorQualityReportTemplate,
                                                                FolderType folderType,
                                                                System.Action actionBeforeSave,
                                                                System.Action actionAfterSave,
                                                                CancellationToken ct = new CancellationToken());

        /// <summary>
        /// Takes the same parameters as the checked save above.
        /// </summary>
        Task<bool> SaveAsNewColorQualityReportTemplateAsync(ColibriViewModel thisViewModel,
                                                            ColorQualityReportTemplate colorQualityReportTemplate,
                                                            FolderType folderType,
                                                            System.Action actionBeforeSave,
                                                            System.Action actionAfterSave,
                                                            CancellationToken ct = new CancellationToken());
    }
}
