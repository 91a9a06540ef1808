/*
 * Lets the user edit and save the connection settings for the external QC service. The constructor
 * creates one configuration object and fills the six text boxes from it. Save copies every box
 * back onto that same object and closes the form only if its Save call succeeds. Cancel closes
 * without copying anything back.
 */
using System;
using Selratia.BusinessObject;
using Selratia.ExternalQC.Talmevia.Biz;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;

namespace Selratia.ExternalQC.Talmevia.UI
{
    public partial class ExternalQCTalmeviaConfigurationForm : Controls.UI.RootForm2
    {
        private readonly ExternalQcTalmeviaConfiguration externalQcTalmeviaConfiguration;
        private void simpleButtonSave_Click(object sender, EventArgs e)
        {
            externalQcTalmeviaConfiguration.QcWebServiceUrl = textEditWebserviceUrl.Text;
            externalQcTalmeviaConfiguration.Service = textEditService.Text;
            externalQcTalmeviaConfiguration.Schema = textEditSchema.Text;
            externalQcTalmeviaConfiguration.Account = textEditAccount.Text;
            externalQcTalmeviaConfiguration.Password = textEditPassword.Text;
            externalQcTalmeviaConfiguration.QcAttributes = textEditQcAttributes.Text;

            // On failure the form stays open with the user's edits still in the boxes, so they can
            // be corrected and saved again.
            if (externalQcTalmeviaConfiguration.Save())
            {
                MessageBoxHelper.Instance.Information(LiteralsResx.DATA_SAVED);
                Close();
            }
            else
                MessageBoxHelper.Instance.Error(LiteralsResx.ErrorDuringSaving);
        }

        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
