/*
 * View model for a modal dialog showing a source file. Url appends the inline query, e.g.
 * 'docs/a.pdf' becomes 'docs/a.pdf?dispositionType=inline'; the constructor rejects a null source,
 * and a whitespace-only source means no embedded content.
 */
using Selratia.Ui.Modal;

namespace Selratia.Ui.Main.ViewModels
{
    public class InlineFrameViewModel : ColibriViewModel, IModalDialogViewModel
    {
        private const string queryString = "?dispositionType=inline";

        public InlineFrameViewModel(string src)
        {
            SourceFile = src ?? throw new System.ArgumentNullException(nameof(src));
        }
        #region Implementation of IModalDialogViewModel

        public bool ModalModeActive => true;
        public string Url => $"{SourceFile}{queryString}";
        public string SourceFile { get; }
        public string Title { get; set; }
        public bool HasEmbeddedContent => !string.IsNullOrWhiteSpace(SourceFile);

        #endregion
    }
}
