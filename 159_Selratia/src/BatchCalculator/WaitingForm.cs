using System;


using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.Images;
namespace Selratia.BatchCalculator
{
    /// <summary>
    /// Třída podporující čekání na určité datum a čas
    /// </summary>
    public class WaitingForm : Selratia.Controls.UI.RootForm2
    {

        #region Common methods
        /// <summary>
        /// Konstuktor Okna
        /// </summary>
        public WaitingForm()
        {
            InitializeComponent();
            this.Icon = ImageLoader.Instance.GetColibriMainWindowIcon();
            this.IconOptions.ShowIcon = false;
        }

        /// <summary>
        /// Metoda, která v samostatném vlákně při neaktivním uživateli vypíše čas do zdlání do 
        /// numeric board.
        /// </summary>
        /// <param name="parentForm">Parent formulář ve kterém se metoda spouští a vypisuje čas</param>
        public void ShowForm(Form parentForm)
        {
            // Kontrola, jestli už shodou okolností nehodnu není po čekání 
            if (DateTime.Now.Ticks > this.waitUntil.Ticks)
            {
                // The wait is already over, so no worker starts. The form opens and closes at once
                // with OK.
                this.DialogResult = DialogResult.OK;
                this.Show();
                this.Close();
                return;
            }

            // Toto je potřeba pro stanovení velikosti progress baru
            this.totalWaitingTime = this.waitUntil.Ticks - DateTime.Now.Ticks;

            this.bgWorker = new BackgroundWorker();
            this.bgWorker.WorkerSupportsCancellation = true;
            this.bgWorker.DoWork += new DoWorkEventHandler(BgWorker_OnDoWork);
            this.bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BgWorker_OnRunWorkerCompleted);
            this.bgWorker.RunWorkerAsync();
            this.Show(parentForm);
        }

        /// <summary>
        /// Samotná metoda , která je spouštěna v eventu BackgroundWorkeru. 
        /// V ní se nastavuje priorita vlákna , volá se metoda , která provádí změny v oknu. 
        /// U této metody se kontroluje, jestli nebylo požadováno zrušení práce bgWorkeru,kvůli tomu , že bg worker se pak nezruší.
        /// </summary>
        /// <param name="sender">Árgument s hodnotou bgWorkeru</param>
        /// <param name="eventArgs">Parametry eventu</param>
        private void BgWorker_OnDoWork(object sender, DoWorkEventArgs eventArgs)
        {
            System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.BelowNormal;
            while (DateTime.Now.Ticks < this.waitUntil.Ticks && !this.bgWorker.CancellationPending)
            {
                try
                {
                    // The worker runs off the UI thread, so label updates must be marshalled.
                    // RunWorkerAsync starts before Show, so the window handle may not exist yet.
                    // In that case BeginInvoke throws InvalidOperationException and that tick is
                    // skipped.
                    this.BeginInvoke(new System.EventHandler(this.UpdateTimeValues));
                }
                catch (InvalidOperationException)
                {
                }

                // Ticks / 10 / 1000 gives milliseconds (10,000 ticks per ms). The cap keeps the
                // display refreshing about once a second, and near the end the thread sleeps only
                // for what is left. For example, 2.5 s left is 25,000,000 ticks, which is 2500 ms,
                // so it sleeps 985.
                System.Threading.Thread.Sleep(Math.Max(0, Math.Min(985, (int)((this.waitUntil.Ticks - DateTime.Now.Ticks) / 10 / 1000))));
            }

            if (this.bgWorker.CancellationPending)
            {
                // This makes e.Cancelled true, so the completed handler keeps the Cancel or OK set
                // by a button.
                eventArgs.Cancel = true;
            }
        }

        /// <summary>
        /// Metoda, která updatuje kdy se ukončí ve formuláři načítání.
        /// </summary>
        /// <param name="sender">Null</param>
        /// <param name="evt">Null</param>
        private void UpdateTimeValues(object sender, EventArgs evt)
        {
            long rest = (this.waitUntil.Ticks - DateTime.Now.Ticks);
            // There are 10,000,000 ticks per second. For example, 37,230 s shows as 10 : 20 : 30.
            // Hours do not wrap at 24.
            long val = rest / 1000 / 1000 / 10; // Value in seconds
            // The bar counts down from its Maximum of 1000 to 0. With 600 s in total and 150 s
            // left, this is 1000 - 1000*450/600 = 250.
            this.progressBarControl.Position = (int)(1000 - 1000 * (this.totalWaitingTime - rest) / this.totalWaitingTime);
            this.labelHours.Text = (val / 60 / 60).ToString();
            this.labelMinutes.Text = ((val / 60) % 60).ToString("00");
            this.labelSeonds.Text  = (val % 60).ToString("00");

            return;
        }

