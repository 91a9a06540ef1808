using System;
using System.Collections.Generic;
using NPlot;

namespace Selratia.NPlotPlus
{
    /// <summary>
    /// Points in a multi-point plot can be labeled and the labels
    /// can be arranged not to overlap. However, the label arrangement then occurs in relation to its
    /// neighbor point plots rather than merely among the points internally.
    /// </summary>
    public class PointPlotGroup
    {
        // Ephemeral bounding container
        // Based on NPlot PointPlot derivatives
        private readonly ISet<WeakReference> myPointPlots = new HashSet<WeakReference>();

        /// <summary>
        /// Weak references keep the group from holding plots alive. Adding the same plot twice
        /// stores two entries, but AllPointPlots merges them.
        /// </summary>
        public void Add(PointPlot pointPlot)
        {
            myPointPlots.Add(new WeakReference(pointPlot));
            // A membership change invalidates the cached centre.
            this.centerInitialized = false;
        }

        public void Clear()
        {
            myPointPlots.Clear();
            this.centerInitialized = false;
        }

        // Geometric center

        public PointD center;
        private bool centerInitialized;

        public void InitCenter()
        {
            // The cache is not cleared when plots are collected or their data changes.
            if (this.centerInitialized) return;

            double x = 0;
            double y = 0;

            // Compute the sum of all points
            foreach (PointPlot pointPlot in this.AllPointPlots)
            {
                PointD worldPoint = new SequenceAdapter(pointPlot.DataSource,
                    pointPlot.DataMember,
                    pointPlot.OrdinateData,
                    pointPlot.AbscissaData)[0];
                x += worldPoint.X;
                y += worldPoint.Y;
            }

            // Divide to yield the geometric center
            int count = this.AllPointPlots.Count;
            center.X = x / count;
            center.Y = y / count;

            this.centerInitialized = true;
        }

        // All point plots

        public ICollection<PointPlot> AllPointPlots
        {
            get
            {
                ISet<PointPlot> result = new HashSet<PointPlot>();
                foreach (WeakReference weakRef in myPointPlots)
                {
                    // Dead references are skipped but stay in the set until Clear.
                    if (weakRef.IsAlive)
                        result.Add((PointPlot) weakRef.Target);
                }

                return result;
            }
        }

        // Option: Self arrange labels

        private bool autoArrangeLabels = true;

        /// <summary>
        /// Defaults to true.
        /// </summary>
        public bool AutoArrangeLabels
        {
            get
            {
                return autoArrangeLabels;
            }
            set
            {
                autoArrangeLabels = value;
            }
        }
    }
}
