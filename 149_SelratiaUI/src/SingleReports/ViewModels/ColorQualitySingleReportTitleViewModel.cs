/*
 * Holds the heading text and a page-break flag for a single color-quality report title. Init sets
 * both through their SetValue-based setters.
 */
namespace Selratia.Ui.SingleReports.ViewModels {
    public class ColorQualitySingleReportTitleViewModel : ColibriViewModel {
        public ColorQualitySingleReportTitleViewModel() {
            // Change watching is switched off here, as in the error view model.
            WatchPropertyChanges = false;
        }

        public void Init(string mainTitle, bool pBreak) {
            Title = mainTitle;
            PageBreak = pBreak;
        }

        public string Title {
            get => title;
            set => SetValue(ref title, value, nameof(Title));
        }
        private string title;

        public bool PageBreak {
            get => pageBreak;
            set => SetValue(ref pageBreak, value, nameof(PageBreak));
        }
        private bool pageBreak;
    }
}
