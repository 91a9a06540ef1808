/*
 * Base form for the recipe calculation task, built on RootForm, that loads its layout from
 * resources, hides the minimize box and exposes the task controller as
 * RecipeCalculationController.
 */
using System.ComponentModel;
using System.Diagnostics;
using Selratia.Controls.UI;

namespace Selratia.RecipeCalculation
{
    public class BaseForm : RootForm
    {
        #region Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components = null;
        /// <summary>
        /// Casts the inherited Controller, so a controller of another type makes this getter throw
        /// InvalidCastException.
        /// </summary>
        internal new RecipeCalculationController TaskController
        {
            [DebuggerStepThrough]
            get { return (RecipeCalculationController)Controller; }
        }

        public BaseForm()
        {
            InitializeComponent();
        }

        #endregion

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseForm));
            this.SuspendLayout();
            // 
            // $this
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.MinimizeBox = false;
            this.Name = "BaseForm";
            this.ResumeLayout(false);
        }
    }
}
