using Selratia.Biz.Interfaces;
using Selratia.Domain.Constants;

namespace Selratia.EditSample.Interfaces
{
    /// <summary>
    /// An editor that opens a sample for editing.
    /// </summary>
    public interface ISampleEditor
    {
        /// <summary>
        /// Edits the sample modally; true when the user accepted the changes.
        /// </summary>
        /// <param name="sample">The sample to edit.</param>
        /// <param name="forceSelectTargetFolder">Whether saving must ask for the target folder.</param>
        bool Edit(ISample sample, TRI_STATE_BOOL forceSelectTargetFolder);
    }
}
