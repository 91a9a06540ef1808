// used by 159_Selratia (FolderExplorerForm validates its detail control) and 077_SelratiaQC (JobAttributesControl)
namespace Selratia.Controls.UI
{
    /// <summary>A control whose input can be checked before its dialog is confirmed.</summary>
    public interface IValidator
    {
        /// <summary>False keeps the dialog open.</summary>
        bool IsValid();
    }
}
