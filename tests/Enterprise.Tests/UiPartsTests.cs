using Microsoft.Extensions.Logging.Abstractions;
using Selratia.Biz.Diagnostics.Windows;
using Selratia.Emeas.Ui.Forms;
using Selratia.Framework.Abstractions.Logging;
using Selratia.Licensing.Ui.MessageBox.MessageBoxEx;
using Xunit;
using LicensingMessageBoxHelper = Selratia.Licensing.Ui.MessageBox.MessageBoxHelper;

namespace Enterprise.Tests
{
    public class UiPartsTests
    {
        [Fact]
        public void LogLevelIsSetByLog4NetNameAndAnUnknownNameTurnsLoggingOff()
        {
            var loggerHelper = new LoggerHelper();
            loggerHelper.SetLogLevel("DEBUG");
            Assert.Equal(ColibriLogLevel.Debug, loggerHelper.GetLogLevel());
            loggerHelper.SetLogLevel("Verbose please");
            Assert.Equal(ColibriLogLevel.Off, loggerHelper.GetLogLevel());
            loggerHelper.SetLogLevel("ALL");
        }

        [Fact]
        public void DisclaimerFormLaysOutFromItsResourcesAndIsNotAcceptedUntilAccepted()
        {
            using var form = new DisclaimerForm(NullLogger<DisclaimerForm>.Instance);
            Assert.Equal(new System.Drawing.Size(584, 464), form.ClientSize);
            Assert.False(form.IsAccepted());
        }

        [Fact]
        public void LicensingQuestionsAnswerWithoutADialogWhenDialogsAreOmitted()
        {
            LicensingMessageBoxHelper.OmitDialog = true;
            try
            {
                Assert.Equal(MessageBoxExResult.ButtonEnum.Ok, LicensingMessageBoxHelper.Instance.YesAllYesNoQuestion("Q").Button);
                Assert.Equal(MessageBoxExResult.ButtonEnum.Cancel, LicensingMessageBoxHelper.Instance.CancelAllCancelRenameQuestion("Q", "name").Button);
            }
            finally
            {
                LicensingMessageBoxHelper.OmitDialog = false;
            }
        }
    }
}
