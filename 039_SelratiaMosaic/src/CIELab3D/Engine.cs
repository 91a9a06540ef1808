/*
 * Draws CIE L*a*b* and LCh colour space with OpenTK/OpenGL inside a GLControl, holding named and
 * list-bound point clouds, convex hulls and line strips together with a background grid, axes and
 * captions. Calls made before Init are stored in delay collections and replayed by Init once the
 * GL context exists and EndInit has opened the gate; Render does nothing until Init has set
 * initialized. SetScale, SetGridTick and SetViewSegment turn spans, ticks and scale factors into
 * the Lab-to-eye matrices held in a shared ContextCieLab3D, which every renderer object reads
 * during RenderPass. Mouse helpers move the shared Camera. Point picking draws each cloud in
 * index-encoding colours into the back buffer, reads one pixel and maps the number back to a cloud
 * and vertex before raising the selection events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using Selratia.Controls;
using Selratia.Framework.Interfaces;
using Selratia.Mosaic.Base;
using Selratia.Mosaic.CIELab3D.Renderer;
using Selratia.Mosaic.CIELab3D.Renderer.Objects;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.Spectrometer.Abstractions.Constants;

using CIELab3D.ConvexHull;

using log4net;

using OpenTK;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using OpenTK.Windowing.Common;
using OpenTK.Windowing.Desktop;
using OpenTK.Windowing.GraphicsLibraryFramework;
using System.Collections.Generic;

namespace Selratia.Mosaic.CIELab3D
{
    /// <summary>
    /// Implements the key-based (old) and observable-list (new) engine interfaces over one set of
    /// dictionaries. ISupportInitialize's BeginInit and EndInit flip the endInit gate, which
    /// decides whether a call acts now or is stored for Init to replay.
    /// </summary>
    public class Engine : IEngineOld, IEngineNew, ISupportInitialize, INotifyPropertyChanged
    {
        /// <summary>
        /// Inverse RGB matrices. Only the upper-left 3x3 block carries coefficients, and the last
        /// row and column are identity, so a fourth component passes through unchanged. Init
        /// installs AdobeRgbMatrixInv as the context's ColorMatrixInv.
        /// </summary>
        private static readonly Matrix4 AdobeRgbMatrixInv;
        private static readonly Matrix4 ColorMatchRgbMatrixInv;

        static Engine()
        {
            AdobeRgbMatrixInv = new Matrix4( 2.041369f,  -0.5649464f, -0.3446944f, 0f,
                                            -0.969266f,   1.8760108f,  0.041556f,  0f,
                                             0.0134474f, -0.1183897f,  1.0154096f, 0f,
                                             0,           0,           0,          1);
            ColorMatchRgbMatrixInv = new Matrix4( 2.6422875f,  -1.223427f,  -0.3930143f, 0f,
                                                 -1.1119763f,   2.0590184f,  0.0159614f,  0f,
                                                  0.0821699f,  -0.2807254f,  1.4559877f,  0f,
                                                  0,           0,           0,           1);
            // Wire GLFW's error callback before GLControl is ever constructed.
            // GLControl's static constructor calls GLFWProvider.CheckForSuccess()
            // which throws GLFWException when GLFW init failed — but the real
            // error ("WGL: Failed to create OpenGL context") is already buffered
            // by the native callback. Forwarding it here lets us log it to
            // Selratia's log4net right before the exception escapes, so diagnose
            // can show the native message instead of just "Error occurred while
            // initializing GLFW".
            GLFWProvider.SetErrorCallback(OnGlfwError);
        }
        /// <summary>
        /// GLFW calls this from native code with the error code and its text. It only writes a log
        /// entry, so the exception raised later by GLFW initialization still reaches the caller.
        /// </summary>
        private static void OnGlfwError(OpenTK.Windowing.GraphicsLibraryFramework.ErrorCode error, string description)
        {
            LogManager.GetLogger(typeof(Engine)).Error(
                $"GLFW error {error}: {description}");
        }

        /// <summary>
        /// Signature of OnSelectionChanged. PickPoint raises it with the observable list that was
        /// hit, the vertex index inside that list and a VertexV3F built from the hit position.
        /// </summary>
        public delegate void SelectionChanged(IObservableList<VertexV3F> sender, int index, VertexV3F point);

        /// <summary>
        /// log4net instance to log messages to.
        /// </summary>
        public ILog Log { get; }

        /// <summary>
        /// Camera object controlling view orientation as well as position.
        /// </summary>
        public Camera Camera { get; }

        /// <inheritdoc/>
        public IContext Context => contextCieLab3D;

        /// <summary>
        /// Shared state object passed to every renderer object's Render call. It holds the control,
        /// matrices, spans, ticks, light, selections and display options, and is created once in
        /// the constructor.
        /// </summary>
        private readonly ContextCieLab3D contextCieLab3D;
        /// <summary>
        /// Minimum OpenGL version that is supported for rendering.
        /// </summary>
        public Version MinOpenGLVersion
        {
            get { return minOpenGLVersion; }
        }
        /// <summary>
        /// Set to 2.1 in the constructor. Init stops and returns false when the driver reports an
        /// older version.
        /// </summary>
        private Version minOpenGLVersion;

        /// <summary>
        /// Selection marker drawn by RenderPass. It is created in Init and stays null until then,
        /// so SetSelection(VertexV3F) relies on the endInit gate so it does not touch the marker
        /// early.
        /// </summary>
        private Renderer.Objects.PointSelection selection;
        /// <summary>
        /// Key of the string-keyed cloud last hit by PickPoint, passed on to OnSelectionChangedOld.
        /// A hit in an observable cloud does not change it.
        /// </summary>
        private string selectedCloudKey;
        /// <summary>
        /// Pan drag state. StartPan sets the flag and the anchor, MousePan moves the camera by the
        /// distance from the anchor and then moves the anchor, and EndPan clears the flag.
        /// </summary>
        private bool mousePanInProgress;
        private int mousePanStartX;
        private int mousePanStartY;
        /// <summary>
        /// Smooth-zoom state, used the same way by StartSmoothZoom, MouseSmoothZoom and
        /// EndSmoothZoom. Only the vertical coordinate is tracked.
        /// </summary>
        private bool mouseSmoothZoom;
        private int mouseSmoothZoomY;

        /// <summary>
        /// Dictionary of coloured point clouds.
        /// </summary>
        private readonly Dictionary<string, ColorPointCloud3D> dictPointCloud = new Dictionary<string, ColorPointCloud3D>();
        /// <summary>
        /// String-keyed hulls and lines of the old interface. The observable dictionaries below are
        /// keyed by the list object itself, so one list can own a hull, a cloud, a line and cloud
        /// lines at the same time.
        /// </summary>
        private readonly Dictionary<string, ColorHull3D> dictHull = new Dictionary<string, ColorHull3D>();
        private readonly Dictionary<string, LineStrip3D> dictLine = new Dictionary<string, LineStrip3D>();
        private readonly Dictionary<IObservableList<VertexV3F>, ColorHull3D> dictObservableHull = new Dictionary<IObservableList<VertexV3F>, ColorHull3D>();
        private readonly Dictionary<IObservableList<VertexV3F>, ColorPointCloud3D> dictObservablePointCloud = new Dictionary<IObservableList<VertexV3F>, ColorPointCloud3D>();
        private readonly Dictionary<IObservableList<VertexV3F>, LineStrip3D> dictObservableLine = new Dictionary<IObservableList<VertexV3F>, LineStrip3D>();
        /// <summary>
        /// Connecting lines over an observable cloud. Each one wraps the ColorPointCloud3D it was
        /// built from, so it can only be created after that cloud.
        /// </summary>
        private readonly Dictionary<IObservableList<VertexV3F>, ColorPointCloud3DLines> dictObservableCloudLines = new Dictionary<IObservableList<VertexV3F>, ColorPointCloud3DLines>();

        // save the calls made before the context is there. Once we get to Init() we execute them.
        private readonly Dictionary<IObservableList<VertexV3F>, System.Drawing.Color> delayAddObservableHull = new Dictionary<IObservableList<VertexV3F>, System.Drawing.Color>();
        /// <summary>
        /// These deferral dictionaries use Add, so adding the same list twice before Init throws
        /// ArgumentException. The string-keyed ones further down use the indexer and keep the last
        /// call.
        /// </summary>
        private readonly Dictionary<IObservableList<VertexV3F>, System.Drawing.Color> delayAddObservablePointCloud = new Dictionary<IObservableList<VertexV3F>, System.Drawing.Color>();
        private readonly Dictionary<IObservableList<VertexV3F>, System.Drawing.Color> delayAddObservableLine = new Dictionary<IObservableList<VertexV3F>, System.Drawing.Color>();

        /// <summary>
        /// Sequence sizes for AddLinesToObservablePointCloud. Init replays them after the clouds,
        /// because that method looks the cloud up first.
        /// </summary>
        private readonly Dictionary<IObservableList<VertexV3F>, int> delayAddCloudLine = new Dictionary<IObservableList<VertexV3F>, int>();

        private readonly Dictionary<IObservableList<VertexV3F>, bool> delaySetObservablePointCloudVisibility = new Dictionary<IObservableList<VertexV3F>, bool>();
        private readonly Dictionary<IObservableList<VertexV3F>, bool> delaySetObservableHullVisibility = new Dictionary<IObservableList<VertexV3F>, bool>();
        private readonly Dictionary<IObservableList<VertexV3F>, bool> delaySetObservableLineVisibility = new Dictionary<IObservableList<VertexV3F>, bool>();

        /// <summary>
        /// Deferred line lengths. They are replayed after the cloud lines exist, because
        /// SetPointCloudLineLength only updates an existing ColorPointCloud3DLines.
        /// </summary>
        private readonly Dictionary<IObservableList<VertexV3F>, int> delaySetObservableCloudLineLenght = new Dictionary<IObservableList<VertexV3F>, int>();

        private readonly Dictionary<IObservableList<VertexV3F>, bool> delaySetObservableHullUseTrueColor = new Dictionary<IObservableList<VertexV3F>, bool>();
        private readonly Dictionary<IObservableList<VertexV3F>, bool> delaySetObservablePointCloudUseTrueColor = new Dictionary<IObservableList<VertexV3F>, bool>();

        /// <summary>
        /// Deferred string-keyed lines, points and gamuts. Each vertex dictionary and its colour
        /// dictionary share their keys: they are always written together and read together in Init.
        /// </summary>
        private readonly Dictionary<string, IList<VertexV3F>> delayAddLineVertex = new Dictionary<string, IList<VertexV3F>>();
        private readonly Dictionary<string, System.Drawing.Color> delayAddLineColor = new Dictionary<string, System.Drawing.Color>();

        private readonly Dictionary<string, VertexV3F[]> delayAddPointsVertex = new Dictionary<string, VertexV3F[]>();
        private readonly Dictionary<string, System.Drawing.Color> delayAddPointsColor = new Dictionary<string, System.Drawing.Color>();

        private readonly Dictionary<string, VertexV3F[]> delayAddGamutVertex = new Dictionary<string, VertexV3F[]>();
        private readonly Dictionary<string, System.Drawing.Color> delayAddGamutColor = new Dictionary<string, System.Drawing.Color>();

        /// <summary>
        /// Deferred selections, kept in call order as lists. Init replays the key selections before
        /// the vertex selections.
        /// </summary>
        private readonly List<string> delaySetSelectionString = new List<string>();
        private readonly List<VertexV3F> delaySetSelectionVertex = new List<VertexV3F>();

        /// <summary>
        /// Lists that already have VertexListCollectionChanged attached. It keeps the handler to
        /// one subscription per list, however many shapes share that list.
        /// </summary>
        private readonly List<IObservableList<VertexV3F>> listsWithEvents = new List<IObservableList<VertexV3F>>();

        /// <summary>
        /// initialized gates Render and is set only near the end of Init. endInit gates state
        /// changes and is set by EndInit. Both must be true before anything is drawn.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// Limits the click-pick exception log to the first occurrence in the engine's lifetime.
        /// </summary>
        private bool reportedClickException;

        private bool errorWhileRendering;

        /// <summary>
        /// Re-entrancy guard for Render. BlockRendering sets it and leaves it set.
        /// </summary>
        private bool rendering;

        /// <summary>
        /// Per-category failure flags. After the first exception in a category, RenderPass skips
        /// that category for good, so one failing object does not log on every frame while the rest
        /// of the scene keeps drawing.
        /// </summary>
        private bool renderErrorBackground;
        private bool renderErrorHulls;
        private bool renderErrorPoints;
        private bool renderErrorSelection;
        private bool renderErrorLines;
        private bool renderErrorAcisCaption;

        /// <summary>
        /// Background objects built in Init and drawn in RenderPass. They are null before Init,
        /// which is why SetViewSegment disposes the meshes only once endInit is true.
        /// </summary>
        private LabMesh3D labMesh;
        private LabWireFrame3D labWireFrame;
        private LabAxis3D labAxis;
        private LabPlaneAb3D labPlaneAb;
        private LabPlaneLa3D labPlaneLa;
        private LabPlaneLb3D labPlaneLb;
        private LChMesh3D lchMesh;
        private LChWireFrame3D lchWireFrame;
        private LChCylinder3D lchCylinder;
        private LChPlaneCh3D lchPlaneCh;

        /// <summary>
        /// The five axis labels created by InitText.
        /// </summary>
        private CaptionText3D[] captionText;

        /// <summary>
        /// Width divided by height of the control's client area. Resize refreshes it every frame,
        /// and the perspective projection uses it.
        /// </summary>
        private float viewRatio;

        /// <summary>
        /// Mouse-down position recorded by StartPickPoint and read by both EndPickPoint overloads.
        /// </summary>
        private int pickX;
        private int pickY;

        /// <summary>
        /// pickingInProgress lets the parameterless EndPickPoint act only after a StartPickPoint.
        /// endInit is false from construction until Init calls EndInit; while it is false, most
        /// setters store their arguments in the delay collections.
        /// </summary>
        private bool pickingInProgress;
        private bool endInit;


        /// <summary>
        /// Raised only from PickPoint, and only for hits in observable clouds.
        /// </summary>
        public event SelectionChanged OnSelectionChanged;

        /// <summary>
        /// Point that was last selected either per mouse click or programatically. The default is black.
        /// </summary>
        public Vector3 SelectedPoint { get; private set; }

        #region IEngineNew implementation
        /// <summary>
        /// Handlers receive the observable list, the index and the vertex when a pick hits an
        /// observable cloud.
        /// </summary>
        public void AddSelectionChangedListener(Engine.SelectionChanged selectionHandler)
        {
            OnSelectionChanged += selectionHandler;
        }

        /// <summary>
        /// Takes a snapshot of the list into an array for the render object and subscribes to the
        /// list's changes, so later edits rebuild the cloud through VertexListCollectionChanged. A
        /// cloud already bound to the same list is replaced.
        /// </summary>
        public void AddObservablePointCloud(IObservableList<VertexV3F> vertexList, System.Drawing.Color color)
        {
            if (!endInit)
            { // never mind, we added them in the delay Dictionaries
                delayAddObservablePointCloud.Add(vertexList, color);
                return;
            }
            var vertices = VertexV3F.ToArray(vertexList);
            var cloud = new ColorPointCloud3D(vertices, (Color4)color);
            dictObservablePointCloud[vertexList] = cloud;
            RegisterCollectionChangedEvent(vertexList);
        }

        /// <summary>
        /// Same pattern as AddObservablePointCloud, but it stores a line strip through the list's
        /// vertices.
        /// </summary>
        public void AddObservableLine(IObservableList<VertexV3F> vertexList, System.Drawing.Color color)
        {
            if (!endInit)
            { // never mind, we saved the coordinates in the delay Dictionaries
                delayAddObservableLine.Add(vertexList, color);
                return;
            }
            var vertices = VertexV3F.ToArray(vertexList);
            var cloud = new LineStrip3D(vertices, (Color4)color);
            dictObservableLine[vertexList] = cloud;
            RegisterCollectionChangedEvent(vertexList);
        }

        /// <summary>
        /// A hull is triangulated only from more than four vertices. With four or fewer, an empty
        /// hull is stored, so the entry already exists and a later change to the list can fill it.
        /// </summary>
        public void AddObservableHull(IObservableList<VertexV3F> vertexList, System.Drawing.Color color)
        {
            if (!endInit)
            {
                delayAddObservableHull.Add(vertexList, color);
                return;
            }
            var vertices = VertexV3F.ToArray(vertexList);
            if (vertices.Length > 4)
            {
                var triangles = global::CIELab3D.ConvexHull.ConvexHull.GetTriangulatedHull(vertices);
                dictObservableHull[vertexList] = new ColorHull3D(triangles, (Color4)color);
            }
            else
            {
                dictObservableHull[vertexList] = new ColorHull3D(new TriangleV3F[0], (Color4)color);
            }
            RegisterCollectionChangedEvent(vertexList);
        }

        /// <summary>
        /// Does nothing when the list has no observable cloud yet, so the cloud must be added
        /// first.
        /// </summary>
        public void AddLinesToObservablePointCloud(IObservableList<VertexV3F> vertexList, int sequenceSize)
        {
            if (!endInit)
            { // never mind, we added them in the delay Dictionaries
                delayAddCloudLine.Add(vertexList, sequenceSize);
                return;
            }
            ColorPointCloud3D cloud;
            if (dictObservablePointCloud.TryGetValue(vertexList, out cloud))
            {
                dictObservableCloudLines[vertexList] = new ColorPointCloud3DLines(cloud, sequenceSize);
            }
        }

        /// <summary>
        /// Linear search by reference over listsWithEvents. Only the first registration of a list
        /// attaches the handler.
        /// </summary>
        private void RegisterCollectionChangedEvent(IObservableList<VertexV3F> vertexList)
        {
            bool exist = false;
            foreach (IObservableList<VertexV3F> l in listsWithEvents)
            {
                if (vertexList == l)
                {
                    exist = true;
                }
            }

            if (!exist)
            {
                vertexList.CollectionChanged += VertexListCollectionChanged;
                listsWithEvents.Add(vertexList);
            }
        }

        /// <summary>
        /// Detaches the handler and forgets the list. Calling it for a list that is not registered
        /// does nothing.
        /// </summary>
        private void UnregisterCollectionChangedEvent(IObservableList<VertexV3F> vertexList)
        {
            if (listsWithEvents.Contains(vertexList))
            { // if there is no observable hull and no observable cloud anymore we should unregister
                vertexList.CollectionChanged -= VertexListCollectionChanged;
                listsWithEvents.Remove(vertexList);
            }
        }

        /// <summary>
        /// Removes the hull. The change subscription is dropped only when no observable cloud still
        /// uses the same list. Then the scene is redrawn.
        /// </summary>
        public void RemoveObservableHull(IObservableList<VertexV3F> vertexList)
        {
            if (dictObservableHull.ContainsKey(vertexList))
            { // if there is no observable hull and no observable cloud anymore we should unregister
                dictObservableHull.Remove(vertexList);
            }
            if (!dictObservablePointCloud.ContainsKey(vertexList))
            {
                UnregisterCollectionChangedEvent(vertexList);
            }
            Render();
        }

        /// <summary>
        /// Removes the cloud's connecting lines, any selection that points into the cloud, and the
        /// cloud itself. It unsubscribes from the list unless a hull still uses it, then redraws.
        /// </summary>
        public void RemoveObservablePointCloud(IObservableList<VertexV3F> vertexList)
        {
            if (dictObservableCloudLines.ContainsKey(vertexList))
            {
                dictObservableCloudLines.Remove(vertexList);
            }
            if (dictObservablePointCloud.ContainsKey(vertexList))
            {
                // if the selected point is from this point cloud, we have to remove the selection.
                if (contextCieLab3D.Selections != null)
                {
                    // Removes at most one selection entry. The break is required: removing from
                    // the list while foreach is still enumerating it would throw
                    // InvalidOperationException.
                    foreach (SelectedPoint selected in contextCieLab3D.Selections)
                    {
                        if (selected.Cloud == dictObservablePointCloud[vertexList])
                        {
                            contextCieLab3D.Selections.Remove(selected);
                            break;
                        }
                    }
                }
                // remove the cloud
                dictObservablePointCloud.Remove(vertexList);
            }
            if (!dictObservableHull.ContainsKey(vertexList))
            { // if there is no observable hull and no observable cloud anymore we should unregister
                UnregisterCollectionChangedEvent(vertexList);
            }
            // If there is no observable cloud anymore, we can dispose our sphere buffer.
            // there might be some point clouds left, but these will be rendered without spheres.
            if (dictObservablePointCloud.Count == 0)
            {
                contextCieLab3D.SphereBuffer.Dispose();
            }
            Render();
        }

        /// <summary>
        /// The visibility setters request a repaint with Invalidate instead of calling Render
        /// directly.
        /// </summary>
        public void SetObservableHullVisibility(IObservableList<VertexV3F> vertexList, bool visible)
        {
            if (!endInit)
            { // never mind, we added them in the delay Dictionaries
                delaySetObservableHullVisibility.Add(vertexList, visible);
                return;
            }
            ColorHull3D hull;
            if (dictObservableHull.TryGetValue(vertexList, out hull))
            {
                hull.Visible = visible;
                contextCieLab3D.glControl.Invalidate();
            }
        }

        public void SetObservablePointCloudVisibility(IObservableList<VertexV3F> vertexList, bool visible)
        {
            if (!endInit)
            { // never mind, we added them in the delay Dictionaries
                delaySetObservablePointCloudVisibility.Add(vertexList, visible);
                return;
            }
            ColorPointCloud3D cloud;
            if (dictObservablePointCloud.TryGetValue(vertexList, out cloud))
            {
                cloud.Visible = visible;
                contextCieLab3D.glControl.Invalidate();
            }
        }

        public void SetObservableLineVisibility(IObservableList<VertexV3F> vertexList, bool visible)
        {
            if (!endInit)
            { // never mind, we added them in the delay Dictionaries
                delaySetObservableLineVisibility.Add(vertexList, visible);
                return;
            }
            LineStrip3D lineStrip;
            if (dictObservableLine.TryGetValue(vertexList, out lineStrip))
            {
                lineStrip.Visible = visible;
                contextCieLab3D.glControl.Invalidate();
            }
        }

        /// <summary>
        /// There is no deferral here. Before Init no observable hull exists yet, so the call has no
        /// effect.
        /// </summary>
        public void SetHullColor(IObservableList<VertexV3F> vertexList, System.Drawing.Color color)
        {
            ColorHull3D hull;
            if (dictObservableHull.TryGetValue(vertexList, out hull))
            {
                hull.Color = (Color4)color;
                contextCieLab3D.glControl.Invalidate();
            }
        }
        /// <summary>
        /// Before Init the flag is also stored for Init to replay. The lookup below then finds no
        /// hull, because observable hulls are only created after EndInit.
        /// </summary>
        public void SetObservableHullUseTrueColor(IObservableList<VertexV3F> vertexList, bool useTrueColor)
        {
            if (!endInit)
            {
                delaySetObservableHullUseTrueColor.Add(vertexList, useTrueColor);
            }
            ColorHull3D hull;
            if (dictObservableHull.TryGetValue(vertexList, out hull))
            {
                hull.UseTrueColor = useTrueColor;
            }
        }

        public void SetObservablePointCloudUseTrueColor(IObservableList<VertexV3F> vertexList, bool useTrueColor)
        {
            if (!endInit)
            {
                delaySetObservablePointCloudUseTrueColor.Add(vertexList, useTrueColor);
            }
            ColorPointCloud3D cloud;
            if (dictObservablePointCloud.TryGetValue(vertexList, out cloud))
            {
                cloud.UseTrueColor = useTrueColor;
            }
        }

        /// <summary>
        /// Same as SetHullColor, applied to the observable cloud bound to the list.
        /// </summary>
        public void SetPointCloudColor(IObservableList<VertexV3F> vertexList, System.Drawing.Color color)
        {
            ColorPointCloud3D cloud;
            if (dictObservablePointCloud.TryGetValue(vertexList, out cloud))
            {
                cloud.Color = (Color4)color;
                contextCieLab3D.glControl.Invalidate();
            }
        }

        /// <summary>
        /// Before Init the length is stored. Afterwards it applies only if
        /// AddLinesToObservablePointCloud has already created lines for this list.
        /// </summary>
        public void SetPointCloudLineLength(IObservableList<VertexV3F> vertexList, int length)
        {
            if (!endInit)
            { // never mind, we added them in the delay Dictionaries
                delaySetObservableCloudLineLenght.Add(vertexList, length);
                return;
            }
            ColorPointCloud3DLines cloudLines;
            if (dictObservableCloudLines.TryGetValue(vertexList, out cloudLines))
            {
                cloudLines.LineLenght = length;
                contextCieLab3D.glControl.Invalidate();
            }
        }

        /// <summary>
        /// Rebuilds everything bound to the changed list from a fresh snapshot of the whole list;
        /// the change is not applied step by step. The hull is triangulated again (empty for four
        /// or fewer vertices) and the cloud is reloaded. The selection is cleared first, because
        /// stored indices may no longer point at the same vertices.
        /// </summary>
        private void VertexListCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (sender is IObservableList<VertexV3F>)
            {
                IObservableList<VertexV3F> list = (IObservableList<VertexV3F>)sender;
                var vertices = VertexV3F.ToArray(list);
                ColorPointCloud3D cloud;
                if (dictObservableHull.ContainsKey(list))
                {
                    if (vertices.Length > 4)
                    {
                        var triangles = global::CIELab3D.ConvexHull.ConvexHull.GetTriangulatedHull(vertices);
                        dictObservableHull[list].Update(triangles);
                    }
                    else
                    {
                        dictObservableHull[list].Update(new TriangleV3F[0]);
                    }
                }
                if (dictObservablePointCloud.TryGetValue(list, out cloud))
                {
                    RemoveSelection();
                    cloud.Update(vertices);
                }

            }
            Render(); // after collection is updated, we have to render if needed
        }

        public IContext GetContext()
        {
            return contextCieLab3D;
        }

        /// <summary>
        /// Reacts to context changes only after Init. Every GL call is preceded by MakeCurrent,
        /// because GL state belongs to the control's context.
        /// </summary>
        public void OnContextChanged(object o, ContextChangeArg e)
        {
            if (!endInit)
                return;

            // Copies the context's rotation mode to the camera before resetting it, so a changed
            // UseFreeRotation takes effect with the reset.
            if (e.Action == ContextChangeArg.ACTION.RESET_DEFAULT_VIEW)
            {
                Camera.UseFreeRotation = contextCieLab3D.UseFreeRotation;
                Camera.ResetView();
            }
            if (e.Action == ContextChangeArg.ACTION.BACKGROUND_COLOR)
            {
                contextCieLab3D.glControl.MakeCurrent();
                GL.ClearColor(contextCieLab3D.BackgroundColor);
            }
            // A mesh change releases both the Lab and the LCh meshes.
            if (e.Action == ContextChangeArg.ACTION.LAB_MESH)
            {
                contextCieLab3D.glControl.MakeCurrent();
                labMesh.Dispose();
            }
            if (e.Action == ContextChangeArg.ACTION.LAB_MESH)
            {
                contextCieLab3D.glControl.MakeCurrent();
                lchMesh.Dispose();
            }
            // Releases the sphere buffer held by the context.
            if (e.Action == ContextChangeArg.ACTION.SPHERE_BUFFER)
            {
                contextCieLab3D.glControl.MakeCurrent();
                contextCieLab3D.SphereBuffer.Dispose();
            }
        }
        #endregion

        #region IEngineOld implementation

        public void AddSelectionListener(SelectionChangedOld selectionHandler)
        {
            OnSelectionChangedOld += selectionHandler;
        }

        /// <summary>
        /// Copies the list into an array and forwards to the array overload.
        /// </summary>
        public void AddPoints(string key, IList<VertexV3F> verticeList, System.Drawing.Color color)
        {
            var vertices = new VertexV3F[verticeList.Count];
            int i = 0;
            foreach (var item in verticeList)
            {
                vertices[i++] = item;
            }
            AddPoints(key, vertices, color);
        }

        /// <summary>
        /// HasGraphicsContext is always true, so only endInit decides deferral. A deferred call
        /// overwrites an earlier one with the same key. After Init, an existing cloud under the key
        /// is replaced.
        /// </summary>
        public void AddPoints(string key, VertexV3F[] vertices, System.Drawing.Color color)
        {
            if (!endInit || !HasGraphicsContext)
            { // never mind, we saved the coordinates in the delay Dictionaries
                delayAddPointsVertex[key] = vertices;
                delayAddPointsColor[key] = color;
                return;
            }
            if (dictPointCloud.ContainsKey(key))
            {
                dictPointCloud.Remove(key);
            }
            dictPointCloud.Add(key, new ColorPointCloud3D(vertices, (Color4)color));
        }

        public void SetPointsColor(string key, System.Drawing.Color color)
        {
            ColorPointCloud3D cloud;
            if (dictPointCloud.TryGetValue(key, out cloud))
            {
                cloud.Color = (Color4)color;
            }
        }

        /// <summary>
        /// Returns Color.Empty for an unknown key.
        /// </summary>
        public System.Drawing.Color GetPointsColor(string key)
        {
            ColorPointCloud3D cloud;
            if (dictPointCloud.TryGetValue(key, out cloud))
            {
                return (System.Drawing.Color)cloud.Color;
            }
            return System.Drawing.Color.Empty;
        }

        public void SetLineColor(string key, System.Drawing.Color color)
        {
            LineStrip3D line;
            if (dictLine.TryGetValue(key, out line))
            {
                line.Color = (Color4)color;
            }
        }

        /// <summary>
        /// Deferral stores the list itself, not a copy, so changes made to it before Init are seen
        /// when Init replays the call.
        /// </summary>
        public void AddLine(string key, IList<VertexV3F> verticeList, System.Drawing.Color color)
        {
            if (!endInit || !HasGraphicsContext)
            { // never mind, we saved the coordinates in the delay Dictionaries
                delayAddLineVertex[key] = verticeList;
                delayAddLineColor[key] = color;
                return;
            }
            var vertices = new VertexV3F[verticeList.Count];
            int i = 0;
            foreach (var item in verticeList)
            {
                vertices[i++] = item;
            }
            AddLine(key, vertices, color);
        }

        /// <summary>
        /// Uses Dictionary.Add, so adding a key that already has a line throws ArgumentException;
        /// call DeleteLine first to replace a line. Init clears dictLine before it replays deferred
        /// lines.
        /// </summary>
        public void AddLine(string key, VertexV3F[] vertices, System.Drawing.Color color)
        {
            dictLine.Add(key, new LineStrip3D(vertices, (Color4)color));
        }

        public void DeleteLine(string key)
        {
            dictLine.Remove(key);
        }

        public void DeleteAllLines()
        {
            dictLine.Clear();
        }

        /// <summary>
        /// Also releases the sphere buffer held by the context.
        /// </summary>
        public void DeleteAllPoints()
        {
            dictPointCloud.Clear();
            contextCieLab3D.SphereBuffer.Dispose();
        }

        /// <summary>
        /// Samples a tolerance body around coordStd through Colordiff.GetLab3D and drops repeated
        /// vertices with a linear Contains check. The rest goes to AddGamut, and the method returns
        /// the extreme values of the sampled points. The extremes are returned even when AddGamut
        /// defers the hull or declines it.
        /// </summary>
        public float[] AddToleranceEllipsoid(string key, DELTA_TYPE deltaType, double[] k, VertexV3F coordStd, double tolerance, System.Drawing.Color color)
        {
            Coordinates coord = new Coordinates(coordStd.position.X, coordStd.position.Y, coordStd.position.Z, BandpassCorrectedState.NotCorrected);
            IList<double> lGamut, aGamut, bGamut;
            Colordiff.GetLab3D(deltaType,
                               k,
                               50,
                               coord,
                               tolerance,
                               out lGamut,
                               out aGamut,
                               out bGamut);
            IList<VertexV3F> points = new List<VertexV3F>();
            for (int i = 0; i < aGamut.Count; i++)
            {
                VertexV3F vertex = new VertexV3F((float)lGamut[i], (float)aGamut[i], (float)bGamut[i]);
                if (!points.Contains(vertex))
                    points.Add(vertex);
            }
            var vertices = VertexV3F.ToArray(points);
            AddGamut(key, VertexV3F.ToArray(vertices), color);
            return VertexV3F.CalculateExtremeValues(vertices);
        }

        public bool AddGamut(string key, IList<VertexV3F> verticeList, System.Drawing.Color color)
        {
            var vertices = new VertexV3F[verticeList.Count];
            int i = 0;
            foreach (var item in verticeList)
            {
                vertices[i++] = item;
            }
            return AddGamut(key, vertices, color);
        }

        /// <summary>
        /// Returns false when the call is deferred and also when there are four or fewer vertices.
        /// In the second case, a hull already stored under the key stays unchanged. Example: 4
        /// vertices give false and no triangulation; 5 vertices build the hull and give true.
        /// </summary>
        public bool AddGamut(string key, VertexV3F[] vertices, System.Drawing.Color color)
        {
            if (!endInit || !HasGraphicsContext)
            { // never mind, we saved the coordinates in the delay Dictionaries
                delayAddGamutVertex[key] = vertices;
                delayAddGamutColor[key] = color;
                return false;
            }
            bool result = vertices.Length > 4;
            if (result)
            { // only if we have more than 4 points the Delaunay algorithm works.
                var triangles = global::CIELab3D.ConvexHull.ConvexHull.GetTriangulatedHull(vertices);
                dictHull[key] = new ColorHull3D(triangles, (Color4)color);
            }
            return result;
        }

        /// <summary>
        /// Clears the string-keyed hulls and the string-keyed point clouds. Observable shapes are
        /// not touched.
        /// </summary>
        public void DeleteAllGamuts()
        {
            dictHull.Clear();
            dictPointCloud.Clear();
        }

        /// <summary>
        /// Indexes dictHull directly, so an unknown key throws KeyNotFoundException. The point
        /// cloud with the same key, if there is one, gets the same colour.
        /// </summary>
        public void SetGamutColor(string key, System.Drawing.Color color)
        {
            dictHull[key].Color = (Color4)color;
            ColorPointCloud3D cloud;
            if (dictPointCloud.TryGetValue(key, out cloud))
            {
                cloud.Color = (Color4)color;
            }
        }

        /// <summary>
        /// This setter and the three below index their dictionaries directly. They throw
        /// KeyNotFoundException for an unknown key, and for a key whose object is still only
        /// deferred before Init.
        /// </summary>
        public void SetHullTrueColor(string key, bool value)
        {
            dictHull[key].UseTrueColor = value;
        }

        public void SetPointsTrueColor(string key, bool value)
        {
            dictPointCloud[key].UseTrueColor = value;
        }

        public void SetHullVisible(string key, bool value)
        {
            dictHull[key].Visible = value;
        }

        public void SetPointsVisible(string key, bool value)
        {
            dictPointCloud[key].Visible = value;
        }

        /// <summary>
        /// Removing a key that is missing is harmless for both dictionaries.
        /// </summary>
        public void DeleteGamut(string key)
        {
            dictHull.Remove(key);
            if (dictPointCloud.ContainsKey(key))
            {
                dictPointCloud.Remove(key);
            }
        }

        /// <summary>
        /// The largest of the three spans divided by the magnitude of the camera distance. Example:
        /// spans L 100, a 300, b 300 and a distance of 2 give 300 / 2 = 150.
        /// </summary>
        public float GetLargestSpan()
        {
            return Math.Max(Math.Max(contextCieLab3D.SpanA, contextCieLab3D.SpanB), contextCieLab3D.SpanL) / Math.Abs(Camera.Dist);
        }

        /// <summary>
        /// Sets the displayed Lab box and rebuilds every matrix derived from it. Each span is
        /// widened until its half is a whole number of ticks. Example: spanL 95 with TickL 10 gives
        /// 47.5 % 10 = 7.5, so spanL grows by 2·(10 − 7.5) = 5 to 100. It reads Scale and the ticks
        /// from the context, which is why SetScale and SetGridTick run it again with the stored
        /// spans.
        /// </summary>
        public void SetViewSegment(float spanL,
                                   float spanA,
                                   float spanB,
                                   float originL,
                                   float originA,
                                   float originB)
        {
            // A zero span is rejected before any context state is changed.
            if (spanL == 0.0 || spanA == 0.0 || spanB == 0.0)
            {
                throw new ApplicationException("SetViewSegment: span value cannot be zero!");
            }
            if (spanL / 2.0f % contextCieLab3D.TickL != 0)
            {
                spanL += 2.0f * (contextCieLab3D.TickL - spanL / 2.0f % contextCieLab3D.TickL);
            }

            if (spanA / 2.0f % contextCieLab3D.TickA != 0)
            {
                spanA += 2.0f * (contextCieLab3D.TickA - spanA / 2.0f % contextCieLab3D.TickA);
            }

            if (spanB / 2.0f % contextCieLab3D.TickB != 0)
            {
                spanB += 2.0f * (contextCieLab3D.TickB - spanB / 2.0f % contextCieLab3D.TickB);
            }
            
            contextCieLab3D.SpanL = spanL;
            contextCieLab3D.SpanA = spanA;
            contextCieLab3D.SpanB = spanB;
            contextCieLab3D.OriginL = originL;
            contextCieLab3D.OriginA = originA;
            contextCieLab3D.OriginB = originB;

            // 1. Translation
            // 2. Undistortion
            // 3. Scale
            // 4. Mapping to (aCIE, bCIE, lCIE)-coordinates (move b-axis to the front)

            // 2.
            Matrix4 T = Matrix4.CreateTranslation(-originA, -originL, originB);
            // 1.
            float span = Math.Max(Math.Max(spanA, spanB), spanL);
            // Uniform scale by the largest span, so the whole box fits a unit cube and keeps its
            // proportions; the next step combines the per-axis user scale from SetScale with it.
            // Example with the constructor values: span = max(300, 300, 100) = 300, so the factor
            // is 1/300.
            Matrix4 Scale = new Matrix4(
                1.0f / span, 0, 0, 0,
                0, 1.0f / span, 0, 0,
                0, 0, 1.0f / span, 0,
                0, 0, 0, 1
               );
            // 3.+1.
            Scale = Matrix4.Mult(contextCieLab3D.Scale, Scale);
            // 4.
            Matrix4 permut = new Matrix4(
                0, 1, 0, 0,
                1, 0, 0, 0,
                0, 0, -1, 0,
                0, 0, 0, 1
                );
            // 4.+3.+2.+1.
            contextCieLab3D.TransLab2Eye = Matrix4.Mult(permut, (Matrix4.Mult(T, Scale)));
            // With OpenTK's row-vector convention, the product applies permut first, then T, then
            // the scales. A vertex (L, a, b) becomes (a, L, −b), is shifted to (a − originA, L −
            // originL, −(b − originB)), and is then scaled. Example with origin (50, 0, 0) and
            // unit user scale: L 100, a 30, b 0 gives (30, 100, 0), then (30, 50, 0), then about
            // (0.1, 0.167, 0). The inverse maps eye points back to Lab.
            contextCieLab3D.TransLab2EyeInv = Matrix4.Invert(contextCieLab3D.TransLab2Eye);

            // Valid for 3 and 1
            Matrix4 LabGridScale = new Matrix4(
                spanA / span, 0, 0, 0,
                0, spanL / span, 0, 0,
                0, 0, spanB / span, 0,
                0, 0, 0, 1
                );
            // Grid box size relative to the largest span, in eye axis order (a, L, b), so a
            // shorter span gets a shorter grid axis. Example: spans 300, 100, 300 over 300 give 1,
            // 0.333, 1.
            LabGridScale = Matrix4.Mult(contextCieLab3D.Scale, LabGridScale);
            contextCieLab3D.LabGridScale = LabGridScale;
            contextCieLab3D.LabGridScaleInv = Matrix4.Invert(LabGridScale);

            // The LCh cylinder uses the larger of the a and b spans as its diameter, rounded up to
            // whole chroma ticks like the other spans. Example: 300 with TickC 15 has half 150, a
            // multiple of 15, so it stays 300.
            float LCHSpan = Math.Max(spanA, spanB);
            if (LCHSpan / 2.0f % contextCieLab3D.TickC != 0)
            {
                LCHSpan += 2.0f * (contextCieLab3D.TickC - LCHSpan / 2.0f % contextCieLab3D.TickC);
            }
            Matrix4 LCHGridScale = new Matrix4(
                LCHSpan / span, 0, 0, 0,
                0, spanL / span, 0, 0,
                0, 0, LCHSpan / span, 0,
                0, 0, 0, 1
            );
            LCHGridScale = Matrix4.Mult(contextCieLab3D.Scale, LCHGridScale);
            contextCieLab3D.LchGridScale = LCHGridScale;
            contextCieLab3D.LchGridScaleInv = Matrix4.Invert(LCHGridScale);

            // Square of the cylinder radius in normalised units: (300 / 300 / 2)² = 0.25 with the
            // constructor values.
            contextCieLab3D.LChRadiusSquare = (float)Math.Pow(LCHSpan / span / 2.0, 2.0);

            // Ticks per half axis: (int)(spanL / TickL) / 2, e.g. 100 / 10 = 10, then 10 / 2 = 5.
            // The rounding above makes span / tick an even count. GradNumTickH counts hue
            // divisions, e.g. 360 / 36 = 10; SetGridTick ensures GradH divides 360.
            contextCieLab3D.QuadrantNumTickL = (int)(spanL / contextCieLab3D.TickL) / 2;
            contextCieLab3D.QuadrantNumTickA = (int)(spanA / contextCieLab3D.TickA) / 2;
            contextCieLab3D.QuadrantNumTickB = (int)(spanB / contextCieLab3D.TickB) / 2;
            contextCieLab3D.QuadrantNumTickC = (int)(LCHSpan / contextCieLab3D.TickC) / 2;
            contextCieLab3D.GradNumTickH = (int)(360.0f / contextCieLab3D.GradH);


            // The meshes exist only after Init, and endInit is false while the constructor runs,
            // so this dispose is skipped there. Afterwards, the meshes built for the previous grid
            // are released.
            if (endInit)
            {
                labMesh.Dispose();
                lchMesh.Dispose();
            }
            // Reciprocals of the user scale factors, by which RenderPass multiplies the light half
            // vector. X takes the L factor (M22) and Y the a factor (M11).
            contextCieLab3D.UndistortionVector.X = 1.0f / contextCieLab3D.Scale.M22;
            contextCieLab3D.UndistortionVector.Y = 1.0f / contextCieLab3D.Scale.M11;
            contextCieLab3D.UndistortionVector.Z = 1.0f / contextCieLab3D.Scale.M33;

            // A new view box also resets panning to its origin.
            ResetPan();
        }

        /// <summary>
        /// h must divide 360 exactly: 36 gives 10 steps and 15 gives 24 steps, while 25 is rejected
        /// because 360 % 25 = 10. h = 0 gives NaN, which also fails the check. The stored spans are
        /// then run through SetViewSegment again so they are rounded to the new ticks.
        /// </summary>
        public void SetGridTick(float L,
                                float a,
                                float b,
                                float c,
                                float h)
        {
            if (360.0f % h != 0)
            {
                throw new ApplicationException("'360 mod h !=0'. 'h' should be chosen such that 'h*n=360' with 'n' beeing a natural number.");
            }
            contextCieLab3D.TickL = L;
            contextCieLab3D.TickA = a;
            contextCieLab3D.TickB = b;
            contextCieLab3D.TickC = c;
            contextCieLab3D.GradH = h;
            SetViewSegment(contextCieLab3D.SpanL,
                           contextCieLab3D.SpanA,
                           contextCieLab3D.SpanB,
                           contextCieLab3D.OriginL,
                           contextCieLab3D.OriginA,
                           contextCieLab3D.OriginB);
        }

        /// <summary>
        /// Scale is stored in eye axis order (a, L, b) to match the permuted coordinates. The
        /// matrices that depend on it are rebuilt by running SetViewSegment again with the stored
        /// spans and origin.
        /// </summary>
        public void SetScale(float scaleL,
                             float scaleA,
                             float scaleB)
        {
            contextCieLab3D.Scale = new Matrix4(
                scaleA, 0, 0, 0,
                0, scaleL, 0, 0,
                0, 0, scaleB, 0,
                0, 0, 0, 1
                );
            SetViewSegment(contextCieLab3D.SpanL,
                           contextCieLab3D.SpanA,
                           contextCieLab3D.SpanB,
                           contextCieLab3D.OriginL,
                           contextCieLab3D.OriginA,
                           contextCieLab3D.OriginB);
        }

        /// <summary>
        /// Moves the selection marker to the given position. Deferred calls are replayed in call
        /// order.
        /// </summary>
        public void SetSelection(VertexV3F bla)
        {
            if (!endInit || !HasGraphicsContext)
            { // never mind, we saved the coordinates in the delay Dictionaries
                delaySetSelectionVertex.Add(bla);
                return;
            }
            SelectedPoint = new Vector3(bla.position.X, bla.position.Y, bla.position.Z);
            selection.UpdateSelction(SelectedPoint);
        }

        /// <summary>
        /// Selects the first vertex of the string-keyed cloud. An unknown key changes nothing.
        /// </summary>
        public void SetSelection(string key)
        {
            if (!endInit || !HasGraphicsContext)
            { // never mind, we saved the coordinates in the delay Dictionaries
                delaySetSelectionString.Add(key);
            }
            if (dictPointCloud.TryGetValue(key, out ColorPointCloud3D cloud))
            {
                SetSelection(cloud.Vertices[0]);
            }
        }
        /// <summary>
        /// Replaces all selections with the one point. A list without an observable cloud leaves
        /// the selections as they are.
        /// </summary>
        public void SetSelection(IObservableList<VertexV3F> cloud, int index)
        {
            if (!endInit)
                return; // we have nothing to do if we have no context
            if (dictObservablePointCloud.TryGetValue(cloud, out ColorPointCloud3D foundCloud))
            {
                contextCieLab3D.Selections = new List<SelectedPoint>();
                contextCieLab3D.Selections.Add(new SelectedPoint(foundCloud, index));
            }
        }
        /// <summary>
        /// Replaces all selections with one entry. PickPoint uses this for every hit.
        /// </summary>
        public void SetSelection(ColorPointCloud3D cloud, int index)
        {
            if (!endInit)
                return; // we have nothing to do if we have no context
            contextCieLab3D.Selections = new List<SelectedPoint>(1)
                {   new SelectedPoint(cloud, index)};
        }
        /// <summary>
        /// Appends to the selections without checking endInit. The dictionary indexer throws
        /// KeyNotFoundException when the list has no observable cloud.
        /// </summary>
        public void AddMultiSelection(IObservableList<VertexV3F> cloud, int index)
        {
            if (contextCieLab3D.Selections == null)
                contextCieLab3D.Selections = new List<SelectedPoint>();
            contextCieLab3D.Selections.Add(new SelectedPoint(dictObservablePointCloud[cloud], index));
        }

        /// <summary>
        /// Clears all selections, moves SelectedPoint to the view origin and redraws.
        /// </summary>
        public void RemoveSelection()
        {
            contextCieLab3D.Selections = null;
            SelectedPoint = new Vector3(contextCieLab3D.OriginL,
                                                    contextCieLab3D.OriginA,
                                                    contextCieLab3D.OriginB);
            Render();
        }

        /// <summary>
        /// Captures the last displayed frame from the front buffer into a 24-bit bitmap. GL's Bgr
        /// byte order matches the order GDI+ uses for Format24bppRgb. GL rows run bottom-up, so the
        /// image is flipped vertically. MakeCurrent runs before the endInit check. Returns null
        /// before Init; the caller owns the returned bitmap.
        /// </summary>
        public Bitmap GetScreenshot()
        {
            contextCieLab3D.glControl.MakeCurrent();
            if (!endInit)
            {
                return null;
            }
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
            GL.ReadBuffer(ReadBufferMode.Front);
            
            Bitmap bmp = new(contextCieLab3D.glControl.ClientSize.Width, contextCieLab3D.glControl.ClientSize.Height);
            BitmapData data = bmp.LockBits(
                new System.Drawing.Rectangle(0, 0, contextCieLab3D.glControl.ClientSize.Width, contextCieLab3D.glControl.ClientSize.Height),
                System.Drawing.Imaging.ImageLockMode.WriteOnly,
                System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            GL.ReadPixels(0, 0, contextCieLab3D.glControl.ClientSize.Width, contextCieLab3D.glControl.ClientSize.Height, OpenTK.Graphics.OpenGL.PixelFormat.Bgr, PixelType.UnsignedByte, data.Scan0);
            bmp.UnlockBits(data);
            bmp.RotateFlip(RotateFlipType.RotateNoneFlipY);
            return bmp;

        }

        #endregion

        #region IEngineNew implementation

        /// <summary>
        /// Explicit implementation that exposes the same Camera through the base interface type.
        /// </summary>
        Base.ICamera IEngineNew.Camera => Camera;

        /// <summary>
        /// Raised by both EndPickPoint overloads after a successful pick, with selectedCloudKey.
        /// </summary>
        public event SelectionChangedOld OnSelectionChangedOld;

        /// <summary>
        /// Records the mouse-down position; the matching EndPickPoint decides whether it was a
        /// click.
        /// </summary>
        public void StartPickPoint(int x, int y)
        {
            this.pickX = x;
            this.pickY = y;
            this.pickingInProgress = true;
        }

        /// <summary>
        /// Picks only when the release position equals the press position, so any drag (press at
        /// 10,20 and release at 10,21) picks nothing. PickPoint overwrites the back buffer with its
        /// index colours, so Render runs afterwards to draw the scene again. Returns true when a
        /// vertex was hit.
        /// </summary>
        public bool EndPickPoint(int x, int y)
        {
            if (!endInit)
            {
                return false; // we have nothing to do if we have no context
            }
            bool result = false;
            if ((this.pickX == x) &&
                (this.pickY == y))
            {
                Vector3 pos = PickPoint(x, y);
                if (pos.X != -1.0)
                {
                    SelectedPoint = pos;
                    selection.UpdateSelction(pos);
                    OnSelectionChangedOld?.Invoke(this, selectedCloudKey);
                    result = true;
                }
            }
            Render();
            this.pickingInProgress = false;
            return result;
        }

        /// <summary>
        /// Picks at the stored press position when a pick is pending. Unlike the other overload, it
        /// does not call Render itself.
        /// </summary>
        public bool EndPickPoint()
        {
            if (!endInit)
            {
                return false; // we have nothing to do if we have no context
            }
            bool result = false;
            if (!pickingInProgress)
            {
                return false;
            }
            Vector3 pos = PickPoint(this.pickX, this.pickY);
            if (pos.X != -1.0)
            {
                SelectedPoint = pos;
                selection.UpdateSelction(pos);
                OnSelectionChangedOld?.Invoke(this, selectedCloudKey);
                result = true;
            }
            this.pickingInProgress = false;
            return result;
        }

        /// <summary>
        /// Cancels a pending pick, so the parameterless EndPickPoint returns false.
        /// </summary>
        public void StopPicking()
        {
            this.pickingInProgress = false;
        }

        /// <summary>
        /// Clears to transparent and lets each cloud draw its vertices in colours that encode a
        /// running index; counter carries the next index from one cloud to the next. It then reads
        /// the one pixel under the cursor from the back buffer and turns the colour back into an
        /// index. Nothing is swapped to the screen. Returns the hit position, or a vector with X =
        /// −1 when nothing was hit.
        /// </summary>
        private Vector3 PickPoint(int x, int y)
        {
            Vector3 pos = new Vector3();
            GL.ClearColor(Color4.Transparent);
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
            GL.Enable(EnableCap.VertexProgramPointSize);

            int counter = 0;

            // String-keyed clouds first, then observable ones. The index decoding below walks the
            // dictionaries in this same order, so the two orders must stay aligned.
            foreach (var cloud in dictPointCloud.Values)
            {
                try
                {
                    contextCieLab3D.glControl.MakeCurrent();
                    cloud.ColorPickRender(contextCieLab3D, ref counter);
                }
                catch (Exception e)
                {
                    if (!reportedClickException) // if it's the same, we tell it only once
                    {
                        reportedClickException = true;
                        Log.Error("Exception while Colorpick rendering (non observable cloud). Exception: " + e);
                    }
                }
            }
            foreach (var cloud in dictObservablePointCloud.Values)
            {
                try
                {
                    contextCieLab3D.glControl.MakeCurrent();
                    cloud.ColorPickRender(contextCieLab3D, ref counter);
                }
                catch (Exception e)
                {
                    if (!reportedClickException) // if it's the same, we tell it only once
                    {
                        reportedClickException = true; 
                        Log.Error("Exception while Colorpick rendering (observable cloud). Exception: " + e);
                    }
                }
            }
            GL.Disable(EnableCap.VertexProgramPointSize);
            
            // Restores the background colour, which was replaced above for the transparent pick
            // clear.
            GL.ClearColor(contextCieLab3D.BackgroundColor);

            byte[] pixel = new byte[4];
            GL.ReadBuffer(ReadBufferMode.Back);
            // WinForms y grows downward while GL window coordinates start at the bottom, hence
            // Height − y.
            GL.ReadPixels(x, contextCieLab3D.glControl.Height - y, 1, 1, OpenTK.Graphics.OpenGL.PixelFormat.Rgba, PixelType.UnsignedByte, pixel);

            // pick the color of the pixel we clicked
            // the first three bytes are the the clicked channel a of the colorpick texture
            // exactly what we want to have. To retrieve the index, we have
            // to multiply with 255 and add the next channel shifted by 8 bit and so on

            // index is 3 bytes max, so the next byte of pixel is the 
            // alpha channel set in the ColorTicker shader. Alpha channel > 0 means, that
            // there are some objects on this pixel.
            if (pixel[3] == 255)
            {
                // Example: pixel bytes 5, 1, 0 decode to 5 + 256 = 261. Three bytes allow indices
                // up to 16,777,215 across all clouds together.
                int index = pixel[0] + (pixel[1] << 8) + (pixel[2] << 16);
                // Subtracts each cloud's vertex count until the index falls inside a cloud.
                // Example: clouds of 100 and 200 vertices and index 150: 150 ≥ 100, so 50 remains,
                // which is vertex 50 of the second cloud.
                foreach (KeyValuePair<string, ColorPointCloud3D> entry in dictPointCloud)
                {
                    if (index >= entry.Value.VerticesCount)
                    {
                        index -= entry.Value.VerticesCount;
                        continue;
                    }
                    pos = entry.Value.GetVertice(index);
                    selectedCloudKey = entry.Key;
                    SetSelection(entry.Value, index);
                    return pos;
                }
                foreach (KeyValuePair<IObservableList<VertexV3F>, ColorPointCloud3D> entry in dictObservablePointCloud)
                {
                    if (index >= entry.Value.VerticesCount)
                    {
                        index -= entry.Value.VerticesCount;
                        continue;
                    }
                    pos = entry.Value.GetVertice(index);
                    SetSelection(entry.Value, index);
                    // A hit in an observable cloud also raises OnSelectionChanged with the list,
                    // the index within that list and the position.
                    OnSelectionChanged?.Invoke(entry.Key, index, new VertexV3F(pos));
                    return pos;
                }

            }
            // X = −1 is the miss marker that both EndPickPoint overloads check.
            pos.X = -1.0f;
            return pos;
        }

        /// <summary>
        /// Starts a pan drag anchored at the given position.
        /// </summary>
        public void StartPan(int x, int y)
        {
            mousePanInProgress = true;
            mousePanStartX = x;
            mousePanStartY = y;
        }

        public void EndPan()
        {
            mousePanInProgress = false;
        }

        /// <summary>
        /// Each pixel of drag counts as 0.01 in clip units and is converted to model units through
        /// MvpInv. Screen y grows downward, so its sign is flipped. Example: dragging 50 pixels to
        /// the right adds 0.5 before the transform. The anchor then moves to the current position,
        /// so each call applies only the new movement.
        /// </summary>
        public void MousePan(int x, int y)
        {
            if (mousePanInProgress)
            {
                Camera.PanTranslation +=
                    new Vector4(
                        -(mousePanStartX - x) / 100.0f,
                        (mousePanStartY - y) / 100.0f,
                        0.0f,
                        0.0f) *
                    contextCieLab3D.MvpInv;
                mousePanStartX = x;
                mousePanStartY = y;
            }
        }

        /// <summary>
        /// Removes the screen-space pan and sets the Lab-space pan point to the view origin with w
        /// = 1.
        /// </summary>
        public void ResetPan()
        {
            Camera.PanTranslation = new Vector4(
                0.0f,
                0.0f,
                0.0f,
                1.0f);
            Camera.PanTranslationCieLab = new Vector4(
                contextCieLab3D.OriginL,
                contextCieLab3D.OriginA,
                contextCieLab3D.OriginB,
                1.0f);
        }

        /// <summary>
        /// Centres the camera on the selection. One selected point is used directly. Several points
        /// use the midpoints of their extreme values, computed as (min − max)/2 + max, so min 10
        /// and max 30 give 20. With no selection list, SelectedPoint is used. Redraws afterwards.
        /// </summary>
        public void PanSelectedPoint()
        {
            if (contextCieLab3D.Selections != null)
            {
                if (contextCieLab3D.Selections.Count == 1)
                {
                    Camera.CenterL = contextCieLab3D.Selections[0].Vertex.position.X;
                    Camera.CenterA = contextCieLab3D.Selections[0].Vertex.position.Y;
                    Camera.CenterB = contextCieLab3D.Selections[0].Vertex.position.Z;
                }
                else if (contextCieLab3D.Selections.Count > 1)
                {
                    List<VertexV3F> points = new List<VertexV3F>();
                    foreach (var selection in contextCieLab3D.Selections)
                    {
                        points.Add(selection.Vertex);
                    }
                    // CalculateExtremeValues returns six floats, read here as three minima
                    // followed by three maxima.
                    float[] extremumValues = VertexV3F.CalculateExtremeValues(points);
                    float minimumA = extremumValues[0];
                    float minimumL = extremumValues[1];
                    float minimumB = extremumValues[2];
                    float maximumA = extremumValues[3];
                    float maximumL = extremumValues[4];
                    float maximumB = extremumValues[5];
                    Camera.CenterL = (minimumA - maximumA) / 2.0f + maximumA;
                    Camera.CenterA = (minimumL - maximumL) / 2.0f + maximumL;
                    Camera.CenterB = (minimumB - maximumB) / 2.0f + maximumB;
                }
            }
            else
            {
                Camera.CenterL = SelectedPoint.X;
                Camera.CenterA = SelectedPoint.Y;
                Camera.CenterB = SelectedPoint.Z;
            }
            Render();
        }

        /// <summary>
        /// Records the starting y for MouseSmoothZoom.
        /// </summary>
        public void StartSmoothZoom(int y)
        {
            this.mouseSmoothZoom = true;
            this.mouseSmoothZoomY = y;
        }

        public void EndSmoothZoom()
        {
            this.mouseSmoothZoom = false;
        }

        /// <summary>
        /// Each pixel of upward mouse movement adds 0.001 to Camera.Dist, and downward movement
        /// subtracts it. Example: moving up 100 pixels adds 0.1.
        /// </summary>
        public void MouseSmoothZoom(int y)
        {
            if (mouseSmoothZoom)
            {
                Camera.Dist += (mouseSmoothZoomY - y) / 1000.0f;
                this.mouseSmoothZoomY = y;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// RenderPass sets this when any render category fails. Raising PropertyChanged lets
        /// listeners show the failure.
        /// </summary>
        public bool ErrorWhileRendering
        {
            get { return errorWhileRendering; }
            private set
            {
                this.errorWhileRendering = value;
                OnPropertyChanged(nameof(ErrorWhileRendering));
            }
        }

        /// <summary>
        /// Always true, so every '!endInit || !HasGraphicsContext' check comes down to !endInit.
        /// </summary>
        private bool HasGraphicsContext => true;



        /// <summary>
        /// BeginInit and EndInit only flip endInit. Init calls EndInit itself before it replays
        /// deferred calls.
        /// </summary>
        public void BeginInit()
        {
            endInit = false;
        }

        public void EndInit()
        {
            endInit = true;
        }

        /// <summary>
        /// Creates the context around the given control, then the camera, which ResetPan inside
        /// SetViewSegment needs. SetScale and SetGridTick each run SetViewSegment again with the
        /// context's stored spans. The final call sets the default box: L span 100, a and b spans
        /// 300, origin L 50, a 0, b 0.
        /// </summary>
        public Engine(OpenTK.GLControl.GLControl mainGlControl)
        {
            BeginInit();
            contextCieLab3D = new ContextCieLab3D(this);
            contextCieLab3D.glControl = mainGlControl;
            Camera = new Camera(contextCieLab3D);
            Camera.UseFreeRotation = contextCieLab3D.UseFreeRotation;
            Log = LogManager.GetLogger(typeof(Engine));

            SetScale(1.0f, 1.0f, 1.0f);
            SetGridTick(10, 10, 10, 15, 36);
            SetViewSegment(100, 300, 300, 50, 0, 0);


            minOpenGLVersion = new Version(2, 1);
        }

        /// <summary>
        /// Marks rendering as in progress and drops the control reference. Every later Render
        /// therefore returns at once, because nothing clears the flag again.
        /// </summary>
        public void BlockRendering()
        {
            rendering = true;
            contextCieLab3D.glControl = null;
        }

        /// <summary>
        /// Public redraw entry point. It returns early before Init and while a render is running,
        /// so a nested call, such as one from a handler fired during a render, is ignored.
        /// Exceptions from MakeCurrent or the render pass are swallowed, and the guard is reset
        /// afterwards in either case.
        /// </summary>
        public void Render()
        {
            if (!initialized)
                return; // we have nothing to do if we have no graphics context
            if (rendering)
                return; // there is no need to render if we are still in rendering
            rendering = true;
            try
            {
                contextCieLab3D.glControl.MakeCurrent();
                RenderPass();
            }
            catch (Exception)
            {
                // most probably a badAccessException while menu is open and the rendering process is still in progress. Not a big problem
            }
            rendering = false;
        }

        /// <summary>
        /// Renders one frame: it updates the viewport and builds the model-view-projection matrix
        /// and lighting vectors into the context. It then clears and draws background, hulls,
        /// points, selection, lines and captions in that order, each category in its own try block,
        /// and swaps buffers.
        /// </summary>
        private void RenderPass()
        {
            if (!endInit)
                return; // ignore the rendering call as the engine is not yet ready to do any job

            Resize();

            // Projection
            Matrix4 rot;
            Matrix4 proj;
            // Orthographic mode uses a fixed 2×2 box. Perspective uses a 45° vertical field of
            // view with the control's aspect ratio. Both clip between 0.1 and 300.
            Matrix4 view = contextCieLab3D.UseOrtho
                ? Matrix4.CreateOrthographic(2.0f, 2.0f, 0.1f, 300.0f)
                : Matrix4.CreatePerspectiveFieldOfView((float)Math.PI / 4.0f, viewRatio, 0.1f, 300.0f);

            // Moves the scene along z by Camera.Dist.
            Matrix4 cameraPos = Matrix4.CreateTranslation(0, 0, Camera.Dist);
            if (contextCieLab3D.UseFreeRotation)
            {
                float[] a;
                // Free rotation turns the trackball quaternion into a 16-float matrix, which is
                // copied row by row.
                Base.ThirdParty.Trackball.build_rotmatrix(
                    out a,
                    Camera.GetMCurQuat());
                rot = new Matrix4(
                    a[0], a[1], a[2], a[3],
                    a[4], a[5], a[6], a[7],
                    a[8], a[9], a[10], a[11],
                    a[12], a[13], a[14], a[15]);

                view = Matrix4.Mult(cameraPos, view);
                // Row-vector order: the model is rotated first, then moved by the camera distance,
                // then projected.
                proj = Matrix4.Mult(rot, view);

                contextCieLab3D.RotY = rot;
            }
            else
            {
                view = Matrix4.Mult(cameraPos, view);
                // Fixed rotation: because rotY is the left factor, phi about Y is applied first
                // and theta about X second. RotY is also stored on its own in the context.
                Matrix4 rotX = Matrix4.CreateRotationX(Camera.AngleTheta);
                Matrix4 rotY = Matrix4.CreateRotationY(Camera.AnglePhi);
                contextCieLab3D.RotY = rotY;
                rot = Matrix4.Mult(rotY, rotX);
                proj = Matrix4.Mult(rot, view);

            }

            // The pan is applied before everything else, shifting the model in its own
            // coordinates.
            proj = Matrix4.Mult(Matrix4.CreateTranslation(
                    Camera.PanTranslation.X,
                    Camera.PanTranslation.Y,
                    Camera.PanTranslation.Z)
                , proj);
            // transformation matrices
            contextCieLab3D.Mvp = proj;
            // MousePan uses MvpInv to turn screen drags into model offsets.
            contextCieLab3D.MvpInv = Matrix4.Invert(proj);
            contextCieLab3D.Rot = rot;
            contextCieLab3D.RotInv = Matrix4.Invert(rot);


            // adapt global light properties

            if (contextCieLab3D.LightMovesWithObserver)
            { // light comes from observer's positionc
                contextCieLab3D.Light.direction = Camera.Position;
            }
            else
            { // light comes from fixed position (hence model is rotated)
                contextCieLab3D.Light.direction = contextCieLab3D.DefaultLightDirection;
            }

            contextCieLab3D.Light.direction.Normalize();

            contextCieLab3D.EyeDir = Camera.Position;
            contextCieLab3D.EyeDir.Normalize();

            // Half vector between the eye and light directions. It is multiplied by the reciprocal
            // axis scales from SetViewSegment and then normalised.
            contextCieLab3D.Light.halfvector = contextCieLab3D.EyeDir + contextCieLab3D.Light.direction;
            contextCieLab3D.Light.halfvector.X *= contextCieLab3D.UndistortionVector.X;
            contextCieLab3D.Light.halfvector.Y *= contextCieLab3D.UndistortionVector.Y;
            contextCieLab3D.Light.halfvector.Z *= contextCieLab3D.UndistortionVector.Z;
            contextCieLab3D.Light.halfvector.Normalize();



            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);

            // Background grid objects: planes and cylinder first, then axes, wire frames and
            // meshes.
            if (!renderErrorBackground)
            {
                try
                {
                    labPlaneAb.Render(contextCieLab3D);
                    labPlaneLa.Render(contextCieLab3D);
                    labPlaneLb.Render(contextCieLab3D);
                    lchCylinder.Render(contextCieLab3D);
                    lchPlaneCh.Render(contextCieLab3D);

                    labAxis.Render(contextCieLab3D);

                    labWireFrame.Render(contextCieLab3D);
                    lchWireFrame.Render(contextCieLab3D);

                    labMesh.Render(contextCieLab3D);
                    lchMesh.Render(contextCieLab3D);
                }
                catch (Exception e)
                {
                    renderErrorBackground = true;
                    ErrorWhileRendering = true;
                    Log.Error("Exception while rendering background things (planes, cylinder, mesh, axis etc.). Exception: " + e);
                }
            }
            
            if (!renderErrorHulls)
            {
                // Hulls are drawn without writing depth, so points and lines drawn later are not
                // rejected by the depth test behind a hull surface. Each hull is drawn twice:
                // first with back faces culled, then with front faces culled.
                GL.DepthMask(false);
                GL.Enable(EnableCap.CullFace);
                GL.CullFace(TriangleFace.Back);

                try
                {
                    foreach (var hull in dictHull.Values)
                    {
                        hull.Render(contextCieLab3D);
                    }
                    foreach (var hull in dictObservableHull.Values)
                    {
                        hull.Render(contextCieLab3D);
                    }

                    GL.CullFace(TriangleFace.Front);
                    foreach (var hull in dictHull.Values)
                    {
                        hull.Render(contextCieLab3D);
                    }
                    foreach (var hull in dictObservableHull.Values)
                    {
                        hull.Render(contextCieLab3D);
                    }
                }
                catch (Exception e)
                {
                    renderErrorHulls = true;
                    ErrorWhileRendering = true;
                    GL.DepthMask(true);
                    GL.Disable(EnableCap.CullFace);
                    Log.Error("Exception while rendering hulls. Exception: " + e);
                }
                // Restores depth writes and disables face culling for everything drawn after the
                // hulls.
                GL.DepthMask(true);
                GL.Disable(EnableCap.CullFace);
            }

            if (!renderErrorPoints)
            {   

                try
                {
                    if (!contextCieLab3D.UseSpheres)
                    { // only if we do not use spheres we want alpha blending. Otherwise the points come out black.
                        GL.Enable(EnableCap.VertexProgramPointSize);
                        GL.Enable(EnableCap.Blend);
                        GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
                    }

                    // String-keyed clouds first, then observable ones, the same order PickPoint
                    // uses.
                    foreach (var cloud in dictPointCloud.Values)
                    {
                        cloud.Render(contextCieLab3D);
                    }
                    foreach (var cloud in dictObservablePointCloud.Values)
                    {
                        cloud.Render(contextCieLab3D);
                    }
                    if (!contextCieLab3D.UseSpheres)
                    { // only if we do not use spheres we want alpha blending. Otherwise the points come out black.
                        // Resets the blend factors and turns blending and program point size off
                        // again for the passes that follow.
                        GL.BlendFunc(BlendingFactor.OneMinusDstAlpha, BlendingFactor.Zero);
                        GL.Disable(EnableCap.Blend);
                        GL.Disable(EnableCap.VertexProgramPointSize);
                    }
                }
                catch (Exception e)
                {
                    renderErrorPoints = true;
                    ErrorWhileRendering = true;
                    Log.Error("Exception while rendering points. UseSpheres=" + contextCieLab3D.UseSpheres.ToString() + ". Exception: " + e);
                }
            }

            if(!renderErrorSelection)
            {
                try
                {
                    // Draws the marker at the last selected point.
                    selection.Render(contextCieLab3D);
                }
                catch (Exception e)
                {
                    renderErrorSelection = true;
                    ErrorWhileRendering = true;
                    Log.Error("Exception while rendering selection. Exception: " + e);
                }
            }
            if (!renderErrorLines)
            {
                try
                {
                    // String-keyed lines first, then the connecting lines of observable clouds.
                    foreach (LineStrip3D line in dictLine.Values)
                    {
                        line.Render(contextCieLab3D);
                    }
                    foreach (ColorPointCloud3DLines lines in dictObservableCloudLines.Values)
                    {
                        lines.Render(contextCieLab3D);
                    }
                }
                catch (Exception e)
                {
                    renderErrorLines = true;
                    ErrorWhileRendering = true;
                    Log.Error("Exception while rendering lines. Exception: " + e);
                }
            }

            // Captions are drawn only while ShowAxis is set; captionText exists only after Init
            // has run InitText.
            if (!renderErrorAcisCaption && contextCieLab3D.ShowAxis)
            {
                try
                {
                    foreach (var caption in captionText)
                    {
                        caption.Render(contextCieLab3D);
                    }
                }
                catch (Exception e)
                {
                    renderErrorAcisCaption = true;
                    ErrorWhileRendering = true;
                    Log.Error("Exception while rendering axis caption. Exception: " + e);
                }
            }

            // Shows the finished back buffer.
            contextCieLab3D.glControl.SwapBuffers();
        }

        /// <summary>
        /// Sets the caption size to 0.1×0.05 and the caption bitmap dimensions to 128×64. It then
        /// places five labels at the axis ends in eye space, where x = a, y = L and z = −b after
        /// the permutation in SetViewSegment; that is why +b* sits at z = −0.7.
        /// </summary>
        private void InitText()
        {
            contextCieLab3D.TxtCaptionWidth = 0.1f;
            contextCieLab3D.TxtCaptionHeight = 0.05f;
            contextCieLab3D.TxtCaptionBmpWidth = 128;
            contextCieLab3D.TxtCaptionBmpHeight = 64;

            int idx = 0;
            captionText = new CaptionText3D[5];
            captionText[idx++] = new CaptionText3D(new VertexV3F(-.7f, 0, 0), "-a*", contextCieLab3D);
            captionText[idx++] = new CaptionText3D(new VertexV3F(.7f, 0, 0), "+a*", contextCieLab3D);
            captionText[idx++] = new CaptionText3D(new VertexV3F(0, 0, -.7f), "+b*", contextCieLab3D);
            captionText[idx++] = new CaptionText3D(new VertexV3F(0, 0, .7f), "-b*", contextCieLab3D);
            captionText[idx] = new CaptionText3D(new VertexV3F(0, .65f, 0), "L*", contextCieLab3D);
        }

        /// <summary>
        /// Adds one red point at L 50, a 0, b 0 under the key "singlePoint", sets the sphere size
        /// to 5 and redraws.
        /// </summary>
        public void InitTesting()
        {
            VertexV3F[] hallpoints = new VertexV3F[1];

            hallpoints[0] = new VertexV3F(50, 0, 0);
            AddPoints("singlePoint", hallpoints, System.Drawing.Color.Red);
            Vector3 center = new Vector3(50, 0, 0); 
            int lenght = 1000;
            VertexV3F[] vertices = new VertexV3F[lenght];
            float min = -40;
            float max = 40;

            Random random = new Random();
            for (int i = 0; i < lenght; i++)
            {
                vertices[i].position = center + new Vector3(
                    (float)(random.NextDouble() * (max-min)) + min,
                    (float)(random.NextDouble() * (max - min)) + min,
                    (float)(random.NextDouble() * (max - min)) + min
                    );
            }
            contextCieLab3D.SphereSize = 5;

            Render();
        }

        /// <summary>
        /// Runs at the start of every frame, so the viewport and the aspect ratio follow the
        /// control's current client size.
        /// </summary>
        private void Resize()
        {
            if (!endInit)
            {
                return; // we are not initialized yet.
            }
            contextCieLab3D.glControl.MakeCurrent();
            viewRatio = (float)contextCieLab3D.glControl.ClientSize.Width / (float)contextCieLab3D.glControl.ClientSize.Height;
            GL.Viewport(0, 0, contextCieLab3D.glControl.ClientSize.Width, contextCieLab3D.glControl.ClientSize.Height);
        }


        /// <summary>
        /// Issues GL calls without calling MakeCurrent, so the control's context must already be
        /// current. It logs the driver strings, sets the viewport, checks the version, enables GL
        /// state and builds the background objects, caption text, light and sphere material. It
        /// then opens the gate with EndInit and replays every deferred call. Returns false and
        /// leaves the engine uninitialised when the version is below MinOpenGLVersion.
        /// </summary>
        public bool Init()
        {
            // Deferred lines are added again below with Dictionary.Add, which would throw if a key
            // were already present.
            dictLine.Clear();
            Log.Info("CIELab3D engine initialization. OpenGL Version: " + GL.GetString(StringName.Version) +
                " OpenGL Vendor: " + GL.GetString(StringName.Vendor) +
                "GLSL: " + GL.GetString(StringName.ShadingLanguageVersion));

            // ohne diese Zeilen funktioniert das im Debugmodus resizen nicht
            int x = 0;
            int y = 0;
            GL.Viewport(x, y, contextCieLab3D.glControl.ClientSize.Width, contextCieLab3D.glControl.ClientSize.Height);
            viewRatio = (float)contextCieLab3D.glControl.ClientSize.Width / (float)contextCieLab3D.glControl.ClientSize.Height;
            // Prüfe Glcontext und Gl Version


            var oglVersion = new Version(GL.GetString(StringName.Version).Split(' ')[0]);
            // The first space-separated token of the version string is parsed, e.g. "3.3.0" from a
            // string that continues with vendor text. Anything below 2.1 stops Init here, before
            // any object is created and while endInit is still false.
            if (oglVersion < minOpenGLVersion)
            {
                return false;
            }

            // Fixed state for the whole session: depth test, multisampling, line and point
            // smoothing, and polygon offset for filled polygons and points.
            GL.Enable(EnableCap.DepthTest);
            GL.Enable(EnableCap.Multisample);
            GL.Enable(EnableCap.LineSmooth);
            GL.Enable(EnableCap.PointSmooth);
            GL.Enable(EnableCap.PolygonOffsetFill);
            GL.Enable(EnableCap.PolygonOffsetPoint);

            // Every object below is created here, after the version check, so these objects exist
            // only when Init returns true.
            selection = new Renderer.Objects.PointSelection();
            labAxis = new LabAxis3D();
            labWireFrame = new LabWireFrame3D(); // Problem: Darf hier nicht sein, da HDC nicht stimmt!!!
            labMesh = new LabMesh3D(); // Can only show some intersecting planes.
            labPlaneAb = new LabPlaneAb3D();
            labPlaneLa = new LabPlaneLa3D();
            labPlaneLb = new LabPlaneLb3D();
            lchWireFrame = new LChWireFrame3D();
            lchMesh = new LChMesh3D();
            lchCylinder = new LChCylinder3D();
            lchPlaneCh = new LChPlaneCh3D();
            // Installs AdobeRgbMatrixInv from the static constructor as the context's inverse
            // colour matrix.
            contextCieLab3D.ColorMatrixInv = AdobeRgbMatrixInv;

            InitText();


            // enable light for CaptionText:
            contextCieLab3D.Light = new DirectionalLight();
            contextCieLab3D.Light.halfvector = new Vector4();
            contextCieLab3D.Light.ambient_color = new Color4(.5f, .5f, .3f, 1);
            contextCieLab3D.Light.diffuse_color = new Color4(.9f, .9f, .9f, 1);
            contextCieLab3D.Light.specular_color = new Color4(1, 1, 1, 1);

            // Default Colors for the spheres.
            contextCieLab3D.SphereMaterial = new MaterialProperties();
            contextCieLab3D.SphereMaterial.ambient_color = new Color4(.3f, .3f, .3f, 1);
            contextCieLab3D.SphereMaterial.diffuse_color = new Color4(.6f, .6f, .6f, 1);
            contextCieLab3D.SphereMaterial.specular_color = new Color4(1, 1, 1, 1);
            contextCieLab3D.SphereMaterial.specular_exponent = 60f;

            GL.ClearColor(contextCieLab3D.BackgroundColor);

            EndInit(); // so that the methods are executed properly with context

            initialized = true; // because of that, the next call of render should really render scene so that the delay dictionaries will all be considered

            // Replay order matters. Observable shapes come first, then their visibility, then
            // cloud lines (which need the clouds), then line lengths (which need the lines), then
            // the true-colour flags. After those come string-keyed points, lines and gamuts, and
            // last the selections, because a key selection needs its points to be added already.
            foreach (var hull in delayAddObservableHull.Keys)
            {
                AddObservableHull(hull, delayAddObservableHull[hull]);
            }
            foreach (var cloud in delayAddObservablePointCloud.Keys)
            {
                AddObservablePointCloud(cloud, delayAddObservablePointCloud[cloud]);
            }
            foreach (var line in delayAddObservableLine.Keys)
            {
                AddObservableLine(line, delayAddObservableLine[line]);
            }

            foreach (var hull in delaySetObservableHullVisibility.Keys)
            {
                SetObservableHullVisibility(hull, delaySetObservableHullVisibility[hull]);
            }
            foreach (var cloud in delaySetObservablePointCloudVisibility.Keys)
            {
                SetObservablePointCloudVisibility(cloud, delaySetObservablePointCloudVisibility[cloud]);
            }
            foreach (var line in delaySetObservableLineVisibility.Keys)
            {
                SetObservableLineVisibility(line, delaySetObservableLineVisibility[line]);
            }

            foreach (var cloud in delayAddCloudLine.Keys)
            {
                AddLinesToObservablePointCloud(cloud, delayAddCloudLine[cloud]);
            }

            foreach (var cloud in delaySetObservableCloudLineLenght.Keys)
            {
                SetPointCloudLineLength(cloud, delaySetObservableCloudLineLenght[cloud]);
            }

            foreach (var hull in delaySetObservableHullUseTrueColor.Keys)
            {
                SetObservableHullUseTrueColor(hull, delaySetObservableHullUseTrueColor[hull]);
            }

            foreach (var cloud in delaySetObservablePointCloudUseTrueColor.Keys)
            {
                SetObservablePointCloudUseTrueColor(cloud, delaySetObservablePointCloudUseTrueColor[cloud]);
            }

            foreach (var line in delayAddPointsVertex.Keys)
            {
                AddPoints(line, delayAddPointsVertex[line], delayAddPointsColor[line]);
            }

            foreach (var line in delayAddLineVertex.Keys)
            {
                AddLine(line, delayAddLineVertex[line], delayAddLineColor[line]);
            }

            foreach (var gamut in delayAddGamutVertex.Keys)
            {
                AddGamut(gamut, delayAddGamutVertex[gamut], delayAddGamutColor[gamut]);
            }

            foreach (var key in delaySetSelectionString)
            {
                SetSelection(key);
            }

            foreach (var point in delaySetSelectionVertex)
            {
                SetSelection(point);
            }
            return true;
        }
        #endregion
    }
}
