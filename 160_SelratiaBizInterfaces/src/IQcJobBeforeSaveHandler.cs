namespace Selratia.Biz.Interfaces
{
    /// <summary>
    /// This interface defines the mthod used to perform actions before saving the job object.
    /// The aim of this is to enable commandline convert commands that extend easyQC core functionality by implementing additional externally
    /// executed actions before saving as answered in bug 11044.
    /// </summary>
    public interface IQcJobBeforeSaveHandler
    {
        /// <summary>
        /// This method performs actions on the job object before saving that alters the behaviour of the program.
        /// </summary>
        /// <param name="qcJob"></param>
        /// <returns> False if processing has to be stopped, true if further processing of before-save actions is allowed or desired.</returns>
        bool PerformBeforeSaveActions(IJob qcJob);
    }
}
