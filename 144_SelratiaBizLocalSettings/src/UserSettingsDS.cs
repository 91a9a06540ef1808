namespace Selratia.Biz.LocalSettings {
    using System;
    using System.CodeDom.Compiler;
    using System.Data;
    using System.Diagnostics;
    using System.Xml.Serialization;
    



    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class UserSettingsDS : global::System.Data.DataSet {
        /// <summary>
        ///Row event argument class.
        ///</summary>
        public partial class CSEOpticalDataChartConfigRowChangeEvent : EventArgs {
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public CSEOpticalDataChartConfigRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public partial class ColorantSetEditorRowChangeEvent : EventArgs {
            
            private ColorantSetEditorRow eventRow;
            
            private DataRowAction eventAction;
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public ColorantSetEditorRowChangeEvent(ColorantSetEditorRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public ColorantSetEditorRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public partial class ImageViewerRowChangeEvent : EventArgs {
            
            private ImageViewerRow eventRow;
            
            private DataRowAction eventAction;
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public ImageViewerRowChangeEvent(ImageViewerRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public ImageViewerRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public partial class CIELabChartConfigRowChangeEvent : EventArgs {
            
            private CIELabChartConfigRow eventRow;
            
            private DataRowAction eventAction;
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public CIELabChartConfigRowChangeEvent(CIELabChartConfigRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public CIELabChartConfigRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public partial class SampleExportImportRowChangeEvent : EventArgs {
            
            private SampleExportImportRow eventRow;
            
            private DataRowAction eventAction;
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public SampleExportImportRowChangeEvent(SampleExportImportRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public SampleExportImportRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public partial class QCJobExportImportRowChangeEvent : EventArgs {
            
            private QCJobExportImportRow eventRow;
            
            private DataRowAction eventAction;
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public QCJobExportImportRowChangeEvent(QCJobExportImportRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public QCJobExportImportRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public partial class TrendChartSettingsRowChangeEvent : EventArgs {
            
            private TrendChartSettingsRow eventRow;
            
            private DataRowAction eventAction;
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public TrendChartSettingsRowChangeEvent(TrendChartSettingsRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public TrendChartSettingsRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public partial class CIELabChart3DConfigRowChangeEvent : EventArgs {
            
            private CIELabChart3DConfigRow eventRow;
            
            private DataRowAction eventAction;
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public CIELabChart3DConfigRowChangeEvent(CIELabChart3DConfigRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public CIELabChart3DConfigRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public partial class GamutViewer3DConfigRowChangeEvent : EventArgs {
            
            private GamutViewer3DConfigRow eventRow;
            
            private DataRowAction eventAction;
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public GamutViewer3DConfigRowChangeEvent(GamutViewer3DConfigRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public GamutViewer3DConfigRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public partial class RecipeExportImportRowChangeEvent : EventArgs {
            
            private RecipeExportImportRow eventRow;
            
            private DataRowAction eventAction;
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public RecipeExportImportRowChangeEvent(RecipeExportImportRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public RecipeExportImportRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [DebuggerNonUserCode()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Represents the method that handles the <see cref="CIELabChart3DConfigRowChanged"/> events.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void CIELabChart3DConfigRowChangeEventHandler(object sender, CIELabChart3DConfigRowChangeEvent e);
        
        /// <summary>
        ///Represents the method that handles the <see cref="CIELabChartConfigRowChanged"/> events.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void CIELabChartConfigRowChangeEventHandler(object sender, CIELabChartConfigRowChangeEvent e);
        
        /// <summary>
        ///Represents the method that handles the <see cref="CMSpectrumChartConfigRowChanged"/> events.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void CMSpectrumChartConfigRowChangeEventHandler(object sender, CMSpectrumChartConfigRowChangeEvent e);
        
        /// <summary>
        ///Represents the method that handles the <see cref="CSEOpticalDataChartConfigRowChanged"/> events.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void CSEOpticalDataChartConfigRowChangeEventHandler(object sender, CSEOpticalDataChartConfigRowChangeEvent e);
        
        /// <summary>
        ///Represents the method that handles the <see cref="CSESpectrumChartConfigRowChanged"/> events.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void CSESpectrumChartConfigRowChangeEventHandler(object sender, CSESpectrumChartConfigRowChangeEvent e);
        
        /// <summary>
        ///Represents the method that handles the <see cref="ColorantSetEditorRowChanged"/> events.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void ColorantSetEditorRowChangeEventHandler(object sender, ColorantSetEditorRowChangeEvent e);
        
        /// <summary>
        ///Represents the method that handles the <see cref="EMeasRowChanged"/> events.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void EMeasRowChangeEventHandler(object sender, EMeasRowChangeEvent e);

        /// <summary>
        ///Represents the method that handles the <see cref="ExportImportRowChanged"/> events.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void ExportImportRowChangeEventHandler(object sender, ExportImportRowChangeEvent e);
        
        /// <summary>
        ///Represents the method that handles the <see cref="GamutViewer3DConfigRowChanged"/> events.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void GamutViewer3DConfigRowChangeEventHandler(object sender, GamutViewer3DConfigRowChangeEvent e);
        
        /// <summary>
        ///Represents the method that handles the <see cref="ImageViewerRowChanged"/> events.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void ImageViewerRowChangeEventHandler(object sender, ImageViewerRowChangeEvent e);

        /// <summary>
        ///Represents the method that handles the <see cref="MenuShortcutRowChanged"/> events.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void MenuShortcutRowChangeEventHandler(object sender, MenuShortcutRowChangeEvent e);
        
        /// <summary>
        ///Represents the method that handles the <see cref="PrintBuildingBlocksRowChanged"/> events.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void PrintBuildingBlocksRowChangeEventHandler(object sender, PrintBuildingBlocksRowChangeEvent e);
        
        /// <summary>
        ///Represents the method that handles the <see cref="PrintSettingsRowChanged"/> events.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void PrintSettingsRowChangeEventHandler(object sender, PrintSettingsRowChangeEvent e);
        
        /// <summary>
        ///Represents the method that handles the <see cref="QCJobExportImportRowChanged"/> events.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void QCJobExportImportRowChangeEventHandler(object sender, QCJobExportImportRowChangeEvent e);

        /// <summary>
        ///Represents the method that handles the <see cref="QCSettingsRowChanged"/> events.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void QCSettingsRowChangeEventHandler(object sender, QCSettingsRowChangeEvent e);
        
        /// <summary>
        ///Represents the method that handles the <see cref="RecipeEditRowChanged"/> events.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void RecipeEditRowChangeEventHandler(object sender, RecipeEditRowChangeEvent e);
        
        /// <summary>
        ///Represents the method that handles the <see cref="RecipeExportImportRowChanged"/> events.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void RecipeExportImportRowChangeEventHandler(object sender, RecipeExportImportRowChangeEvent e);
        
        /// <summary>
        ///Represents the method that handles the <see cref="RecipeSearchConfigurationRowChanged"/> events.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void RecipeSearchConfigurationRowChangeEventHandler(object sender, RecipeSearchConfigurationRowChangeEvent e);
        
        /// <summary>
        ///Represents the method that handles the <see cref="SampleDefaultsRowChanged"/> events.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void SampleDefaultsRowChangeEventHandler(object sender, SampleDefaultsRowChangeEvent e);

        /// <summary>
        ///Represents the method that handles the <see cref="SampleExportImportRowChanged"/> events.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void SampleExportImportRowChangeEventHandler(object sender, SampleExportImportRowChangeEvent e);
        
        /// <summary>
        ///Represents the method that handles the <see cref="TrendChartSettingsRowChanged"/> events.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void TrendChartSettingsRowChangeEventHandler(object sender, TrendChartSettingsRowChangeEvent e);
        
        /// <summary>
        ///Represents the method that handles the <see cref="UserRowChanged"/> events.
        ///</summary>
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void UserRowChangeEventHandler(object sender, UserRowChangeEvent e);
    }
}
