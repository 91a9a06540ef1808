/*
 * Base view for the recipe calculation task: it fills its parent when initialized, shows or hides
 * itself along with being enabled, and exposes the task controller under its specific type.
 */
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms.Views;

namespace Selratia.RecipeCalculation
{
    public class BaseControl : WindowsFormControlView
    {
        #region Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public BaseControl()
        {
            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// Hides the inherited member and casts Controller, so a controller of any other type makes
        /// this getter throw InvalidCastException.
        /// </summary>
        internal new RecipeCalculationController TaskController
        {
            [DebuggerStepThrough]
            get { return (RecipeCalculationController) Controller; }
        }

        public override void Initialize(TaskArgumentsHolder args, ViewSettings settings)
        {
            // Filling the host keeps the view sized to its container, whatever arguments or
            // settings are passed.
            Dock = DockStyle.Fill;
        }

        public override void Enable(bool enabled)
        {
            base.Enable(enabled);
            // Visible is assigned only when it differs, so enabling also shows the control and
            // disabling hides it.
            if (Visible != enabled)
                Visible = enabled;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseControl));
            this.SuspendLayout();
            // 
            // BaseControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "BaseControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
    }
}
