/*
 * Wraps an OpenGL drawing surface and an Engine that does the rendering. The engine is created in
 * the constructor but is only set up when the surface raises Load outside the designer, and paint
 * and resize are ignored until then. Mouse and key events on the surface go straight to the
 * engine's handlers. The engine's property notifications are re-raised as this control's own, and
 * they switch the red info box and the surface's visibility to report failed objects or a fatal
 * error.
 */
using Selratia.Biz.ObjectViewer3D.Core;
using Selratia.Biz.ObjectViewer3D.Objects;
using Selratia.UI.ObjectViewer3D.Core;
using ObjectViewer3D.UI.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Selratia.UI.ObjectViewer3D.Controls
{
    public partial class ObjectViewer3DControl : UserControl, INotifyPropertyChanged
    {
        

        /// <summary>
        /// Created before InitializeComponent, so it exists before any designer-wired event can
        /// fire.
        /// </summary>
        private Engine engine;

        /// <summary>
        /// Set once the Load handler has attempted engine initialisation, even if that attempt
        /// failed, which is why Paint and Resize also check engine.Initialised.
        /// </summary>
        private bool loaded = false;

        public IObjectViewer Engine
        {
            get
            {
                return engine;
            }
        }

        /// <summary>
        /// When false, the info box stays hidden for failed objects and fatal errors, but a fatal
        /// error still hides the GL surface.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowErrorInfo { get; set; } = true;

        /// <summary>
        /// Objects waiting for Load; they are handed to the engine in order after Init, and the
        /// list is then replaced with an empty one.
        /// </summary>
        private List<Object3D> delayAddObjects = new List<Object3D>();

        public ObjectViewer3DControl()
        {
            engine = new Engine();
            InitializeComponent();
        }

        public Version Version
        {
            get
            {
                return engine.OpenGLVersion;
            }
        }

        void enginePropertyChanded(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            
            // NumFatalObjects and FatalError are re-raised under the same names for binders of
            // this control; any other name, such as FatalErrorExtraInfo, is only logged as a
            // warning.
            if(sender is Engine)
            {
                switch (propertyChangedEventArgs.PropertyName){
                    case "NumFatalObjects":
                        OnPropertyChanged("NumFatalObjects");
                        // For example, three reported objects show "3 Objects could not be
                        // rendered..." and a count of 0 hides the box.
                        if (engine.NumFatalObjects > 0 && ShowErrorInfo)
                        {
                            textBoxInfo.Visible = true;
                            textBoxInfo.Text = engine.NumFatalObjects + " Objects could not be rendered. See Logfile.";
                        }
                        else
                        {
                            textBoxInfo.Visible = false;
                        }
                        break;

                    case "FatalError":
                        OnPropertyChanged("FatalError");
                        if (engine.FatalError)
                        {
                            glControl1.Visible = false;
                            if (ShowErrorInfo)
                            {
                                textBoxInfo.Visible = true;
                                textBoxInfo.Text = "Fatal Error. See logfile. 3D rendering diabled.";
                            }
                        }else {
                            glControl1.Visible = true;
                            textBoxInfo.Visible = false;
                        }
                        break;

                    default:
                        EngineCoreHelper.Logger.Warn("The engine fired an onPropertyChanged event for which no case exists yet.");
                        break;
                }
                
            }
        }

        private void glControl1_Load(object sender, EventArgs e)
        {
            // Skipped at design time, detected either by DesignMode or by a host process named
            // devenv, so no GL context is touched there.
            if (DesignMode || Process.GetCurrentProcess().ProcessName == "devenv")
            {
                return;
            }

            try
            {
                glControl1.MakeCurrent();
                // Subscribed before Init so that a FatalError raised inside Init already reaches
                // enginePropertyChanded and hides the surface.
                engine.PropertyChanged += new PropertyChangedEventHandler(enginePropertyChanded);

                try
                {
                    engine.Init(glControl1);
                    //now init all the delayadded objects.
                    foreach (Object3D obj in delayAddObjects)
                    {
                        engine.AddObject(obj);
                    }
                    delayAddObjects = new List<Object3D>();
                }
                catch (Exception exception)
                {
                    // A failure in Init or while adding queued objects disables and hides the
                    // surface instead of propagating, and loaded still becomes true below.
                    EngineCoreHelper.Logger.Error("Exception when calling init() and adding objects. Exception: " + exception);
                    textBoxInfo.Visible = true;
                    textBoxInfo.Text = "Initialization failed. See logfile. 3D rendering diabled.";
                    glControl1.Visible = false;
                    glControl1.Enabled = false;
                }
                loaded = true;
               
            } catch (Exception exception)
            {
                // Errors outside the inner block, such as from MakeCurrent, are rethrown as an
                // ApplicationException that carries only the message.
                throw new ApplicationException(exception.Message);
            }
        }



        private void glControl1_Paint(object sender, PaintEventArgs e)
        {
            if (loaded && engine.Initialised)
            {

                engine.Render();
            }
        }

        private void glControl1_Resize(object sender, EventArgs e)
        {
            // Size is only known here, not yet in onload.
            if (loaded && engine.Initialised)
            {
                engine.Resize();
            }
        }

        private void glControl1_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left and right buttons are forwarded, and other buttons leave the handler's
            // state unchanged.
            if (e.Button == MouseButtons.Left)
            {
                engine.MouseHandler.LMouseDown();
            }
            else if (e.Button == MouseButtons.Right)
            {
                engine.MouseHandler.RMouseDown();
            }
        }

        private void glControl1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                engine.MouseHandler.LMouseUp();
            }
            else if (e.Button == MouseButtons.Right)
            {
                engine.MouseHandler.RMouseUp();
            }

        }

        private void glControl1_MouseMove(object sender, MouseEventArgs e)
        {
            // Sent on every move, whether or not a button is held, because the handler keeps the
            // last position to compute the next drag delta.
            engine.MouseHandler.MouseMove(e.X, e.Y);
        }

        private void glControl1_MouseWheel(object sender, MouseEventArgs e)
        {
            engine.MouseHandler.MouseWheelMove(e.Delta);
        }

        private void glControl1_KeyDown(object sender, KeyEventArgs e)
        {
            engine.KeyHandler.KeyDown(e.KeyCode);
        }

        private void glControl1_KeyUp(object sender, KeyEventArgs e)
        {
            engine.KeyHandler.KeyUp(e.KeyCode);
        }


        public bool IsLoaded()
        {
            return loaded;
        }

        public void AddObject(Object3D obj3D)
        {
            // Objects added before Load still reach the engine here, because the engine is created
            // in the constructor; Engine.AddObject defers their extension check until Init.
            if (engine == null)
            {
                delayAddObjects.Add(obj3D);   
                return;
            }
            engine.AddObject(obj3D);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

       
    }
}
