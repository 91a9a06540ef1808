/*
 * Shows the progress of one DispenseJob in a single shared window: its status text, any message
 * prompt with reply buttons, and the final result. Instance creates the form lazily under a lock
 * and builds a new one once the previous form is disposed. Assigning DispenseJob subscribes to the
 * job's events, and each changed property name is routed to the status label, ProcessMessage or
 * ProcessResult. Closing the form unsubscribes and calls job.Close so the job raises its outcome
 * event, and disposing the job closes the form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Controls.UI;
using Selratia.Images;
using DevExpress.XtraEditors;
using Selratia.Localization.Abstractions;

namespace Selratia.Dispenser.Driver
{
    /// <summary>
    ///		DispenserForm.
    /// </summary>
    public class DispenserForm : RootForm2
    {
        private static readonly Object InstanceLock=new object();
        /// <summary>
        /// Volatile so the unlocked first check in Instance sees a fully constructed form.
        /// </summary>
        private static volatile DispenserForm instance;

        private DispenseJob job;
        /// <summary>
        ///		Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private MarqueeProgressBarControl marqueeProgressBarControl1;
        private SimpleButton simpleButtonAbort;
        private LabelControl labelControlStatus;
        private PanelControl panelControlMessage;
        private LabelControl labelControlMessage;
        private PanelControl panelControlButtons;
        private SimpleButton simpleButtonOk;

        private DispenserForm()
        {
            InitializeComponent();

            Icon = ImageLoader.Instance.GetColibriMainWindowIcon();
            IconOptions.ShowIcon = false;
        }

        /// <summary>
        /// Leaves job set, so FormClosing still calls job.Close and the job reports its outcome
        /// after its own disposal.
        /// </summary>
        private void JobDisposed(object sender, EventArgs e)
        {
            job.PropertyChanged -= JobPropertyChanged;
            job.Disposed -= JobDisposed;
            Close();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DispenseJob DispenseJob
        {
            // The value must not be null. Detaching the previous job first stops a reused form
            // from reacting to an older job.
            set
            {
                if (job != null)
                {
                    job.PropertyChanged -= JobPropertyChanged;
                    job.Disposed -= JobDisposed;
                }
                job = value;
                job.PropertyChanged += JobPropertyChanged;
                job.Disposed += JobDisposed;
                Status = job.Status;
            }
        }

        public static DispenserForm Instance
        {
            get
            {
                // The lock is taken only when no usable form exists; the second check stops two
                // threads from each creating a form.
                if (instance==null || instance.IsDisposed)
                {
                    lock (InstanceLock)
                    {
                        if (instance==null || instance.IsDisposed)
                        {
                            instance = new DispenserForm();
                        }
                    }
                }
                return instance;
            }
        }

        private void JobPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // These names must match the strings DispenseJob raises; any other name is ignored.
            switch (e.PropertyName)
            {
                case "Status":
                    if (job != null)
                    {
                        Status = job.Status;
                        Activate();
                    }
                    break;

                case "MessageLines":
                    ProcessMessage();
                    break;

                case "ResultLines":
                    ProcessResult();
                    break;
            }
        }

        private string Status
        {
            set
            {
                // A new status hides any open prompt and is used as the key for the localized
                // text.
                panelControlMessage.Visible = false;
                labelControlStatus.Text = Literals.Instance.GetLiteral(value);
                Activate();
            }
        }

        /// <summary>
        ///		Die verwendeten Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Drops the job without calling job.Close, so disposal alone raises no outcome event.
            if (job != null)
            {
                // to be sure to remove event!
                job.PropertyChanged -= JobPropertyChanged;
                job.Disposed -= JobDisposed;
                job = null;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void simpleButtonAbort_Click(object sender, EventArgs e)
        {
            if (job != null)
            {
                // Set before Close so that job.Close in FormClosing raises Aborted, unless
                // IsFinished is already true, which yields Ok.
                job.IsAborted = true;
            }
            Close();
        }

        private void DispenserForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (job != null)
            {
                job.PropertyChanged -= JobPropertyChanged;
                job.Disposed -= JobDisposed;
                // Clearing job after Close means a second closing pass does nothing here.
                job.Close();
                job = null;
            }
        }

        public void ProcessMessage()
        {
            int dlgType;
            // A DlgType that fails to parse leaves 0, so only -1 hides the panel.
            int.TryParse(job.DlgType.Trim(), out dlgType);

            if (dlgType == -1)
            {
                //no message
                panelControlMessage.Visible = false;
                Activate();
                return;
            }

            panelControlMessage.Visible = true;
            panelControlMessage.BringToFront();
            labelControlMessage.Text = job.Msg;

            int buttonType;
            int.TryParse(job.Buttons, out buttonType);
            int x = 3;
            panelControlButtons.Controls.Clear();
            foreach (Buttons type in Enum.GetValues(typeof(Buttons)))
            {
                // Adds a button for each enum member whose bits are all in the mask. For example,
                // if the members were 1, 2 and 4, a mask of 5 gives buttons for 1 and 4 at x = 3
                // and x = 81, each 75 wide.
                if (((int)type & buttonType) == (int)type)
                {
                    SimpleButton simpleButton = new SimpleButton();
                    simpleButton.Location = new System.Drawing.Point(x, 0);
                    simpleButton.Width = 75;
                    simpleButton.Text = type.ToString();
                    simpleButton.Tag = type;
                    simpleButton.Click += MessageButtonClick;
                    panelControlButtons.Controls.Add(simpleButton);
                    x += 75 + 3;
                }
            }

            Activate();
        }
      
        public void ProcessResult()
        {
            // For example, a trimmed result of 0 shows DispenseFinished, while a result of 3 is
            // formatted into the DispenseFailed text.
            labelControlStatus.Text = job.Result.Trim() == "0" ? Literals.Instance.GetLiteral("DispenseFinished") : string.Format(Literals.Instance.GetLiteral("DispenseFailed"), job.Result);
            // Swaps Abort for Ok and stops the marquee, leaving only acknowledgement of the
            // result.
            simpleButtonAbort.Visible = false;
            simpleButtonOk.Visible = true;
            marqueeProgressBarControl1.Visible = false;
            Activate();
        }

        void MessageButtonClick(object sender, EventArgs e)
        {
            SimpleButton clickedButton = sender as SimpleButton;
            if (clickedButton != null)
            {
                // The Tag set in ProcessMessage carries the member back to the job as the reply.
                Buttons type = (Buttons)clickedButton.Tag;
                job.FireMessageReply(type);
            }
            panelControlMessage.Visible = false;
        }

        private void simpleButtonOk_Click(object sender, EventArgs e)
        {
            // FormClosing then calls job.Close, which raises Ok because ResultLines has set
            // IsFinished.
            Close();
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        ///		Erforderliche Methode für die Designerunterstützung.
        ///		Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DispenserForm));
            marqueeProgressBarControl1 = new MarqueeProgressBarControl();
            simpleButtonAbort = new SimpleButton();
            labelControlStatus = new LabelControl();
            panelControlMessage = new PanelControl();
            labelControlMessage = new LabelControl();
            panelControlButtons = new PanelControl();
            simpleButtonOk = new SimpleButton();
            ((System.ComponentModel.ISupportInitialize)marqueeProgressBarControl1.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)panelControlMessage).BeginInit();
            panelControlMessage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)panelControlButtons).BeginInit();
            SuspendLayout();
            // 
            // marqueeProgressBarControl1
            // 
            resources.ApplyResources(marqueeProgressBarControl1, "marqueeProgressBarControl1");
            marqueeProgressBarControl1.Name = "marqueeProgressBarControl1";
            // 
            // simpleButtonAbort
            // 
            resources.ApplyResources(simpleButtonAbort, "simpleButtonAbort");
            simpleButtonAbort.Name = "simpleButtonAbort";
            simpleButtonAbort.Click += simpleButtonAbort_Click;
            // 
            // labelControlStatus
            // 
            resources.ApplyResources(labelControlStatus, "labelControlStatus");
            labelControlStatus.Name = "labelControlStatus";
            // 
            // panelControlMessage
            // 
            resources.ApplyResources(panelControlMessage, "panelControlMessage");
            panelControlMessage.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControlMessage.Controls.Add(labelControlMessage);
            panelControlMessage.Controls.Add(panelControlButtons);
            panelControlMessage.Name = "panelControlMessage";
            // 
            // labelControlMessage
            // 
            resources.ApplyResources(labelControlMessage, "labelControlMessage");
            labelControlMessage.Name = "labelControlMessage";
            // 
            // panelControlButtons
            // 
            resources.ApplyResources(panelControlButtons, "panelControlButtons");
            panelControlButtons.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControlButtons.Name = "panelControlButtons";
            // 
            // simpleButtonOk
            // 
            resources.ApplyResources(simpleButtonOk, "simpleButtonOk");
            simpleButtonOk.Name = "simpleButtonOk";
            simpleButtonOk.Click += simpleButtonOk_Click;
            // 
            // DispenserForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(simpleButtonOk);
            Controls.Add(simpleButtonAbort);
            Controls.Add(labelControlStatus);
            Controls.Add(marqueeProgressBarControl1);
            Controls.Add(panelControlMessage);
            Name = "DispenserForm";
            FormClosing += DispenserForm_FormClosing;
            ((System.ComponentModel.ISupportInitialize)marqueeProgressBarControl1.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)panelControlMessage).EndInit();
            panelControlMessage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)panelControlButtons).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
