/*
 * Declares control of a calculation server and node: starting, stopping, a combined running check
 * and separate status texts.
 */
namespace Selratia.Domain.Interfaces.Biz;

public interface ICalculationServerNodeRunner
{
    bool AreServerAndNodeRunning();
    void StartRunner();
    string GetServerStatusString();
    string GetNodeStatusString();
    void Stop();
}
