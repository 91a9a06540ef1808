/*
 * Shows one job in a quality control preview; SetJob is the only way to replace it, since the
 * setter is private.
 */
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Tracking;
using ObriLin.Core;
using ObriLin.Core.Notification;

namespace Selratia.Ui.Library.ViewModels.Previews
{
    public class QualityControlPreviewViewModel : RamphastosViewModel
    {
        private JobBase selectedJobBase;
        public QualityControlPreviewViewModel()
        {
            WatchPropertyChanges = false;
        }

        public void SetJob(JobBase newJob)
        {
            SelectedJobBase = newJob;
            // The count is derived from the job and has no setter, so its change is raised
            // explicitly after the job is set.
            OnPropertyChanged(nameof(CustomPropertiesCount));
        }

        [SyncOnly("ColorPreview", "Passed", "Id", nameof(JobBase.Memo), nameof(JobBase.CreationDate),
            nameof(JobBase.ModificationDate), nameof(JobBase.CustomPropertiesAsReadOnly), nameof(JobBase.Name))]
        public JobBase SelectedJobBase
        {
            get => selectedJobBase;
            private set => SetValue(ref selectedJobBase, value, nameof(SelectedJobBase));
        }

        /// <summary>
        /// Gives 0 when no job is set or the job has no custom property collection.
        /// </summary>
        public int CustomPropertiesCount => SelectedJobBase?.CustomProperties?.Count ?? 0;
    }
}
