using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace Selratia.Controls.UI
{
	/// <summary>
	/// Summary description for SplashScreen.
	/// </summary>
	public class SplashScreen : Form
	{
		//The maximum time to show the form and the time between the opacity change
		public static int TIMER_INTERVAL = 30;
		/// <summary>
		/// Times in milliseconds, compared with ticks multiplied by TIMER_INTERVAL.
		/// </summary>
		public static int MINIMUM_SHOWTIME = 3000;
		public static int MAXIMUM_SHOWTIME = 8000;

		//This data member holds a reference to the splash form
		private static SplashScreen frmSplash=null;
		//References to the parent form, the splash form which belongs to that parent
		private static Form parentForm=null;

		//The thread that runs the splash screen
		private static Thread myThread = null;
		//The delta by which the form's opacity is increased
		private double opacityIncrement=0.04;
		/// <summary>
		/// Fade-out step per tick; 0.07 every 30 ms takes about 15 ticks, roughly 450 ms.
		/// </summary>
		private double opacityDecrement=0.07;
		private int actualTicks = 0;

		private static Image splashImage;

		private System.Windows.Forms.Timer timer;
		private System.Windows.Forms.PictureBox pictureBox;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Default constructor
		/// </summary>
		public SplashScreen()
		{
			InitializeComponent();
			//The form is totally transparent before it starts
			base.Opacity=0.0;
            // splashImage must be set before the form is created, which ShowSplashScreen does
            // before starting the thread.
            pictureBox.Image = splashImage;
            if (pictureBox.Image != null)
            {
                this.ClientSize = pictureBox.Image.Size;
            }

			//Setup the timer
			timer.Interval=TIMER_INTERVAL;
			timer.Start();
		}

		public static void ShowSplashScreen(Image image)
		{
			// Make sure it's only launched once.
			if (frmSplash != null)
				return;

			splashImage = image;
            // The splash runs its own message loop on a separate STA thread so it keeps animating
            // while the main thread loads.
            myThread = new Thread(new ThreadStart(ShowForm));
			myThread.Name = "SplashScreen";
			// Background so a splash still open cannot keep the process alive.
			myThread.IsBackground = true;
			myThread.Priority = ThreadPriority.Highest;
			myThread.SetApartmentState(ApartmentState.STA);
			myThread.Start();
		}

		public static SplashScreen SplashForm
		{
			get
			{
				return frmSplash;
			}
		}

		public Image SplashImage
		{
			get
			{
				return splashImage;
			}
		}
		
		private static void ShowForm()
		{
			frmSplash = new SplashScreen();
			// Blocks this thread until the splash closes.
			System.Windows.Forms.Application.Run(frmSplash);
		}

		public static void CloseForm(Form parent)
		{
			if (frmSplash != null && !frmSplash.IsDisposed)
			{
				if (parentForm == null)
					parentForm = parent;
				
				//The form won't actually close now - fade out first
				frmSplash.opacityIncrement = -frmSplash.opacityDecrement;
			}
		}

		public static void CloseFormImmediately(Form parent)
		{
			if (frmSplash != null)
			{
				if (parentForm == null)
					parentForm = parent;
				
				// Opacity -1.0 takes opacity to zero in one step; the tick is then run on the splash
				// thread so the close starts at once.
				frmSplash.opacityIncrement = -1.0;
				if (frmSplash.InvokeRequired)
					frmSplash.BeginInvoke(new EventHandler(frmSplash.timer_Tick), null, EventArgs.Empty);
				else
					frmSplash.timer_Tick(null, null);
			}
		}
		

		private void timer_Tick(object sender, System.EventArgs e)
		{
			actualTicks++;
			//If the form is to be closed because the time is up, start decreasing opacity
			if (opacityIncrement > 0.0 && ((actualTicks * TIMER_INTERVAL) >= MAXIMUM_SHOWTIME))
			{
				SplashScreen.CloseForm(parentForm);
			}
			//Change the form's opacity unless it is fully opaque and is still supposed to be visible
			if (opacityIncrement > 0.0)
			{
				if (base.Opacity < 1.0)
					base.Opacity += opacityIncrement;
			}
			//This else clause relates to the last if in the method - if the form is fully transparent
			//already and it's time to close it, then stop the timer and close it (and release all contained
			//resources)
			else if ((actualTicks * TIMER_INTERVAL) >= MINIMUM_SHOWTIME)
			{
				if (base.Opacity > 0.0)
					base.Opacity += opacityIncrement;
				else
				{
					timer.Stop();

					this.TopMost = false;
					this.Close();
				}
			}
		}

		private void SplashScreen_DoubleClick(object sender, System.EventArgs e)
		{
			base.Opacity = 0.0;
			CloseForm(parentForm);
		}

		//Set the reference to the frmSplash variable when the form closes
		private void SplashScreen_Closed(object sender, System.EventArgs e)
		{
			// Clearing the statics lets ShowSplashScreen start a new splash later.
			myThread = null;
			frmSplash = null;
            splashImage = null;
            this.Dispose();
            BringParentToFront();
            parentForm = null;
		}

		private void BringParentToFront()
		{
			if (parentForm != null)
			{
				if (parentForm.InvokeRequired)
				{
					UsefulDelegates.VoidVoidCallback cb = new UsefulDelegates.VoidVoidCallback(parentForm.BringToFront);
					parentForm.BeginInvoke(cb);
					cb = new UsefulDelegates.VoidVoidCallback(parentForm.Activate);
					parentForm.BeginInvoke(cb);
					parentForm.BeginInvoke(new Action<Form>(ToggleTopMost), parentForm);
				}
				else
				{
					// Switching TopMost on and off pushes the parent in front of other windows without
					// leaving it topmost.
					parentForm.BringToFront();
					parentForm.Activate();
					ToggleTopMost(parentForm);
				}
				parentForm = null;
			}
		}

		private static void ToggleTopMost(Form form)
		{
			form.TopMost = true;
			form.TopMost = false;
		}

		//The following public property is used for assigning a parent - currently it has no way of getting
		//the parent, but it can easily be extended to a read/write property
		public static Form NextForm
		{
			set 
			{
				// Accepted only while a splash thread exists and no parent is set yet.
				if (parentForm == null && myThread != null)
					parentForm = value;
			}
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region The following code handles the initialization of the splash form and the ShowForm method
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashScreen));
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.pictureBox = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// timer
			// 
			this.timer.Enabled = true;
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// pictureBox
			// 
			this.pictureBox.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.pictureBox, "pictureBox");
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.TabStop = false;
			this.pictureBox.DoubleClick += new System.EventHandler(this.SplashScreen_DoubleClick);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.pictureBox);
			this.ForeColor = System.Drawing.Color.Transparent;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SplashScreen";
			this.Opacity = 0;
			this.ShowInTaskbar = false;
			this.TopMost = true;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SplashScreen_Closed);
			this.DoubleClick += new System.EventHandler(this.SplashScreen_DoubleClick);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
