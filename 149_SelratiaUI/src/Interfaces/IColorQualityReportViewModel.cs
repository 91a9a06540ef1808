/*
 * Report view model contract with one parameterless validity check that returns bool.
 */
namespace Selratia.Ui.Interfaces
{
    public interface IColorQualityReportViewModel
    {
        bool IsValid();
    }
}
