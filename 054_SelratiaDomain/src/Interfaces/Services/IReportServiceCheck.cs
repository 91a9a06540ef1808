/*
 * Declares a check of whether report creation is possible.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface IReportServiceCheck
{
    bool CanCreateReport();
}
