using OpenTK.Mathematics;
using System.Drawing;
using System.Collections.Generic;
using CIELab3D.ConvexHull;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Mosaic.CIELab3D
{
    /// <summary>
    /// Receives the sender and the string key of the selected group; both AddSelectionListener and
    /// OnSelectionChangedOld use this type.
    /// </summary>
    public delegate void SelectionChangedOld(object o, string key);

    /// <summary>
    /// Key-based API: each point group, line group and gamut is addressed by the string key given
    /// when it was added. Mouse navigation is split into Start, Mouse and End calls that go with
    /// mouse down, move and up.
    /// </summary>
    public interface IEngineOld
    {
        /// <summary>
        /// A second way to register a handler besides subscribing to OnSelectionChangedOld.
        /// </summary>
        void AddSelectionListener(SelectionChangedOld selectionHandler);

        /// <summary>
        /// Adds points to the display
        /// </summary>
        /// <param name="key">used to assign the display an ID</param>
        /// <param name="vertices">vertices to add</param>
        /// <param name="color">color of the points to add</param>
        void AddPoints(string key, IList<VertexV3F> vertices, Color color);

        /// <summary>
        /// Returns the color of the group of points
        /// </summary>
        /// <param name="key">group identifier</param>
        Color GetPointsColor(string key);

        /// <summary>
        /// Sets the color of the group of points.
        /// </summary>
        /// <param name="key">group indentifier</param>
        /// <param name="color">clolor of all points in the group, when not using trueColor</param>
        void SetPointsColor(string key, Color color);

        /// <summary>
        /// Sets the color of the lines
        /// </summary>
        /// <param name="key">line group identifier</param>
        /// <param name="color">color of the group</param>
        void SetLineColor(string key, Color color);

        /// <summary>
        /// Adds a line to the display
        /// </summary>
        /// <param name="key">group identifier</param>
        /// <param name="vertices">vertices representing the line</param>
        /// <param name="color">color of the line group</param>
        void AddLine(string key, IList<VertexV3F> vertices, Color color);

        /// <summary>
        /// Deletes the line group
        /// </summary>
        void DeleteLine(string key);

        /// <summary>
        /// Delete all lines
        /// </summary>
        void DeleteAllLines();

        /// <summary>
        /// Delete all points and gamuts
        /// </summary>
        void DeleteAllPoints();

        /// <summary>
        /// initializes the engine
        /// </summary>
        bool Init();

        /// <summary>
        /// Renders the scene
        /// </summary>
        void Render();

        event SelectionChangedOld OnSelectionChangedOld;

        /// <summary>
        /// Adds a tolerance ellipsoid
        /// </summary>
        float[] AddToleranceEllipsoid(string key, DELTA_TYPE deltaType, double[] k, VertexV3F coord, double tolerance, Color color);

        /// <summary>
        /// Adds a gamut hull as convex hull mesh 
        /// </summary>
        /// <param name="key">user provided id</param>
        /// <param name="vertices">array of vertices in the space</param>
        /// <param name="color">id</param>
        bool AddGamut(string key, VertexV3F[] vertices, Color color);
        /// <summary>
        /// Same as the array overload, but takes any IList of vertices.
        /// </summary>
        bool AddGamut(string key, IList<VertexV3F> verticeList, Color color);

        /// <summary>
        /// deletes a gamut or line or point given its key
        /// </summary>
        /// <param name="key">identifier of the gamut hull</param>
        void DeleteGamut(string key);

        /// <summary>
        /// DeleteAllPoints is documented to remove gamuts as well.
        /// </summary>
        void DeleteAllGamuts();

        /// <summary>
        /// Colour used while the hull's true-colour flag is off; SetHullTrueColor takes priority
        /// over it.
        /// </summary>
        void SetGamutColor(string key, Color color);

        /// <summary>
        /// If active, shows the actual color of the object.
        /// value has priority to color
        /// </summary>
        void SetHullTrueColor(string key, bool value);

        /// <summary>
        /// If active, shows the actual color of the object
        /// value has priority to color
        /// </summary>
        void SetPointsTrueColor(string key, bool value);

        void SetHullVisible(string key, bool value);
        void SetPointsVisible(string key, bool value);

        /// <summary>
        /// Set the points displaye view. Usefull when zooming in. A L of 100 spans 100 units
        /// with an origin at the center of the sphere. The point cloud is considered a circle in
        /// the middle of the ab plane.
        /// </summary>
        void SetViewSegment(float spanL, float spanA, float spanB, float originL, float originA, float originB);

        /// <summary>
        /// Grid spacing per axis: L, a and b for Lab; c and h for LCh.
        /// </summary>
        void SetGridTick(float L, float a, float b, float c, float h);
        /// <summary>
        /// Scale for the Lab axes only; there are no LCh counterparts.
        /// </summary>
        void SetScale(float scaleL, float scaleA, float scaleB);

        #region Old Selection
        /// <summary>
        /// Selects by coordinate; the overload below selects by key.
        /// </summary>
        void SetSelection(VertexV3F selection);

        /// <summary>
        /// Sets the selection to some point or the center of a gamut
        /// </summary>
        void SetSelection(string key);
        #endregion

        #region [Mouse Navigation]
        void ResetPan();

        /// <summary>
        /// Start the pan. Use for mouse down event
        /// </summary>
        /// <param name="x">x position of the mouse</param>
        /// <param name="y">y position of the mouse</param>
        void StartPan(int x, int y);

        /// <summary>
        /// Start a map zoom. Use for mouse down event. Zoom is done til the end of the
        /// process.
        /// </summary>
        /// <param name="y">y mouse position</param>
        void StartSmoothZoom(int y);

        /// <summary>
        /// Start a pick process. Use a mouse down event. pick works as an independent process, as it moves the line
        /// </summary>
        /// <param name="x"> mouse x position</param>
        /// <param name="y"> mouse y position</param>
        void StartPickPoint(int x, int y);

        /// <summary>
        /// end the pan. Use for the mouse up even
        /// </summary>
        void EndPan();

        /// <summary>
        /// end a map zoom. Use for mouse up event.
        /// </summary>
        void EndSmoothZoom();

        /// <summary>
        /// End of the selection operation
        /// for mouse up event. Select point here as well
        /// </summary>
        /// <param name="x">mouse x position</param>
        /// <param name="y">mouse y position</param>
        bool EndPickPoint(int x, int y);

        /// <summary>
        /// emd selection operation. For main up event. Engine stores mouse positions
        /// </summary>
        bool EndPickPoint();

        /// <summary>
        /// Stop picking operation. No point is selected
        /// </summary>
        void StopPicking();

        /// <summary>
        /// Perform the pan operation. Use for mouse move event
        /// </summary>
        /// <param name="x">mouse x position</param>
        /// <param name="y">mouse y position</param>
        void MousePan(int x, int y);

        /// <summary>
        /// Perform a smooth zoom. For mapping. For mouse mouse event
        /// </summary>
        /// <param name="y">mouse y position</param>
        void MouseSmoothZoom(int y);
        #endregion


        /// <summary>
        /// Concrete Base.Camera, unlike the ICamera of IEngineNew.
        /// </summary>
        Base.Camera Camera { get; }

        /// <summary>
        /// Viewer settings; BackgroundColor comes through IPublicSettings.
        /// </summary>
        IContext Context { get; }
    }
}
