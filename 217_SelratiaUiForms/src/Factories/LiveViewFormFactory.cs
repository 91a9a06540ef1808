/*
 * Creates, configures and tracks the single live view window. GetLiveViewFormInstance keeps one
 * static LiveViewForm under a lock. It rebuilds the form when it is missing or disposed, or when
 * the current driver cannot supply live view. It wires the form's events: showing starts
 * acquisition, hiding stops it, and closing saves the window's position and size. All instances
 * share the static form and lock.
 */
using System;
using System.Drawing;
using System.Runtime.Versioning;
using System.Windows.Forms;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Emeas.Ui.Forms;
using Selratia.Framework.DependencyInjection;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Interfaces;
using Selratia.Spectrometer.Legacy.Biz;
using Selratia.Ui.Forms.Services;

namespace Selratia.Ui.Forms.Factories
{
    [SupportedOSPlatform("Windows")]
    public class LiveViewFormFactory : ILiveViewFormFactory
    {
        private static readonly object LiveViewFormInstanceLock = new object();
        private readonly IObjectFactory objectFactory;
        /// <summary>
        /// The form is static, so every factory instance hands out the same window.
        /// </summary>
        private static LiveViewForm liveViewForm;

        public LiveViewFormFactory(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        public IColibriForm GetLiveViewFormInstance()
        {
            lock (LiveViewFormInstanceLock)
            {
                // A disposed form, for example one that was closed, is replaced by a new one on
                // the next call.
                if (liveViewForm == null || liveViewForm.IsDisposed)
                {
                    liveViewForm = objectFactory.Create<LiveViewForm>();

                    ILiveViewCapableDriver drv = CurrentSpectroDriverHelperClass.GetCurrentDriver() as ILiveViewCapableDriver;
                    if (drv == null)
                    {
                        Console.WriteLine(@"Show LiveView-Form called for not live view capable driver");
                        LiveViewForm unconfiguredForm = liveViewForm;
                        // The field is cleared so a later call tries again. The caller gets a form
                        // that has no driver and no event handlers.
                        liveViewForm = null;
                        return new ColibriForm(unconfiguredForm);
                    }

                    // The minimum size is the live view image plus a border. For example, a 640 by
                    // 480 image gives a 680 by 550 form.
                    int width = drv.LiveViewImageWidth + 40;
                    int height = drv.LiveViewImageHeight + 70;
                    string formText = LiteralsResx.LiveView;

                    liveViewForm.SetDriver(drv);

                    ImageLoader imageLoader = ImageLoader.Instance;
                    SetFormSettings(liveViewForm, width, height, imageLoader.GetEMeasConnectedIcon(), formText);

                    LiveViewPositionPersistence liveViewPositionPersistence = objectFactory.Create<LiveViewPositionPersistence>();

                    ( int? x, int? y ) = liveViewPositionPersistence.GetLiveViewPosition();

                    // A saved position is used only when both coordinates are present. Otherwise
                    // the form keeps the bottom-right position from SetFormSettings.
                    if(x.HasValue && y.HasValue)
                    {
                        liveViewForm.StartPosition = FormStartPosition.Manual;
                        liveViewForm.Location = new Point(x.Value, y.Value);
                    }

                    // The handlers are attached after Show, so this first showing does not raise
                    // OnFormVisibleChanged.
                    liveViewForm.Show();
                    liveViewForm.TopMost = true;
                    liveViewForm.VisibleChanged += OnFormVisibleChanged;
                    liveViewForm.FormClosing += OnFormClosing;

                    // This is added after OnFormClosing, so the form has already been hidden when
                    // its location and size are saved.
                    liveViewForm.FormClosing += LiveViewFormInstance_FormClosing;
                }

                // This runs on every call, including for an existing form. It pulls back a form
                // whose saved position is off all screens.
                MakeLiveViewFormVisibleIfNot(liveViewForm);

                return new ColibriForm(liveViewForm);
            }
        }

        /// <summary>
        /// The form counts as visible when its centre lies strictly inside the bounds of some
        /// screen. For example, a 680-wide form at X 3000 has its centre at 3340. On a single
        /// 1920-wide screen that is outside, so the form is moved to the bottom-right corner of the
        /// screen it is nearest to.
        /// </summary>
        private static void MakeLiveViewFormVisibleIfNot(LiveViewForm form)
        {
            var x = form.Location.X + (form.Width / 2);
            var y = form.Location.Y + (form.Height / 2);

            foreach(var screen in Screen.AllScreens)
            {
                var bounds = screen.Bounds;
                if(x > bounds.Left && x < bounds.Right && y > bounds.Top && y < bounds.Bottom)
                {
                    return;
                }
            }

            var newLocation = ComputeLocationToDisplayFormInBottomRightCorner(Screen.FromControl(form), form.Width, form.Height);
            form.Location = newLocation;
        }

        /// <summary>
        /// Acquisition follows visibility: showing the form starts it and hiding it stops it.
        /// Nothing happens if the tracked form is gone or disposed.
        /// </summary>
        private static void OnFormVisibleChanged(object? sender, EventArgs e)
        {
            lock (LiveViewFormInstanceLock)
            {
                if (liveViewForm == null || liveViewForm.IsDisposed)
                {
                    return;
                }

                if (liveViewForm.Visible)
                {
                    liveViewForm.StartAcquisition();
                }
                else
                {
                    liveViewForm.StopAcquisition();
                }
            }
        }

        private static void OnFormClosing(object? sender, FormClosingEventArgs e)
        {
            if (sender is not Form form)
            {
                return;
            }

            // Hiding raises VisibleChanged, so acquisition is stopped while the form closes.
            form.Visible = false;
        }

        private static void SetFormSettings(Form form, int width, int height, Icon formIcon, string formText)
        {
            // The position is computed for the primary screen, using the minimum width and height.
            Point displayPosition = ComputeLocationToDisplayFormInBottomRightCorner(Screen.PrimaryScreen, width, height);

            form.TopMost = true;
            form.StartPosition = FormStartPosition.Manual;
            form.MinimumSize = new Size(width, height);
            form.Location = displayPosition;
            form.MinimizeBox = false;
            form.Icon = formIcon;
            form.Text = formText;
        }

        /// <summary>
        /// The X and Y come from the screen bounds, while width and height come from the working
        /// area. For example, bounds at 0,0 with a 1920 by 1040 working area and a 680 by 550 form
        /// give 1240,490.
        /// </summary>
        private static Point ComputeLocationToDisplayFormInBottomRightCorner(Screen screen, int width, int height)
        {
            int workingWidth = screen.WorkingArea.Width;
            int displayPositionLeft = (screen.Bounds.X) + workingWidth - width;
            int workingHeight = screen.WorkingArea.Height;
            int displayPositionTop = (screen.Bounds.Y) + (workingHeight) - height;
            return new Point(displayPositionLeft, displayPositionTop);
        }

        /// <summary>
        /// This is an instance handler, so it uses the object factory of the factory that built the
        /// form to save its position.
        /// </summary>
        private void LiveViewFormInstance_FormClosing(object sender, FormClosingEventArgs e)
        {
            lock (LiveViewFormInstanceLock)
            {
                if (liveViewForm != null && !liveViewForm.IsDisposed)
                {
                    LiveViewPositionPersistence liveViewPositionPersistence = objectFactory.Create<LiveViewPositionPersistence>();

                    var x = liveViewForm.Location.X;
                    var y = liveViewForm.Location.Y;
                    var width = liveViewForm.Width;
                    var height = liveViewForm.Height;

                    liveViewPositionPersistence.SetLiveViewPosition(x, y, width, height);
                }
            }
        }

        /// <summary>
        /// Closing runs the FormClosing handlers, which hide the form and save its position. A
        /// later GetLiveViewFormInstance builds a new form once this one is disposed.
        /// </summary>
        public void CloseCurrentLiveViewForm()
        {
            lock (LiveViewFormInstanceLock)
            {
                if (liveViewForm != null && !liveViewForm.IsDisposed)
                {
                    liveViewForm.Close();
                }
            }
        }

        /// <summary>
        /// Adapts a WinForms Form to IColibriForm, passing Visible and Show straight to the wrapped
        /// form.
        /// </summary>
        public class ColibriForm : IColibriForm
        {
            public ColibriForm(Form myForm)
            {
                this.MyForm = myForm;
            }

            public Form MyForm { get; }

            public bool Visible => this.MyForm.Visible;

            public void Show()
            {
                this.MyForm.Show();
            }
        }
    }
}
