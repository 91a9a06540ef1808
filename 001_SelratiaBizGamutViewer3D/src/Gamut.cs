/*
 * Keeps one gamut's 3D display in step with an IEngineNew engine. The main point collection is
 * registered with the engine as both a hull and a point cloud. A separate multi-angle collection
 * is registered as a point cloud joined by lines. Each change to the main collection recomputes
 * the L, a and b extremes, whose setters rebuild a tab-separated summary string and raise
 * notifications. Visibility, true-color and color setters forward to the engine, and
 * ShowColorTravel swaps the main hull and cloud for the multi-angle cloud when the current slot is
 * multi-angle. Selected sample indexes are mirrored as engine selections and rebuilt after every
 * selection or mode change; Dispose removes the engine registrations.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Text;
using CIELab3D.ConvexHull;
using Selratia.BusinessObject;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Mosaic.CIELab3D;

namespace Selratia.Biz.GamutViewer3D {
    public class Gamut : NotifyImpl, IDisposable {
        readonly IEngineNew engine;
        /// <summary>
        /// Holds one point per sample. The same instance is the engine key for both the hull and
        /// the main point cloud, so both draw the same data.
        /// </summary>
        readonly ObservableCollectionSafe<VertexV3F> vertexCollectionPoints;
        /// <summary>
        /// Used in color-travel mode. RecreateSelection expects the angle points of each sample to
        /// sit together in sample order, n points per sample, where n is the current slot's angle
        /// count.
        /// </summary>
        readonly ObservableCollectionSafe<VertexV3F> vertexCollectionMultiAnglePoints;
        readonly List<ObservableCollectionSafe<VertexV3F>> listVertexCollectionLines;

        public ObservableCollectionSafe<VertexV3F> VertexCollectionPoints { get { return vertexCollectionPoints; } }
        public ObservableCollectionSafe<VertexV3F> VertexCollectionMultiAnglePoints { get { return vertexCollectionMultiAnglePoints; } }
        public List<ObservableCollectionSafe<VertexV3F>> ListVertexCollectionLines { get { return listVertexCollectionLines; } }
        ObservableCollectionSafe<SampleSelection> sampleSelection;
        public ObservableCollectionSafe<SampleSelection> SampleSelection { get { return sampleSelection; } set { sampleSelection = value; } }
        public ObservableCollectionSafe<SlotRepresentation> Slots { get; set; }
        public ObservableCollectionSafe<string> Geometries { get; set; }
        public ObservableCollectionSafe<string> Speculars { get; set; }
        public ObservableCollectionSafe<string> InstumentTypes { get; set; }
        public SlotRepresentation CurrentSlot { get; set; }
        
        /// <summary>
        /// Indexes of selected samples in vertexCollectionPoints. Any change to this collection
        /// rebuilds the engine selection through SelectedPointsListChanged.
        /// </summary>
        public ObservableCollectionSafe<int> SelectedPoints;

        string name;
        float maxL, maxA, maxB, minL, minA, minB;
        string labMinMaxInfoString;

        bool hullIsVisible;
        bool pointsAreVisible;

        bool trueColorHull;
        bool trueColorPoints;

        Color hullColor;
        Color pointsColor;
        
        string illuminant;
        int observer;
        int sequence;

        bool showColorTravel;

        int numSampleWithResults;

        /// <summary>
        /// Creates every collection first, because the color setters and engine registrations below
        /// use them as keys.
        /// </summary>
        public Gamut(IEngineNew engine, Color hullColor, Color pointsColor) {
            this.engine = engine;
            
            vertexCollectionPoints = new ObservableCollectionSafe<VertexV3F>();
            sampleSelection = new ObservableCollectionSafe<SampleSelection>();
            
            vertexCollectionMultiAnglePoints = new ObservableCollectionSafe<VertexV3F>();
            listVertexCollectionLines = new List<ObservableCollectionSafe<VertexV3F>>();
            Slots = new ObservableCollectionSafe<SlotRepresentation>();
            Geometries = new ObservableCollectionSafe<string>();
            Speculars = new ObservableCollectionSafe<string>();
            InstumentTypes = new ObservableCollectionSafe<string>();
            SelectedPoints = new ObservableCollectionSafe<int>();
            
            // These setters run before the collections are registered. They skip the engine call
            // when the given color equals the field's default value. The same colors are also
            // passed directly at registration below.
            HullColor = hullColor;
            PointsColor = pointsColor;

            engine.AddObservableHull(vertexCollectionPoints, hullColor);
            engine.AddObservablePointCloud(vertexCollectionPoints, pointsColor);
            engine.AddObservablePointCloud(vertexCollectionMultiAnglePoints, pointsColor);
            engine.AddLinesToObservablePointCloud(vertexCollectionMultiAnglePoints, 2);

            vertexCollectionPoints.CollectionChanged += VertexCollectionPointsCollectionChanged;
            SelectedPoints.CollectionChanged += SelectedPointsListChanged;
            
            sequence = 0;

            hullIsVisible = pointsAreVisible = true;

            showColorTravel = false;
            // Starts in normal mode, with the multi-angle cloud hidden and the hull in its flat
            // color. This matches the false defaults of showColorTravel and trueColorHull.
            engine.SetObservablePointCloudVisibility(vertexCollectionMultiAnglePoints, false);
            engine.SetObservableHullUseTrueColor(vertexCollectionPoints, false);
        }
        
        /// <summary>
        /// For the six extreme names, the summary string is rebuilt first, so the
        /// LabMinMaxInfoString notification is raised before the notification for the extreme that
        /// changed. One point-collection change can update all six extremes. The string may then be
        /// rebuilt up to six times, and the strings in between mix new and old values.
        /// </summary>
        protected virtual void Changed(string propertyName) {
            if (propertyName == "MaxL" || propertyName == "MinL" || propertyName == "MaxA" || propertyName == "MinA" || propertyName == "MaxB" || propertyName == "MinB") {
                UpdateLabMinMaxInfoString();
            }

            base.Changed(propertyName);
        }

        /// <summary>
        /// Builds three lines, one per axis, each value with two decimals in the current culture.
        /// For example, maxL 52.3456 and minL 10 give "Max L:\t52.35\tMin L:\t10.00".
        /// </summary>
        void UpdateLabMinMaxInfoString() {
            StringBuilder sb = new StringBuilder();
            sb.Append("Max L:\t");
            sb.Append(string.Format("{0:0.00}", maxL)); 
            sb.Append("\tMin L:\t");
            sb.Append(string.Format("{0:0.00}", minL));
            sb.Append(Environment.NewLine);
            sb.Append("Max A:\t");
            sb.Append(string.Format("{0:0.00}", maxA));
            sb.Append("\tMin A:\t");
            sb.Append(string.Format("{0:0.00}", minA));
            sb.Append(Environment.NewLine);
            sb.Append("Max B:\t");
            sb.Append(string.Format("{0:0.00}", maxB));
            sb.Append("\tMin B:\t");
            sb.Append(string.Format("{0:0.00}", minB));
            LabMinMaxInfoString = sb.ToString();
        }

        /// <summary>
        /// Scans the whole selection without stopping at the first hit and returns true if any
        /// entry has the given Oid. An empty selection gives false.
        /// </summary>
        public bool CheckSampleSelectionAlreadyInside(Guid oid) {
            bool alreadyInTabel = false;
            foreach (var selectedSample in sampleSelection) {
                if (selectedSample.Oid == oid) {
                    alreadyInTabel = true;
                }
            }
           
            return alreadyInTabel;
        }
        
        /// <summary>
        /// Clearing raises CollectionChanged, which rebuilds the engine selection as empty.
        /// </summary>
        public void RemoveSelection() {
            SelectedPoints.Clear();
        }

        /// <summary>
        /// Recomputes over the whole collection on every add, remove or reset. The returned array
        /// holds the maxima of L, a and b at indexes 0 to 2 and the minima at 3 to 5. Each setter
        /// notifies only if its value moved.
        /// </summary>
        void VertexCollectionPointsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            var valuesArray = VertexV3F.CalculateExtremeValues(vertexCollectionPoints);
            MaxL = valuesArray[0];
            MaxA = valuesArray[1];
            MaxB = valuesArray[2];

            MinL = valuesArray[3];
            MinA = valuesArray[4];
            MinB = valuesArray[5];
        }

        /// <summary>
        /// Write-only. ShowColorTravel restores this stored flag when leaving multi-angle mode.
        /// </summary>
        public bool HullIsVisible {
            set {
                hullIsVisible = value;
                engine.SetObservableHullVisibility(vertexCollectionPoints, value);
            }
        }

        /// <summary>
        /// Applies the value to whichever cloud is on display. CurrentSlot must be set whenever
        /// showColorTravel is true, because its IsMultiAngle is read here.
        /// </summary>
        public bool PointsAreVisible {
            set {
                pointsAreVisible = value;
                if (showColorTravel && CurrentSlot.IsMultiAngle)
                    engine.SetObservablePointCloudVisibility(vertexCollectionMultiAnglePoints, value);
                else engine.SetObservablePointCloudVisibility(vertexCollectionPoints, value);
            }
        }

        /// <summary>
        /// Ignores an unchanged value; otherwise it updates the engine and renders at once.
        /// </summary>
        public bool TrueColorHull {
            get { return trueColorHull; }
            set {
                if (trueColorHull == value) return;
                trueColorHull = value;
                engine.SetObservableHullUseTrueColor(vertexCollectionPoints, value);
                engine.Render();
            }
        }

        /// <summary>
        /// Only the main point cloud is switched; the multi-angle cloud keeps its color mode.
        /// </summary>
        public bool TrueColorPoints {
            get { return trueColorPoints; }
            set {
                if (trueColorPoints == value) return;
                trueColorPoints = value;
                engine.SetObservablePointCloudUseTrueColor(vertexCollectionPoints, value);
                engine.Render();
            }
        }

        /// <summary>
        /// The multi-angle cloud is recolored here and also in PointsColor, so it takes whichever
        /// of the two colors was set last.
        /// </summary>
        public Color HullColor {
            get { return hullColor; }
            set { 
                if (hullColor == value) return;
                hullColor = value;
                engine.SetHullColor(vertexCollectionPoints, value);
                engine.SetPointCloudColor(vertexCollectionMultiAnglePoints, value);
            }
        }

        public Color PointsColor {
            get { return pointsColor; }
            set { 
                if (pointsColor == value) return;
                pointsColor = value;
                engine.SetPointCloudColor(vertexCollectionPoints, value);
                engine.SetPointCloudColor(vertexCollectionMultiAnglePoints, value);
            }
        }

        /// <summary>
        /// Rebuilds the engine selection from the full list instead of applying only the added or
        /// removed items.
        /// </summary>
        void SelectedPointsListChanged(object sender, NotifyCollectionChangedEventArgs e) {
            engine.RemoveSelection();
            RecreateSelection();
        }
        
        /// <summary>
        /// In color travel on a multi-angle slot, each selected sample index expands to its n angle
        /// points, from n * index to n * index + n - 1. With 3 angles, index 2 selects points 6, 7
        /// and 8. Otherwise the index selects the sample's single point.
        /// </summary>
        void RecreateSelection() { // reused in ShowColorTravel Logic
            engine.RemoveSelection();
            foreach (int index in SelectedPoints) {
                if (showColorTravel && CurrentSlot.IsMultiAngle) {
                    var n = CurrentSlot.Angles.Count;
                    for (int i = 0; i < n; i++) {
                        engine.AddMultiSelection(vertexCollectionMultiAnglePoints, n * index + i);
                    }
                }
                else {
                    engine.AddMultiSelection(vertexCollectionPoints, index);
                }
            }
        }

        /// <summary>
        /// Goes straight to the engine without adding to SelectedPoints, so the next selection
        /// rebuild drops this point.
        /// </summary>
        public void AddMultiSelectionPoint(int id) {
            engine.AddMultiSelection(vertexCollectionPoints, id);
        }

        public string Name {
            get
            {
                return name;
            }
            set
            {
                if (value == name) return;
                name = value;
                Changed("Name");
            }
        }

        public int NumberOfSamples
        {
            get; set;
        }

        /// <summary>
        /// A value within 1e-7 of the stored one counts as unchanged and raises no notification.
        /// The other five extremes follow the same rule.
        /// </summary>
        public float MaxL {
            get { return maxL; }
            set {
                if (Math.Abs(value - maxL) < 0.0000001) return;
                maxL = value;
                Changed("MaxL");
            }
        }

        public float MaxA {
            get { return maxA; }
            set {
                if (Math.Abs(value - maxA) < 0.0000001) return;
                maxA = value;
                Changed("MaxA");
            }
        }

        public float MaxB {
            get { return maxB; }
            set {
                if (Math.Abs(value - maxB) < 0.0000001) return;
                maxB = value;
                Changed("MaxB");
            }
        }

        public float MinL
        {
            get
            {
                return minL;
            }
            set
            {
                if (Math.Abs(value - minL) < 0.0000001) return;
                minL = value;
                Changed("MinL");
            }
        }

        public float MinA
        {
            get
            {
                return minA;
            }
            set
            {
                if (Math.Abs(value - minA) < 0.0000001) return;
                minA = value;
                Changed("MinA");
            }
        }

        public float MinB
        {
            get
            {
                return minB;
            }
            set
            {
                if (Math.Abs(value - minB) < 0.0000001) return;
                minB = value;
                Changed("MinB");
            }
        }

        public string LabMinMaxInfoString
        {
            get
            {
                return labMinMaxInfoString;
            }
            set
            {
                if (value == labMinMaxInfoString) return;
                labMinMaxInfoString = value;
                Changed("LabMinMaxInfoString");
            }
        }

        /// <summary>
        /// Illuminant, Observer and Sequence only store their value and notify; nothing in this
        /// class recomputes points when they change.
        /// </summary>
        public string Illuminant
        {
            get
            {
                return illuminant;
            }
            set
            {
                if (value == illuminant) return;
                illuminant = value;
                Changed("Illuminant");
            }
        }

        public int Observer
        {
            get
            {
                return observer;
            }
            set
            {
                if (value == observer) return;
                observer = value;
                Changed("Observer");
            }
        }
        
        public int Sequence
        {
            get
            {
                return sequence;
            }
            set
            {
                if (value == sequence) return;
                sequence = value;
                Changed("Sequence");
            }
        }

        /// <summary>
        /// Has no unchanged-value check, so every set reapplies all three visibilities and rebuilds
        /// the selection. Entering multi-angle mode hides the main hull and cloud and shows the
        /// multi-angle cloud if points are visible. Any other case restores the stored hull and
        /// point flags and hides the multi-angle cloud. The rebuild is needed because selection
        /// indexes map differently in the two modes.
        /// </summary>
        public bool ShowColorTravel {
            get {
                return showColorTravel;
            }
            set {
                showColorTravel = value;
                if (showColorTravel && CurrentSlot.IsMultiAngle) {
                    engine.SetObservablePointCloudVisibility(vertexCollectionPoints, false);
                    engine.SetObservableHullVisibility(vertexCollectionPoints, false);
                    engine.SetObservablePointCloudVisibility(vertexCollectionMultiAnglePoints, pointsAreVisible);
                }
                else {
                    engine.SetObservablePointCloudVisibility(vertexCollectionPoints, pointsAreVisible);
                    engine.SetObservableHullVisibility(vertexCollectionPoints, hullIsVisible);
                    engine.SetObservablePointCloudVisibility(vertexCollectionMultiAnglePoints, false);
                }
                RecreateSelection();
            }
        }

        public int NumSampleWithResults {
            get { return numSampleWithResults; }
            set {
                if (value != numSampleWithResults) {
                    numSampleWithResults = value;
                    Changed("NumSampleWithResults");
                }
            }
        }

        /// <summary>
        /// Removes the hull and both point-cloud registrations made in the constructor.
        /// </summary>
        public void Dispose() {
            engine.RemoveObservableHull(vertexCollectionPoints);
            engine.RemoveObservablePointCloud(vertexCollectionPoints);
            engine.RemoveObservablePointCloud(vertexCollectionMultiAnglePoints);
        }

        /// <summary>
        /// Returns the index of the first entry equal to dropdownString under ordinal comparison,
        /// or inCaseNotFound if none matches. For ["A","B"] and "B" the result is 1.
        /// </summary>
        public static int GetPositionOfDropdownstringInList(IList<string> list, string dropdownString, int inCaseNotFound) {
            int i = 0;
            foreach (var s in list) {
                if (dropdownString == s) return i;
                i++;
            }
            return inCaseNotFound;
        }

        /// <summary>
        /// Returns the first match's index, or -1 (no selection in a combo box) for an empty list or no match.
        /// </summary>
        public static int GetPositionOfDropdownstringInList(IList<string> list, string dropdownString) {
            return GetPositionOfDropdownstringInList(list, dropdownString, -1);
        }
    }
}