        /// <summary>
        /// Pokud bgWorker nebyl zrušen , nastaví se DialogResult a zavře se okno formuláře
        /// </summary>
        /// <param name="sender">Null</param>
        /// <param name="e">RunWorkerCompletedEventArgs</param>
        private void BgWorker_OnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!e.Cancelled)
            {
                this.DialogResult = DialogResult.OK;
            }
            // Clearing it means a later button click does not cancel a worker that has already
            // finished.
            this.bgWorker = null;
            this.Close();

            return;
        }

        /// <summary>
        /// Nastavována datum kdy se zavře WaitingForm a přejde se do normálního režimu.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime WaitUntil
        {
            get
            {
                return this.waitUntil;
            }
            set
            {
                this.waitUntil = value;
            }
        }

        /// <summary>
        /// Event pro zrušení čekání
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (this.bgWorker != null)
            {
                // The worker sees this only after its current sleep, so it can take up to 985 ms.
                this.bgWorker.CancelAsync();
            }
            this.DialogResult = DialogResult.Cancel;
            Close();
            return;
        }

        /// <summary>
        /// Event formuláře k jeho ukončení
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void simpleButtonStart_Click(object sender, EventArgs e)
        {
            if (this.bgWorker != null)
            {
                // This differs from Cancel only in the DialogResult it sets.
                this.bgWorker.CancelAsync();
            }
            this.DialogResult = DialogResult.OK;
            Close();
            return;
        }
        #endregion


        #region Properties of class

        /// <summary>
        /// Datum kdy se má skončit čekání.
        /// </summary>
        private DateTime waitUntil;

        /// <summary>
        /// Celkový počet tiků čekání.
        /// </summary>
        private long totalWaitingTime;

        /// <summary>
        /// BackgroundWorker, který po dlouhou dobu čeká, dokud se informace nevypíše do informace na formu.
        /// </summary>
        private BackgroundWorker bgWorker;

        /// <summary>
        /// Necháno z automaticky vygenerovaného kodu.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Tlačítko pro zrušení čekání.
        /// </summary>
        private SimpleButton buttonCancel;
        private SimpleButton simpleButtonStart;
        private ProgressBarControl progressBarControl;
        /// <summary>
        /// Kontrolky pro spočítání času do skončení načítání
        /// </summary>
        private LabelControl labelSeonds;
        /// <summary>
        /// Minuty.
        /// </summary>
        private LabelControl labelMinutes;
        /// <summary>
        /// Hodiny.
        /// </summary>
        private LabelControl labelHours;
        #endregion

        #region Generated Code
        /// <summary>
        /// Dispose() method
        /// </summary>
        /// <param name="disposing">True při uvolňování spravovaných prostředků</param>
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WaitingForm));
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonStart = new DevExpress.XtraEditors.SimpleButton();
            this.progressBarControl = new DevExpress.XtraEditors.ProgressBarControl();
            this.labelSeonds = new DevExpress.XtraEditors.LabelControl();
            this.labelMinutes = new DevExpress.XtraEditors.LabelControl();
            this.labelHours = new DevExpress.XtraEditors.LabelControl();
            var label1 = new DevExpress.XtraEditors.LabelControl();
            var label2 = new DevExpress.XtraEditors.LabelControl();
            var label3 = new DevExpress.XtraEditors.LabelControl();
            var label4 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Appearance.Font = new Font("Tahoma", 9F);
            this.buttonCancel.Appearance.Options.UseFont = true;
            this.buttonCancel.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // simpleButtonStart
            // 
            resources.ApplyResources(this.simpleButtonStart, "simpleButtonStart");
            this.simpleButtonStart.Appearance.Font = new Font("Tahoma", 9F);
            this.simpleButtonStart.Appearance.Options.UseFont = true;
            this.simpleButtonStart.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.simpleButtonStart.DialogResult = DialogResult.OK;
            this.simpleButtonStart.Name = "simpleButtonStart";
            this.simpleButtonStart.Click += new System.EventHandler(this.simpleButtonStart_Click);
            // 
            // progressBarControl
            // 
            resources.ApplyResources(this.progressBarControl, "progressBarControl");
            this.progressBarControl.Name = "progressBarControl";
            this.progressBarControl.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
            this.progressBarControl.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            this.progressBarControl.Properties.LookAndFeel.UseDefaultLookAndFeel = true;
            this.progressBarControl.Properties.Maximum = 1000;
            this.progressBarControl.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Broken;
            this.progressBarControl.Properties.Step = 1;
            // 
            // labelSeonds
            // 
            resources.ApplyResources(this.labelSeonds, "labelSeonds");
            this.labelSeonds.Name = "labelSeonds";
            // 
            // labelMinutes
            // 
            resources.ApplyResources(this.labelMinutes, "labelMinutes");
            this.labelMinutes.Name = "labelMinutes";
            // 
            // labelHours
            // 
            resources.ApplyResources(this.labelHours, "labelHours");
            this.labelHours.Name = "labelHours";
            // 
            // WaitingForm
            // 
            this.AcceptButton = this.simpleButtonStart;
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.labelSeonds);
            this.Controls.Add(this.labelMinutes);
            this.Controls.Add(this.labelHours);
            this.Controls.Add(label4);
            this.Controls.Add(label3);
            this.Controls.Add(label2);
            this.Controls.Add(label1);
            this.Controls.Add(this.progressBarControl);
            this.Controls.Add(this.simpleButtonStart);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "WaitingForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl.Properties)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
