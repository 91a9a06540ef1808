/*
 * Holds the position, size and per-item limits of one tile in a gridster layout, along with the
 * view model and HTML template the tile shows. Every setter goes through SetValue with the
 * property's name, so watchers of the object are told about each change. The item owns its view
 * model: replacing that view model, or disposing the item, disposes the old one when it implements
 * IDisposable.
 */
using System;
using Selratia.Framework.SequentialGuids;
using ObriLin.Core;
using ObriLin.Core.Node;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.Gridster.Models
{
    public class GridsterItem : RamphastosObject, IDisposable
    {
        private string id;
        private int privateCols;
        private int privateRows;
        private int privateY;
        private int privateX;
        private Action privateInitCallback;
        private bool? privateDragEnabled;
        private bool? privateResizeEnabled;
        private bool? privateCompactEnabled;
        private int? privateMaxItemRows;
        private int? privateMinItemRows;
        private int? privateMaxItemCols;
        private int? privateMinItemCols;
        private int? privateMinItemArea;
        private int? privateMaxItemArea;
        private ColibriViewModel viewModel;
        private string templateHtml;

        /// <summary>
        /// Every item starts with an empty view model, so ViewModel is not null right after
        /// construction. Its id is the text "id-" followed by a new sequential GUID, which gives
        /// each item a distinct Id.
        /// </summary>
        public GridsterItem()
        {
            ViewModel = new SelratiaEmptyViewModel();

            Id = "id-" + SequentialGuidCreator.NewGuid();
        }

        public string Id
        {
            get => id;
            set => this.SetValue(ref id, value, "Id");
        }
    
        /// <summary>
        /// cols and rows give the tile's size in grid cells, and x and y give its top-left cell.
        /// GridsterWidgetService reads these four values when it looks for free space.
        /// </summary>
        public int cols
        {
            get => privateCols;
            set => this.SetValue(ref privateCols, value, "cols");
        }

        public int rows
        {
            get => privateRows;
            set => this.SetValue(ref privateRows, value, "rows");
        }
    
        public int y
        {
            get => privateY;
            set => this.SetValue(ref privateY, value, "y");
        }
    
        public int x
        {
            get => privateX;
            set => this.SetValue(ref privateX, value, "x");
        }
    
        public Action initCallback
        {
            get => privateInitCallback;
            set => this.SetValue(ref privateInitCallback, value, "initCallback");
        }
    
        /// <summary>
        /// These are nullable, so an item can leave the flags unset instead of forcing true or
        /// false.
        /// </summary>
        public bool? dragEnabled
        {
            get => privateDragEnabled;
            set => this.SetValue(ref privateDragEnabled, value, "dragEnabled");
        }
    
        public bool? resizeEnabled
        {
            get => privateResizeEnabled;
            set => this.SetValue(ref privateResizeEnabled, value, "resizeEnabled");
        }
    
        public bool? compactEnabled
        {
            get => privateCompactEnabled;
            set => this.SetValue(ref privateCompactEnabled, value, "compactEnabled");
        }
    
        /// <summary>
        /// These are optional size limits in rows, columns and area; null leaves the limit unset on
        /// this item.
        /// </summary>
        public int? maxItemRows
        {
            get => privateMaxItemRows;
            set => this.SetValue(ref privateMaxItemRows, value, "maxItemRows");
        }
    
        public int? minItemRows
        {
            get => privateMinItemRows;
            set => this.SetValue(ref privateMinItemRows, value, "minItemRows");
        }
    
        public int? maxItemCols
        {
            get => privateMaxItemCols;
            set => this.SetValue(ref privateMaxItemCols, value, "maxItemCols");
        }
    
        public int? minItemCols
        {
            get => privateMinItemCols;
            set => this.SetValue(ref privateMinItemCols, value, "minItemCols");
        }
    
        public int? minItemArea
        {
            get => privateMinItemArea;
            set => this.SetValue(ref privateMinItemArea, value, "minItemArea");
        }
    
        public int? maxItemArea
        {
            get => privateMaxItemArea;
            set => this.SetValue(ref privateMaxItemArea, value, "maxItemArea");
        }
    
        public ColibriViewModel ViewModel
        {
            get => viewModel;
            set
            {
                // The old view model is disposed before a different one is stored, while assigning
                // the same instance again disposes nothing. Assigning null also disposes the old
                // view model and leaves the property null.
                if (!ReferenceEquals(viewModel, value)) (viewModel as IDisposable)?.Dispose();
                this.SetValue(ref viewModel, value, "ViewModel");
            }
        }
    
        public string TemplateHtml
        {
            get => templateHtml;
            set => this.SetValue(ref templateHtml, value, "TemplateHtml");
        }

        /// <summary>
        /// Disposes only the current view model, because earlier ones were already disposed when
        /// they were replaced.
        /// </summary>
        public void Dispose()
        {
            (this.ViewModel as IDisposable)?.Dispose();
        }
    }
}
