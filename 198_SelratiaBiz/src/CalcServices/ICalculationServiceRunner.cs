/*
 * Contract for checking, starting, stopping and reporting the status of a server and node.
 */
namespace Selratia.Biz.CalcServices
{
    public interface ICalculationServiceRunner
    {
        bool AreServerAndNodeRunning();
        void TryStartServerAndNode();
        void TryStopServerAndNode();
        string GetServerStatusString();
        string GetNodeStatusString();
    }

}
