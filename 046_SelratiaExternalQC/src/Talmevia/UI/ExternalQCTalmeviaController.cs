/*
 * Links the main application to the external QC model. StartProcess must run first: it creates the
 * model, keeps the main controller and shows the QC form wired to both. The other methods use
 * those fields and throw if called before it.
 */
using Selratia.Biz.Interfaces;
using Selratia.ExternalQC.Talmevia.Biz;

namespace Selratia.ExternalQC.Talmevia.UI
{
    public class ExternalQCTalmeviaController : IExternalQCController
    {
        private ExternalQCTalmeviaImpl _externalQcModel;
        private IMainController _mainController;

        public void StartProcess(IMainController mc)
        {
            _externalQcModel = new ExternalQCTalmeviaImpl();
            _mainController = mc;

            ExternalQCForm externalQcForm = new ExternalQCForm(this, _externalQcModel);
            externalQcForm.Show();
        }

        public void GetFp(string fpNummer)
        {
            // A null number throws here, because Trim is called before the lookup.
            _externalQcModel.GetFp(fpNummer.Trim());
        }

        public void MeasureJob(IJob job)
        {
            job.AddFolderAccessFromParentFolder();
            job.SaveJobToAutomaticDirectory();
            _mainController.ToEditQCJob(job);
        }

        public void SendJob(IJob job)
        {
            _externalQcModel.SendJob(job);
        }
    }
}
