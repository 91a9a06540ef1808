using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.Framework.Collections;
using Selratia.QC.Interfaces;

namespace Selratia.QC.Dialog
{
    /// <summary>
    /// Options of the external QC system: one text row per parameter the plugin keeps
    /// (<see cref="IExternalQCJob.GetParameters"/>), labelled with the parameter's label. Closing with
    /// OK stores the edited values through <see cref="IExternalQCJob.SetParameters"/>; Cancel stores
    /// nothing.
    /// </summary>
    public class ExternalQCJobOptionsForm : ParameterForm
    {
        private readonly Dictionary<string, TextEdit> editors = new Dictionary<string, TextEdit>();
        private IExternalQCJob externalQCJob;
        private KeyValuePairs parameters;

        /// <summary>Reads the plugin's parameters and adds a row for each.</summary>
        public void SetExternalQCJob(IExternalQCJob job)
        {
            externalQCJob = job;
            parameters = job?.GetParameters();
            if (parameters == null)
            {
                return;
            }
            foreach (string key in parameters.GetKeyList())
            {
                var edit = new TextEdit();
                edit.Text = parameters.Get(key)?.ToString() ?? string.Empty;
                AddControl(parameters.GetLabel(key) ?? key, edit);
                editors[key] = edit;
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (DialogResult == DialogResult.OK && externalQCJob != null && parameters != null)
            {
                foreach (var pair in editors)
                {
                    parameters.Set(pair.Key, pair.Value.Text);
                }
                externalQCJob.SetParameters(parameters);
            }
            base.OnFormClosed(e);
        }
    }
}
