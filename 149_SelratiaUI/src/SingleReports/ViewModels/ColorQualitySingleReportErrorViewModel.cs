/*
 * Holds the error message for a single color-quality report's error view. Init copies the string
 * into ErrorMsg, whose setter goes through SetValue like the other properties here.
 */
namespace Selratia.Ui.SingleReports.ViewModels {
    public class ColorQualitySingleReportErrorViewModel : ColibriViewModel {
        public ColorQualitySingleReportErrorViewModel() {
            // Always want to rebuild the error view in Add/Edit mode
            WatchPropertyChanges = false;
        }

        public void Init(string error) {
            ErrorMsg = error;
        }

        public string ErrorMsg {
            get => errorMsg;
            set => SetValue(ref errorMsg, value, nameof(ErrorMsg));
        }
        private string errorMsg;
    }
}
