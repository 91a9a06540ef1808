/*
 * Drives the 3D view by registering observable vertex lists as hulls, point clouds or lines; each
 * later remove, visibility, color or true-color call names its target by passing the same list. It
 * also sets the view segment, grid ticks and axis scales, manages selection by cloud and index,
 * renders, and returns a screenshot bitmap.
 */
using Selratia.Framework.Interfaces;
using CIELab3D.ConvexHull;
using System.Drawing;

namespace Selratia.Mosaic.CIELab3D
{
    public interface IEngineNew
    {
        /// <summary>
        /// Takes a span and an origin for each of the L, a and b axes.
        /// </summary>
        void SetViewSegment(float spanL, float spanA, float spanB, float originL, float originA, float originB);
        void SetGridTick(float L, float a, float b, float c, float h);
        void SetScale(float scaleL, float scaleA, float scaleB);

        void AddObservableHull(IObservableList<VertexV3F> vertexList, Color color);
        void AddLinesToObservablePointCloud(IObservableList<VertexV3F> vertexList, int sequenceSize);
        void AddObservablePointCloud(IObservableList<VertexV3F> vertexList, Color color);
        void AddObservableLine(IObservableList<VertexV3F> vertexList, Color color);
        void RemoveObservableHull(IObservableList<VertexV3F> vertexList);
        void RemoveObservablePointCloud(IObservableList<VertexV3F> vertexList);
        void SetObservableHullVisibility(IObservableList<VertexV3F> vertexList, bool visible);
        void SetObservablePointCloudVisibility(IObservableList<VertexV3F> vertexList, bool visible);
        void SetHullColor(IObservableList<VertexV3F> vertexList, Color color);
        void SetObservableHullUseTrueColor(IObservableList<VertexV3F> vertexList, bool useTrueColor);
        void SetObservablePointCloudUseTrueColor(IObservableList<VertexV3F> vertexList, bool useTrueColor);
        void SetPointCloudColor(IObservableList<VertexV3F> vertexList, Color color);


        void SetPointCloudLineLength(IObservableList<VertexV3F> vertexList, int length);

        /// <summary>
        /// Listeners use the Engine.SelectionChanged delegate, not SelectionChangedOld.
        /// </summary>
        void AddSelectionChangedListener(Engine.SelectionChanged selectionHandler);
        void SetSelection(IObservableList<VertexV3F> cloud, int index);
        void AddMultiSelection(IObservableList<VertexV3F> cloud, int index);
        void RemoveSelection();
        void Render();
        Bitmap GetScreenshot();

        Base.ICamera Camera { get; }
        void PanSelectedPoint();
        void BlockRendering();
    }
}
