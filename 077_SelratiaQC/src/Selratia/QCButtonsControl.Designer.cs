namespace Selratia {
    partial class QCButtonsControl {
        /// <summary> 
        /// Variável de designer necessária.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Limpar os recursos que estão sendo usados.
        /// </summary>
        /// <param name="disposing">true se for necessário descartar os recursos gerenciados; caso contrário, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Código gerado pelo Designer de Componentes

        /// <summary> 
        /// Método necessário para suporte ao Designer - não modifique 
        /// o conteúdo deste método com o editor de código.
        /// </summary>
        private void InitializeComponent() {
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QCButtonsControl));
			swapBackButton = new DevExpress.XtraEditors.SimpleButton();
			simpleDropDownButtonExport = new Selratia.Controls.UI.SimpleDropDownButton();
			qcWhitebaseControl1 = new QC.QCWhitebaseControl();
			groupControlStandard = new DevExpress.XtraEditors.GroupControl();
			simpleDropDownButtonStandard = new Selratia.Controls.UI.SimpleDropDownButton();
			qcSubstrateControl1 = new QC.QCSubstrateControl();
			groupControlSample = new DevExpress.XtraEditors.GroupControl();
			simpleDropDownButtonSample = new Selratia.Controls.UI.SimpleDropDownButton();
			((System.ComponentModel.ISupportInitialize)(groupControlStandard)).BeginInit();
			groupControlStandard.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(groupControlSample)).BeginInit();
			groupControlSample.SuspendLayout();
			SuspendLayout();
			// 
			// swapBackButton
			// 
			swapBackButton.Appearance.BorderColor = System.Drawing.Color.Red;
			swapBackButton.Appearance.ForeColor = System.Drawing.Color.Red;
			swapBackButton.Appearance.Options.UseBorderColor = true;
			swapBackButton.Appearance.Options.UseForeColor = true;
			resources.ApplyResources(swapBackButton, "swapBackButton");
			swapBackButton.Name = "swapBackButton";
			// 
			// simpleDropDownButtonExport
			// 
			simpleDropDownButtonExport.DefaultMenuItemId = new System.Guid("00000000-0000-0000-0000-000000000000");
			resources.ApplyResources(simpleDropDownButtonExport, "simpleDropDownButtonExport");
			simpleDropDownButtonExport.Name = "simpleDropDownButtonExport";
			// 
			// qcWhitebaseControl1
			// 
			resources.ApplyResources(qcWhitebaseControl1, "qcWhitebaseControl1");
			qcWhitebaseControl1.Name = "qcWhitebaseControl1";
			qcWhitebaseControl1.QCData = null;
			// 
			// groupControlStandard
			// 
			groupControlStandard.Controls.Add(simpleDropDownButtonStandard);
			resources.ApplyResources(groupControlStandard, "groupControlStandard");
			groupControlStandard.Name = "groupControlStandard";
			// 
			// simpleDropDownButtonStandard
			// 
			simpleDropDownButtonStandard.DefaultMenuItemId = new System.Guid("00000000-0000-0000-0000-000000000000");
			resources.ApplyResources(simpleDropDownButtonStandard, "simpleDropDownButtonStandard");
			simpleDropDownButtonStandard.Name = "simpleDropDownButtonStandard";
			// 
			// qcSubstrateControl1
			// 
			resources.ApplyResources(qcSubstrateControl1, "qcSubstrateControl1");
			qcSubstrateControl1.Name = "qcSubstrateControl1";
			qcSubstrateControl1.QCData = null;
			// 
			// groupControlSample
			// 
			groupControlSample.Controls.Add(simpleDropDownButtonSample);
			resources.ApplyResources(groupControlSample, "groupControlSample");
			groupControlSample.Name = "groupControlSample";
			// 
			// simpleDropDownButtonSample
			// 
			simpleDropDownButtonSample.DefaultMenuItemId = new System.Guid("00000000-0000-0000-0000-000000000000");
			resources.ApplyResources(simpleDropDownButtonSample, "simpleDropDownButtonSample");
			simpleDropDownButtonSample.Name = "simpleDropDownButtonSample";
			// 
			// QCButtonsControl
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(swapBackButton);
			Controls.Add(simpleDropDownButtonExport);
			Controls.Add(qcWhitebaseControl1);
			Controls.Add(groupControlStandard);
			Controls.Add(qcSubstrateControl1);
			Controls.Add(groupControlSample);
			MinimumSize = new System.Drawing.Size(163, 200);
			Name = "QCButtonsControl";
			((System.ComponentModel.ISupportInitialize)(groupControlStandard)).EndInit();
			groupControlStandard.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(groupControlSample)).EndInit();
			groupControlSample.ResumeLayout(false);
			ResumeLayout(false);

		}

        #endregion
        public DevExpress.XtraEditors.GroupControl groupControlSample;
        internal QC.QCWhitebaseControl qcWhitebaseControl1;
        internal QC.QCSubstrateControl qcSubstrateControl1;
        internal Controls.UI.SimpleDropDownButton simpleDropDownButtonSample;
        internal Controls.UI.SimpleDropDownButton simpleDropDownButtonStandard;
        public DevExpress.XtraEditors.GroupControl groupControlStandard;
        internal DevExpress.XtraEditors.SimpleButton swapBackButton;
        internal Selratia.Controls.UI.SimpleDropDownButton simpleDropDownButtonExport;
    }
}
