using Selratia.QC.Model;

namespace Selratia.QC.Interfaces
{
    /// <summary>
    /// A QC view that shows one <see cref="QcData"/>: it is handed the data and reloads itself from it.
    /// </summary>
    public interface IQCDataAccessor
    {
        /// <summary>The QC data the view shows; all functionality is routed through it.</summary>
        QcData QCData { get; set; }

        /// <summary>Reloads the view from <see cref="QCData"/>.</summary>
        void UpdateData();
    }
}
