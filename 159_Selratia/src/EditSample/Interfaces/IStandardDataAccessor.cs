using Selratia.Biz.Interfaces;

namespace Selratia.EditSample.Interfaces
{
    /// <summary>
    /// A standard editor page or form that gives access to the standard it edits.
    /// </summary>
    public interface IStandardDataAccessor
    {
        /// <summary>
        /// The standard being edited.
        /// </summary>
        IStandard Standard { get; }
    }
}
