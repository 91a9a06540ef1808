/*
 * Builds the calc server node control window by wrapping a freshly created window model in a
 * browser-hosted form.
 */
using System.Windows.Forms;
using Selratia.Domain.WinForms.Interfaces.Ui;
using Selratia.Ui.CalcServerNodeControl;
using Selratia.Ui.Forms.FormConfig;

namespace Selratia.Ui.Forms.Factories
{
    public class CalcServerNodeControlFormFactory : ICalcServerNodeControlFormFactory
    {
        private readonly CalcServerNodeControlWindowModelFactory calcServerNodeControlWindowModelFactory;

        public CalcServerNodeControlFormFactory(
            CalcServerNodeControlWindowModelFactory calcServerNodeControlWindowModelFactory)
        {
            this.calcServerNodeControlWindowModelFactory = calcServerNodeControlWindowModelFactory;
        }

        public Form CreateCefGlueForm()
        {
            // No Init call follows here; the default doInitialize of true makes CreateForm run
            // DoInitialize on the new model before it builds the form.
            return CefGlueWinFormsFactory.CreateForm(calcServerNodeControlWindowModelFactory.CreateWindowModel());
        }
    }
}
