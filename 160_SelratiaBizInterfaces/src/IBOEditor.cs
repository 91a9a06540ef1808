namespace Selratia.Biz.Interfaces
{
    /// <summary>
    /// A window that edits one business object (the QC editor, for one): the object is handed
    /// over before the window is shown.
    /// </summary>
    public interface IBOEditor
    {
        IBO BO { get; set; }

        /// <summary>Shows the editor as a window of its own (not modal).</summary>
        void MyShow();

        bool ShowInTaskbar { get; set; }
    }
}
