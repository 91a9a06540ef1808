/*
 * Drives OpenGL rendering of a list of 3D objects on one GL control and reports failures through
 * property-change notifications. Objects and supersampling settings may be supplied before Init:
 * settings are parked in pre-initialisation fields and objects are queued for an extension check.
 * Init applies both once the context is current and meets the 2.1 minimum. After that, Resize
 * keeps the viewport, the camera aspect ratio and the offscreen supersampling size in step with
 * the control, and Render draws every object, optionally into an offscreen buffer first.
 * MouseHandler and KeyHandler turn input into camera changes on the shared EngineContext.
 */
using Selratia.Biz.ObjectViewer3D.Core;
using Selratia.Biz.ObjectViewer3D.Objects;
using Selratia.Biz.ObjectViewer3D.Tools;
using log4net;
using ObjectViewer3D.UI.Controls;
using OpenTK.Graphics.OpenGL;
using OpenTK.GLControl;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selratia.UI.ObjectViewer3D.Core
{
    public class Engine  : IEngineForObject, IObjectViewer, INotifyPropertyChanged
    {
        public static Version OpenGLnewest = new Version(3, 3, 0);
        public static Version OpenGLbest = new Version(3, 3, 0);
        /// <summary>
        /// If the context reports a version below this, Init sets FatalError and stops.
        /// </summary>
        private static Version OpenGLminimal = new Version(2, 1, 0);

        private GlControlExtended glControl;
        /// <summary>
        /// Passed to each object through Object3D.Init and to the supersampling screen; it holds
        /// the current, main and point-light cameras and the framebuffer id that Render draws into.
        /// </summary>
        public EngineContext EngineContext = null;

        public MouseHandler MouseHandler;
        public KeyHandler KeyHandler;

        public int ScreenWidth { get; private set; }
        public int ScreenHeight { get; private set; }

        private bool userMultisampling = false;
        public int SupersamplingTexture { get; private set; }
        public SuperSamplingScreen SuperSamplingScreen;

        /// <summary>
        /// Scale factor applied to both width and height of the offscreen buffer, so 4 gives about
        /// 16 times the screen's pixels.
        /// </summary>
        private int superSamplingSize = 4;
        private int preInitialisedSuperSamplingSize = 4;

        private bool useSuperSampling = false;
        private bool preInitialisedUseSupersampling = false;

        /// <summary>
        /// KeyHandler swaps this between the main camera and the point light while Ctrl is held.
        /// </summary>
        public Camera Camera
        {
            get
            {
                return EngineContext.CurrentCamera;
            }
            set
            {
                EngineContext.CurrentCamera = value;
            }
        }

        public bool UseMultisampling
        {
            get { return userMultisampling; }
            set { userMultisampling = value; }
        }
        public bool MultisampleSupport { get; private set; }
        public int MultisampleMaxSamples { get; private set; }
        public bool MultisampleFboSupport { get; private set; }
        public bool Initialised { get; private set; }

        public bool UseSupersampling
        {
            get
            {
                return useSuperSampling;
            }
            set
            {
                // Before Init the value is only remembered, because OpenGLVersion reads glControl
                // and only Init assigns it.
                if (!Initialised)
                {
                    preInitialisedUseSupersampling = value;
                    return;
                }
                // Below 3.0 the result is always off; asking for supersampling there only logs an
                // error.
                if (OpenGLVersion < new Version(3, 0))
                {
                    if (value)
                    {
                        EngineCoreHelper.Logger.Error("Yout tried to enable supersampling, but it's not supported!");
                    }
                    useSuperSampling = false;
                    return;
                }
                useSuperSampling = value;
                // The offscreen screen is created on the first enable and kept when supersampling
                // is turned off, so Resize goes on resizing it.
                if (useSuperSampling && SuperSamplingScreen == null)
                {
                    SuperSamplingScreen = new SuperSamplingScreen();
                    SuperSamplingScreen.Init(this, EngineContext);
                    SuperSamplingScreen.Resize();
                }
            }
        }

        public int SuperSamplingSize
        {
            get
            {
                return superSamplingSize;
            }
            set {
                if (!Initialised)
                {
                    preInitialisedSuperSamplingSize = value;
                    return;
                }
                // For example, 0 or -2 both store a factor of 1.
                if (value < 1)
                {
                    superSamplingSize = 1;
                    return;
                }
                superSamplingSize = value;
                // If no offscreen screen exists yet, the new factor is only stored.
                if (SuperSamplingScreen != null)
                {
                    SuperSamplingResize();
                }
            }
        }

        public Version OpenGLVersion
        {
            get
            {
                return glControl.Version;
            }
        }

        /// <summary>
        /// Every added object, in the order Render draws them.
        /// </summary>
        private List<Object3D> objects = new List<Object3D>();
        /// <summary>
        /// Objects added before Init, waiting for their extension check.
        /// </summary>
        private List<Object3D> delayLoadObjects = new List<Object3D>();

        /// <summary>
        /// Objects reported through ReportFatalObject; reporting the same object twice counts it
        /// twice.
        /// </summary>
        private List<Object3D> fatalObjects = new List<Object3D>();


        public Engine()
        {
            EngineContext = new EngineContext();
            MouseHandler = new MouseHandler(this);
            KeyHandler = new KeyHandler(this);
        }

        public void AddObject(Object3D obj3D)
        {

            // Each object is initialised with this engine and the shared context at once, even
            // before Init, and joins the draw list immediately.
            obj3D.Init(this, EngineContext);
            objects.Add(obj3D);

            if (Initialised)
            {
                try
                {
                    // A failed check is logged and not rethrown, so the object stays in the draw
                    // list.
                    CheckExtension(obj3D.GetExtensions());
                } 
                catch(Exception e)
                {
                    EngineCoreHelper.Logger.Error("Could not check OpenGL extensions with " + obj3D.GetType() + " Exception: " + e);
                }
                
            } else
            {
                delayLoadObjects.Add(obj3D);
            }

            Invalidate();
        }

        /// <summary>
        /// Only sets Supported to true for names the context lists; a request for a missing name
        /// keeps its previous value.
        /// </summary>
        private void CheckExtension(List<OpenGLExtensionRequest> reqExtensions)
        {
            ICollection<string> curExtensions = GetExtensionList(OpenGLVersion);

            foreach(OpenGLExtension extension in reqExtensions)
            {
                if(curExtensions.Contains(extension.ExtensionName))
                {
                    extension.Supported = true;
                }
            }
        }

        public static ICollection<string> GetExtensionList(Version version)
        {
            ICollection<string> extensions;

            // From 3.0 on, the list is read one index at a time up to NumExtensions; older
            // contexts return one space-separated string, which is split into a set.
            if (version.Major >= 3)
            {
                extensions = new List<string>();
                int numExtensions = 0;
                OpenTK.Graphics.OpenGL.GL.GetInteger(GetPName.NumExtensions, out numExtensions);
                for (int i = 0; i < numExtensions; i++)
                {
                    extensions.Add(OpenTK.Graphics.OpenGL.GL.GetString(OpenTK.Graphics.OpenGL.StringNameIndexed.Extensions, i));
                }
            }
            else
            {
                extensions = new HashSet<string>(OpenTK.Graphics.OpenGL.GL.GetString(OpenTK.Graphics.OpenGL.StringName.Extensions).Split(' '));
            }
            return extensions;
        }

        public void Init(GlControlExtended glControlObj)
        {
            glControl = glControlObj;

            // A null control sets FatalError, which the hosting control turns into hiding the
            // surface, and leaves Initialised false.
            if (glControlObj == null)
            {
                EngineCoreHelper.Logger.Error("Fatal Error! glControlObj is null.");
                FatalError = true;
                return;
            }

            //call this, only if a context is definitly existing.
            glControlObj.MakeCurrent();


            //at this point the context has been created and we're ready to go.
            EngineCoreHelper.Logger.Info("ObjectViewer3D engine initialisation. OpenGL Version: "
                          + OpenTK.Graphics.OpenGL.GL.GetString(StringName.Version) + " OpenGL Vendor: "
                          + OpenTK.Graphics.OpenGL.GL.GetString(StringName.Vendor) + "GLSL Version: "
                          + OpenTK.Graphics.OpenGL.GL.GetString(StringName.ShadingLanguageVersion));
            

            // A mismatch between the requested and the obtained version is only logged and is not
            // an error.
            if(glControlObj.Version != glControlObj.VersionRequested)
            {
                EngineCoreHelper.Logger.Info("We requested OpenGL version "+glControlObj.VersionRequested+". But we got a context with version "+ glControlObj.Version);
            }

            // For example, a 2.0 context fails here: FatalErrorExtraInfo and FatalError are both
            // raised, and Init returns with Initialised still false.
            if (OpenGLVersion < Engine.OpenGLminimal)
            {
                EngineCoreHelper.Logger.Error("Fatal Error. Minimal OpenGL version required: " + OpenGLminimal);
                FatalErrorExtraInfo = "This software requires the following minimal OpenGL version: " + OpenGLminimal
                             + "\nYour current version is " + GL.GetString(StringName.Version) + ". The OpenGL Vendor is: "
                             + GL.GetString(StringName.Vendor) + "Please try to update your 3D acceleration driver if possible. Please contact your system Administrator if needed";
                FatalError = true;
                return;
            }
            
            GL.ClearColor(0.3f, 0.3f, 0.3f, 1.0f);

            // The version here is parsed from the version string, while CheckExtension uses
            // OpenGLVersion from the control.
            ICollection<string> extensionsAvail = GetExtensionList(EngineCoreHelper.GetVersionFromOpenGLString(OpenTK.Graphics.OpenGL.GL.GetString(StringName.Version)));
            // Either multisample name enables support, and only then is the sample limit queried;
            // FBO multisampling also needs the framebuffer multisample extension.
            if (extensionsAvail.Contains("WGL_ARB_multisample") || extensionsAvail.Contains("GL_ARB_multisample"))
            {
                MultisampleSupport = true;
                int samples;
                GL.GetInteger(GetPName.MaxSamples, out samples);
                MultisampleMaxSamples = samples;
                if (extensionsAvail.Contains("GL_EXT_framebuffer_multisample"))
                {
                    MultisampleFboSupport = true;
                }
            }

            int fbuffer;
            // Records the framebuffer bound at startup; Render later overwrites MainFrambuffer
            // with the offscreen FBO or 0 on every frame.
            GL.GetInteger(GetPName.FramebufferBinding, out fbuffer);
            EngineContext.MainFrambuffer = fbuffer;

            ((Camera)EngineContext.PointLight).Distance = 20.0f;
            ((Camera)EngineContext.PointLight).Theta = 0.4f;
            ((Camera)EngineContext.PointLight).Phi = 0.4f;

            GL.Enable(EnableCap.DepthTest);
            GL.Disable(EnableCap.Blend);
            GL.Enable(EnableCap.Multisample);
            GL.Enable(EnableCap.PolygonSmooth);

            //Now that open GL is ready.
            Initialised = true;
            // Initialised is set first because Resize only updates sizes once it is true; since
            // ScreenWidth and ScreenHeight are still 0, this first call always applies the control
            // size.
            Resize();
           

            // Queued objects are now checked against the live context; unlike in AddObject, an
            // exception here propagates to the caller of Init.
            foreach(Object3D obj in delayLoadObjects)
            {
                CheckExtension(obj.GetExtensions());
            }
            delayLoadObjects = new List<Object3D>();
            
            
            // Pre-Init settings go through the setters now that Initialised is true, so the
            // version check and screen creation run; each is applied only if it differs from the
            // current value.
            if(preInitialisedUseSupersampling != useSuperSampling)
            {
                UseSupersampling = preInitialisedUseSupersampling;
            }

            if(preInitialisedSuperSamplingSize != superSamplingSize)
            {
                SuperSamplingSize = preInitialisedSuperSamplingSize;
            }
            // Whatever was chosen before Init, Init ends by requesting supersampling and turning
            // multisampling off; on a pre-3.0 context the request only logs an error.
            UseSupersampling = true;
            UseMultisampling = false;
            Invalidate();
        }

        public void Invalidate()
        {
            if (!Initialised)
            {
                return;
            }
            glControl.Invalidate();
        }

        public void Resize()
        {
            glControl.MakeCurrent();
            // Each dimension is clamped to at least 1, so a collapsed control never gives a zero
            // size; for example, 800 by 600 gives a ViewRatio of 1.333.
            int newScreenWidth = glControl.ClientSize.Width>=1?glControl.ClientSize.Width:1;
            int newScreenHeight = glControl.ClientSize.Height>=1?glControl.ClientSize.Height:1;


            if (Initialised)
            {
                if (newScreenWidth != ScreenWidth || newScreenHeight != ScreenHeight)
                {

                    ScreenWidth = newScreenWidth;
                    ScreenHeight = newScreenHeight;

                    // The offscreen size is recomputed from the new screen size before the screen
                    // itself resizes to it.
                    if (SuperSamplingScreen != null) {
                        SuperSamplingResize();                        
                        SuperSamplingScreen.Resize();
                    }
                    GL.Viewport(0, 0, ScreenWidth, ScreenHeight);

                    //Update cameras only if resized. Otherwise they might be overridden.
                    EngineContext.CurrentCamera.ViewRatio = (float)ScreenWidth / (float)ScreenHeight;
                }
            }
             
            Invalidate();
        }

        private void SuperSamplingResize() {
            // Each offscreen dimension is the screen dimension times the factor, rounded up to an
            // even number: factor 3 and height 301 give 903, remainder 1, so 904, while factor 4
            // always gives an even product.
            int remHeight = (superSamplingSize * ScreenHeight) % 2;
            int remWidth = (superSamplingSize * ScreenWidth) % 2;
            SuperSamplingScreen.ScreenHeight = superSamplingSize * ScreenHeight + remHeight;
            SuperSamplingScreen.ScreenWidth = superSamplingSize * ScreenWidth + remWidth;
        }

        public void Render()
        {
            if (!Initialised)
            {
                return;
            }
            // The context is made current before the FatalError check; after a fatal error, every
            // call stops here without drawing.
            glControl.MakeCurrent();

            if (FatalError)
            {
                return;
            }

            try
            {

                // With supersampling, the scene is drawn at the enlarged size into the offscreen
                // FBO, which objects see as MainFrambuffer; otherwise it goes straight to
                // framebuffer 0.
                if (UseSupersampling)
                {
                    GL.Viewport(0, 0, SuperSamplingScreen.ScreenWidth, SuperSamplingScreen.ScreenHeight);
                    EngineContext.MainFrambuffer = SuperSamplingScreen.Fbo;
                    GL.BindFramebuffer(FramebufferTarget.Framebuffer, SuperSamplingScreen.Fbo);
                }
                else {
                    GL.Viewport(0, 0, ScreenWidth, ScreenHeight);
                    EngineContext.MainFrambuffer = 0;
                }

                GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);

                foreach (Object3D o3d in objects)
                {
                    o3d.Render();
                }

                // Second pass: bind the window framebuffer again at screen size, clear it, and let
                // the screen object draw the offscreen image before the buffers are swapped.
                if (UseSupersampling)
                {
                    GL.Viewport(0, 0, ScreenWidth, ScreenHeight);
                    GL.BindFramebuffer(FramebufferTarget.Framebuffer, 0);
                    GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
                    SuperSamplingScreen.Render();
                }

                glControl.SwapBuffers();
            }
            catch (Exception e)
            {
                // Any exception while rendering logs the pending GL error, shows a message box and
                // sets FatalError, so later Render calls stop and the hosting control hides the
                // surface.
                EngineCoreHelper.Logger.Error("A fatal object occured while rendering. Exception: " + e);
                ErrorCode error = GL.GetError();
                if (error != ErrorCode.NoError)
                {
                    EngineCoreHelper.Logger.Error("OpenGL Errror: " + error);
                }

                MessageBox.Show("Fatal OpenGL Error. 3D rendering is beeing disabled.");
                FatalError = true;
            }

        }


        public GLControl GetGLControl()
        {
            return glControl;
        }

        public void ReportFatalObject(Object3D fatalObject3)
        {
            fatalObjects.Add(fatalObject3);
            // The count is reassigned on every report, so PropertyChanged fires each time; for
            // example, the third report fires with NumFatalObjects at 3.
            NumFatalObjects = fatalObjects.Count;
        }

        private int numFatalObjects = 0;

        public int NumFatalObjects
        {
            get
            {
                return numFatalObjects;
            }

            private set
            {
                numFatalObjects = value;
                OnPropertyChanged("NumFatalObjects");
            }
        }

        
        private bool fatalError = false;

        public bool FatalError
        {
            get
            {
                return fatalError;
            }

            // Every assignment raises PropertyChanged, even when the value does not change.
            private set
            {
                fatalError = value;
                OnPropertyChanged("FatalError");
            }
        }

        private string fatalErrorExtraInfo = null;

        public event EventHandler ScreenResize;
        public void OnScreenResize(EventArgs e)
        {
            // The delegate is copied first, so a handler removed in between cannot leave a null
            // between the check and the call.
            EventHandler handler = ScreenResize;
            if (handler != null)
            {
                handler(this, e);
            }
        }


        public string FatalErrorExtraInfo
        {
            get
            {
                return fatalErrorExtraInfo;
            }

            private set
            {
                fatalErrorExtraInfo = value;
                OnPropertyChanged("FatalErrorExtraInfo");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }



    /// <summary>
    /// Holding Ctrl makes the point light the current camera, so mouse drags and the wheel move the
    /// light; releasing Ctrl always switches back to the main camera.
    /// </summary>
    public class KeyHandler
    {
        private Engine engine;

        public KeyHandler(Engine engine)
        {
            this.engine = engine;
        }

        public void KeyDown(Keys keyCode)
        {
            if (keyCode == Keys.ControlKey)
            {
                engine.EngineContext.CurrentCamera = engine.EngineContext.PointLight;
            }
        }

        public void KeyUp(Keys keyCode)
        {
            if (keyCode == Keys.ControlKey)
            {
                engine.EngineContext.CurrentCamera = engine.EngineContext.MainCamera;
            }
        }
    }

    /// <summary>
    /// Tracks which buttons are down and the last pointer position, and applies drags and wheel
    /// steps to whichever camera is current.
    /// </summary>
    public class MouseHandler
    {
        private readonly Engine engine;

        //Mouse stuff to control the camera;
        private bool lMouseDown = false;
        private bool rMouseDown = false;
        private int mouseX = 0;
        private int mouseY = 0;

        public MouseHandler(Engine engine)
        {
            this.engine = engine;
        }
        public void LMouseDown()
        {
            lMouseDown = true;
        }
        public void LMouseUp()
        {
            lMouseDown = false;
        }
        public void RMouseDown()
        {
            rMouseDown = true;
        }
        public void RMouseUp()
        {
            rMouseDown = false;
        }

        public void MouseWheelMove(int move)
        {
            Camera cameraCur = engine.EngineContext.CurrentCamera;
            // A positive wheel delta shortens the distance; for example, one notch of 120 with a
            // ZoomSpeed of 0.01 moves the camera 1.2 closer.
            cameraCur.Distance += -move * (cameraCur).ZoomSpeed;
            engine.GetGLControl().Invalidate();
        }

        public void MouseMove(int mouseX, int mouseY)
        {
            // Deltas are taken from the position stored by the previous call, so moving from
            // (100,50) to (104,47) gives (4,-3). A left drag passes the point light to Turn and a
            // right drag passes null; if both buttons are held, left wins.
            if (lMouseDown)
            {
                int mouseDeltaX = mouseX - this.mouseX;
                int mouseDeltaY = mouseY - this.mouseY;

                engine.EngineContext.CurrentCamera.Turn(mouseDeltaX, mouseDeltaY, engine.EngineContext.PointLight);

            }else if (rMouseDown)
            {
                int mouseDeltaX = mouseX - this.mouseX;
                int mouseDeltaY = mouseY - this.mouseY;

                engine.EngineContext.CurrentCamera.Turn(mouseDeltaX, mouseDeltaY, null);

            }

            // The control is redrawn only while a button is held, but the position is stored on
            // every call so a new drag starts from where the pointer really is.
            if(lMouseDown || rMouseDown)
            {
                engine.GetGLControl().Invalidate();
            }

            this.mouseX = mouseX;
            this.mouseY = mouseY;
        }
    }
}
