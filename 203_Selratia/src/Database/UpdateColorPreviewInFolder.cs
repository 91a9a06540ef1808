// Database administration, light editor
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Utils;

namespace Selratia.Database
{
    /// <summary>
    /// Recalculates the colour preview of every result folder (the previews of the standards of its
    /// results) and saves each folder.
    /// </summary>
    public class UpdateColorPreviewInFolder : SimpleBackgroundWorker
    {
        public override void DoIt()
        {
            var folders = new FolderCollectionImpl(FolderType.Result).GetFolderEnum();
            while (folders.MoveNext())
            {
                folders.Current.CalculateColorPreview(true, true);
            }
        }
    }
}
