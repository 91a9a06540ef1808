/*
 * Declares one entry point that starts an external QC process from a main controller.
 */
namespace Selratia.ExternalQC;

public interface IExternalQCController
{
	void StartProcess(global::Selratia.Biz.Interfaces.IMainController mc);
}
