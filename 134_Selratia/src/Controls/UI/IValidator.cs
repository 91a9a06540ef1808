// used by FolderExplorerForm (which validates its detail control) and JobAttributesControl
namespace Selratia.Controls.UI
{
    /// <summary>A control whose input can be checked before its dialog is confirmed.</summary>
    public interface IValidator
    {
        /// <summary>False keeps the dialog open.</summary>
        bool IsValid();
    }
}
