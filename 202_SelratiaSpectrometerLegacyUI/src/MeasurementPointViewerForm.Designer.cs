namespace Selratia.Spectrometer.Legacy.UI
{
    partial class MeasurementPointViewerForm
    {
        private System.ComponentModel.IContainer components = null;
        private Selratia.Controls.UI.MeasurementPointImageView measurementPointImageView;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeasurementPointViewerForm));
            this.measurementPointImageView = new Selratia.Controls.UI.MeasurementPointImageView();
            this.SuspendLayout();
            // 
            // measurementPointImageView
            // 
            resources.ApplyResources(this.measurementPointImageView, "measurementPointImageView");
            this.measurementPointImageView.Image = null;
            this.measurementPointImageView.Name = "measurementPointImageView";
            // 
            // MeasurementPointViewerForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.measurementPointImageView);
            this.Name = "MeasurementPointViewerForm";
            this.ResumeLayout(false);
        }
    }
}
