/*
 * Holds the data and display settings for a squares chart of library content and keeps one
 * selected index in sync with the application's selection. The constructor sets default sizes,
 * aspect limits and transition time. UpdateViewWithSelections maps incoming entities to the index
 * of the first matching data element, or -1. GetElement finds an element by oid. The link settings
 * accept values and discard them. Data elements are cast to ModelBase while iterating, so Data
 * must contain only that type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Events;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Selection;
using Selratia.Ui.Widgets.Common;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.LibraryContentSquaresChart.ViewModels
{
    public class LibraryContentSquaresViewModel : RamphastosViewModel, IUiWidgetSettings, IEntitiesSelectionModifier<ModelBase>, ISelectedEntitiesDisplayer<ModelBase>, IDataView
    {
        private IList data;
        private double minimalAspectRatio;
        private double maximalAspectRatio;
        private double minimalWidth;
        private int transitionDuration;
        private int legendWidth;
        private bool legend;
        private int selected;

        /// <summary>
        /// Defaults: aspect ratio between 1 and 5, minimal width 100, legend width 75, transition
        /// duration 250; Legend stays false and Selected stays 0.
        /// </summary>
        public LibraryContentSquaresViewModel()
        {
            MaximalAspectRatio = 5;
            MinimalAspectRatio = 1;
            MinimalWidth = 100;
            TransitionDuration = 250;
            LegendWidth = 75;
        }

        public IList Data
        {
            get { return data; }
            set { SetValue(ref data, value, "Data"); }
        }

        public double MinimalAspectRatio
        {
            get { return minimalAspectRatio; }
            set { SetValue(ref minimalAspectRatio, value, "MinimalAspectRatio"); }
        }

        public double MaximalAspectRatio
        {
            get { return maximalAspectRatio; }
            set { SetValue(ref maximalAspectRatio, value, "MaximalAspectRatio"); }
        }

        public double MinimalWidth
        {
            get { return minimalWidth; }
            set { SetValue(ref minimalWidth, value, "MinimalWidth"); }
        }

        public int TransitionDuration
        {
            get { return transitionDuration; }
            set { SetValue(ref transitionDuration, value, "TransitionDuration"); }
        }

        public int LegendWidth
        {
            get { return legendWidth; }
            set { SetValue(ref legendWidth, value, "LegendWidth"); }
        }

        public bool Legend
        {
            get { return legend; }
            set { SetValue(ref legend, value, "Legend"); }
        }

        public int Selected
        {
            get { return selected; }
            set { SetValue(ref selected, value, "Selected"); }
        }

        public event EntitiesSelectionUpdateEventHandler<ModelBase> EntitiesSelectionUpdateEvent;

        public void UpdateViewWithSelections(object source, IList<ModelBase> selectedEntities)
        {
            // Selections raised by this view model are ignored so it does not react to its own
            // changes.
            if (source == this)
            {
                return;
            }

            // With no data, nothing can be selected, so -1 marks no selection.
            if (this.data == null)
            {
                this.Selected = -1;

                return;
            }

            // The match follows data order, not selection order. For example, data [a, b, c] with
            // selected [c, b] sets Selected to 1, because b comes first in the data.
            var selectedOids = selectedEntities.Select(p => p.Oid).ToList();
            foreach (ModelBase dataElement in this.data)
            {
                if (selectedOids.Contains(dataElement.Oid))
                {
                    this.Selected = this.data.IndexOf(dataElement);
                    return;
                }
            }

            // Reached when no data element matches any selected oid, including an empty selection.
            this.Selected = -1;
        }

        public object GetElement(Guid oid)
        {
            if (Data == null)
            {
                return null;
            }

            // A linear scan that returns the first element with the oid, or null when none matches
            // or Data is null.
            foreach (ModelBase dataElement in Data)
            {
                if (dataElement.Oid == oid)
                {
                    return dataElement;
                }
            }

            return null;
        }

        public event DoubleClickEventHandler DoubleClick;

        public event DoubleClickOpenLinkEventHandler DoubleClickOpenLink;

        /// <summary>
        /// Write-only; assigned values are discarded.
        /// </summary>
        public string LinkCreatorExpression
        {
            // ReSharper disable once ValueParameterNotUsed
            set { }
        }

        /// <summary>
        /// Write-only like LinkCreatorExpression; assigned values are discarded.
        /// </summary>
        public string LinkTarget
        {
            // ReSharper disable once ValueParameterNotUsed
            set { }
        }
    }
}
