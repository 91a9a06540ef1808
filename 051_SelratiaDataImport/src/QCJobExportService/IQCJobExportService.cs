using System.ServiceModel;

namespace Selratia.DataImport.QCJobExportService
{
    /// <summary>
    /// Service contract of the QC job export service that QCJobExportServiceClient talks to.
    /// </summary>
    [ServiceContract]
    public interface IQCJobExportService
    {
        [OperationContract]
        Response ExportQCJob(string xml, string clientId);

        [OperationContract(Name = "ExportQCJob")]
        System.Threading.Tasks.Task<Response> ExportQCJobAsync(string xml, string clientId);
    }
}
