/*
 * Holds a report's layout settings in a typed ReportDS that is decompressed lazily from the
 * inherited Blob, and exposes them as properties that fall back to defaults when a column is null.
 * ReportRow and ReportStyleRow are created on first access when the dataset has none, and most
 * properties read and write through them, so even reading a property can add rows. Apply
 * compresses ReportDs into the Report column of the subclass's ReportDataSet and then compresses
 * that whole dataset into the settings row. Save stores the settings and then keeps, deletes or
 * adds image rows according to SelratiaImages and the inline image tags in header and footer
 * texts. HeaderFooterBlockImpl binds one text block row and its font row to each
 * REPORT_TEXT_POSITION and creates both on demand.
 */
using System;
using System.Collections.Generic;
using C5.Windows.Utils;
using System.Data;
using Selratia.Biz.Interfaces;
using Selratia.DataLayer;
using Selratia.Framework;
using Selratia.Framework.SequentialGuids;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Services.Compressors;
using Selratia.Services.Enumerations;

using System.Drawing;
using System.Linq;
using log4net;

namespace Selratia.BusinessObject
{
    /// <summary>
    /// Handles the creation of a report.
    /// </summary>
    public class ReportImpl : ReportSettingsImpl
    {
        #region Attributes
        
        /// <summary>
        /// Cached typed dataset. It stays null until ReportDs is first read, and the getter returns
        /// this same instance after that.
        /// </summary>
        private ReportDS reportDs;
        /// <summary>
        /// Cached first row of the Report table. ReportRow sets it, and the font getters read it
        /// directly once ReportRow has been touched.
        /// </summary>
        private ReportDS.ReportRow reportRow;
        private ReportDS.ReportStyleRow reportStyleRow;
        /// <summary>
        /// Rebuilt on every BordersRows read, so it only holds the snapshot from the latest call.
        /// </summary>
        private List<ReportDS.BordersRow> bordersRows;
        /// <summary>
        /// HTML-form color defaults that the color getters use when a column is null.
        /// </summary>
        private const string black = "#000000";
        private const string white = "#FFFFFF";
        /// <summary>
        /// Built lazily by HeaderFooterBlocks with one entry per REPORT_TEXT_POSITION value, and
        /// never rebuilt afterwards.
        /// </summary>
        private List<HeaderFooterBlockImpl> headerFooterBlocks;
     
        #endregion

        #region Events

        /// <summary>
        /// Raised by the MeasuringUnit setter after every assignment, whatever value was assigned.
        /// </summary>
        public event UnitChangedHandler UnitChanged;

        /// <summary>
        /// Invokes UnitChanged with this report as sender, and does nothing when no handler is
        /// attached.
        /// </summary>
        public virtual void OnUnitChanged( UnitChangedArgs e )
        {
            if( UnitChanged != null )
            {
                UnitChanged( this, e );
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new report.
        /// </summary>
        public ReportImpl( ReportTypeEnum reportType )
            : base( reportType )
        {
        }

        /// <summary>
        /// Creates a new report in a specific folder.
        /// </summary>
        public ReportImpl( Guid folderOID, ReportTypeEnum reportType )
            : base( folderOID, reportType )
        {
        }

        /// <summary>
        /// Creates a report from its report settings data.
        /// </summary>
        public ReportImpl( ReportSettingsDS reportSettingsDs )
            : base( reportSettingsDs )
        {
        }

        /// <summary>
        /// Creates a report of a specific type from its report settings data.
        /// </summary>
        public ReportImpl( ReportSettingsDS reportSettingsDs, ReportTypeEnum reportType )
            : base( reportSettingsDs, reportType )
        {
        }

        /// <summary>
        /// Creates a report from a specific report settings row.
        /// </summary>
        public ReportImpl( ReportSettingsDS reportSettingsDs, ReportSettingsDS.ReportSettingsRow reportSettingsRow )
            : base( reportSettingsDs, reportSettingsRow )
        {
        }

        /// <summary>
        /// Creates a report from a specific report settings row.
        /// </summary>
        public ReportImpl( ReportSettingsDS.ReportSettingsRow reportSettingsRow )
            : base( reportSettingsRow )
        {
        }

        /// <summary>
        /// Retrieves a report with a specific OID.
        /// </summary>
        public ReportImpl( Guid reportSettings_OID )
            : base( reportSettings_OID )
        {
        }

        /// <summary>
        /// Clone for a different instance.
        /// </summary>
        protected ReportImpl( ReportSettingsImpl reportSettingsImpl )
            : base( reportSettingsImpl )
        {
        }

        /// <summary>
        /// Parameterless constructor, needed for deserialisation.
        /// </summary>
        public ReportImpl()
        {
        }

        /// <summary>
        /// Creates a report from a compressed string.
        /// </summary>
        public ReportImpl( string compressedString, ReportTypeEnum reportType )
            : base( compressedString, reportType )
        {
        }

        #endregion

        #region Properties

        public ReportDS.ReportRow ReportRow
        {
            get
            {
                // On first access this picks row 0 of the Report table, or adds a new row when the
                // table is empty. Later calls return the cached row without looking at the table
                // again.
                if( reportRow == null )
                {
                    if( ReportDs.Report.Rows.Count <= 0 )
                    {
                        // The new row gets a fresh sequential GUID. The false and 0 placeholders
                        // passed here are replaced with nulls just below.
                        reportRow = ReportDs.Report.AddReportRow( SequentialGuidCreator.NewGuid(), false, null, null, false, null, null, false, null, null, null, null, null, null, null, false, 0M, 0M, 0M, 0M, 0M, 0M, 0, false );
                        // Nulling these columns makes the getters fall back to their defaults
                        // instead of reading the 0 and false placeholders. For example, MarginLeft
                        // then returns 78.74 rather than 0, and GroupByBuildingBlock returns true
                        // rather than false.
                        reportRow.SetGroupByBuildingBlockNull();
                        reportRow.SetHeaderSeparationLineNull();
                        reportRow.SetFooterSeparationLineNull();
                        reportRow.SetBlockFramesNull();
                        reportRow.SetMarginLeftNull();
                        reportRow.SetMarginRightNull();
                        reportRow.SetMarginTopNull();
                        reportRow.SetMarginBottomNull();
                        reportRow.SetWidthNull();
                        reportRow.SetHeightNull();
                        reportRow.SetMeasuringUnitNull();
                        reportRow.SetShowInactiveSamplesNull();
                    }
                    else
                    {
                        reportRow = (ReportDS.ReportRow)ReportDs.Report.Rows[ 0 ];
                    }
                }

                return reportRow;
            }
        }

        public MeasuringUnit MeasuringUnit
        {
            get
            {
                // A null unit column is read as millimetres, which is also the unit for a freshly
                // created row.
                if( ReportRow.IsMeasuringUnitNull() ) 
                {
                    return MeasuringUnit.MILLIMETER;
                }

                // Maps the stored code back to its MeasuringUnit instance.
                return MeasuringUnit.GetMeasuringUnitByCode( ReportRow.MeasuringUnit );
            }
            set
            {
                // Only INCH and MILLIMETER are written to the row. Any other value leaves the
                // stored code as it was, but the event below is still raised with that value.
                if( value == MeasuringUnit.INCH )
                {
                    ReportRow.MeasuringUnit = MeasuringUnit.INCH.Code;
                }
                else if( value == MeasuringUnit.MILLIMETER )
                {
                    ReportRow.MeasuringUnit = MeasuringUnit.MILLIMETER.Code;
                } 
                OnUnitChanged( new UnitChangedArgs( value ) );
            }
        }
            
        public ReportDS ReportDs
        {
            get
            {
                // The dataset is built once. An empty ReportDS is created and then replaced by the
                // decompressed report when the blob carries one.
                if( reportDs != null )
                {
                    return reportDs;
                }
                reportDs = new ReportDS();
                // Blob comes from the base settings class. A null blob leaves the empty ReportDS
                // in place.
                string blob = Blob;
                if( blob != null )
                {
                    // The blob decompresses to an outer DataSet. The report itself is a second
                    // compressed string in the Report column of that dataset's first row, the same
                    // column name Apply writes to.
                    DataSet ds = StreamCompressor.DeCompressToDataSet<DataSet>( blob );
                    if( ds.Tables.Count > 0 && ds.Tables[ 0 ].Rows.Count > 0 ) 
                    {
                        DataColumn column = ds.Tables[ 0 ].Columns[ "Report" ];
                        // A missing column or a DBNull value keeps the empty ReportDS, so the row
                        // getters will create default rows on first access.
                        if( column != null && !ds.Tables[ 0 ].Rows[ 0 ].IsNull( column ) )
                        {
                            reportDs = StreamCompressor.DeCompressToDataSet<ReportDS>( (string)ds.Tables[ 0 ].Rows[ 0 ][ column ] );
                        }
                    }
                }

                return reportDs;
            }
        }

        public ReportDS.ReportStyleRow ReportStyleRow
        {
            get
            {
                if( reportStyleRow == null )
                {
                    // As with ReportRow, the first ReportStyle row is used. If there is none, a
                    // row is added with every style column null, so each style color getter falls
                    // back to black or white.
                    if( ReportDs.ReportStyle.Rows.Count <= 0 )
                    {
                        reportStyleRow = ReportDs.ReportStyle.AddReportStyleRow( SequentialGuidCreator.NewGuid(), null, null, null, null, null, null, null, null );
                    }
                    else
                    {
                        reportStyleRow = (ReportDS.ReportStyleRow)ReportDs.ReportStyle.Rows[ 0 ];
                    }
                }

                return reportStyleRow;
            }
        }

        public List<ReportDS.BordersRow> BordersRows
        {
            get
            {
                // Copies the Borders rows into a new list on each read. Adding to or removing from
                // the returned list does not change the table.
                bordersRows = new List<ReportDS.BordersRow>();

                foreach( ReportDS.BordersRow bordersRow in ReportDs.Borders )
                {
                    bordersRows.Add( bordersRow );
                }

                return bordersRows;
            }
        }

        /// <summary>
        /// Gets/Sets whether a report contains a single or multiple building blocks per page.
        /// </summary>
        public bool GroupByBuildingBlock
        {
            get
            {
                // A null column counts as true, so a report without a stored value groups by
                // building block.
                return ReportRow.IsGroupByBuildingBlockNull() || ReportRow.GroupByBuildingBlock;
            }
            set
            {
                ReportRow.GroupByBuildingBlock = value;
            }
        }

        /// <summary>
        /// Gets/Sets whether a report shows inactive samples.
        /// </summary>
        public bool ShowInactiveSamples
        {
            get
            {
                // Unlike GroupByBuildingBlock, a null column here counts as false.
                return !ReportRow.IsShowInactiveSamplesNull() && ReportRow.ShowInactiveSamples;
            }
            set
            {
                ReportRow.ShowInactiveSamples = value;
            }
        }

        /// <summary>
        /// Gets the default font row.
        /// </summary>
        public ReportDS.FontRow DefaultFontRow
        {
            get
            {
                // Reading ReportRow first ensures ReportDs has been built, so the reportRow and
                // reportDs fields used directly below are already set.
                if( !ReportRow.IsDefault_Font_OIDNull() )
                {
                    // Returns whatever FindByFont_OID gives for the stored id. No default font row
                    // is created on this path.
                    return ReportDs.Font.FindByFont_OID( reportRow.Default_Font_OID );
                }
                
                // On the first read with no stored id, this adds an Arial 9 Regular font row and
                // records its OID on the report row. Later reads then find this same row instead
                // of adding another.
                ReportDS.FontRow fontRow = reportDs.Font.AddFontRow( SequentialGuidCreator.NewGuid(), "Arial", 9, "Regular" );
                ReportRow.Default_Font_OID = fontRow.Font_OID;

                return fontRow;
            }
        }

        /// <summary>
        /// Gets the Major Title font row.
        /// </summary>
        public ReportDS.FontRow MajorTitleFontRow
        {
            get
            {
                if( !ReportRow.IsMajorTitle_Font_OIDNull() )
                {
                    return ReportDs.Font.FindByFont_OID( reportRow.MajorTitle_Font_OID );
                }

                // The major title default is Arial 11 Bold. Its OID is stored on the row so later
                // reads return this row.
                ReportDS.FontRow fontRow = reportDs.Font.AddFontRow( SequentialGuidCreator.NewGuid(), "Arial", 11, "Bold" );
                ReportRow.MajorTitle_Font_OID = fontRow.Font_OID;

                return fontRow;
            }
        }

        /// <summary>
        /// Gets the Minor Title font row.
        /// </summary>
        public ReportDS.FontRow MinorTitleFontRow
        {
            get
            {
                if( !ReportRow.IsMinorTitle_Font_OIDNull() )
                {
                    return ReportDs.Font.FindByFont_OID( reportRow.MinorTitle_Font_OID );
                }

                // The minor title gets its own Arial 11 Bold row, separate from the major title
                // row even though the values match.
                ReportDS.FontRow fontRow = reportDs.Font.AddFontRow( SequentialGuidCreator.NewGuid(), "Arial", 11, "Bold" );
                ReportRow.MinorTitle_Font_OID = fontRow.Font_OID;

                return fontRow;
            }
        }

        #region Colors

        public Color HeaderForeground
        {
            get
            {
                // Colors are stored as HTML strings. Null header columns fall back to black text
                // on a white background.
                return ColorTranslator.FromHtml( ReportRow.IsHeaderForegroundColorNull() ? black : ReportRow.HeaderForegroundColor );
            }
            set
            {
                ReportRow.HeaderForegroundColor = ColorTranslator.ToHtml( value );
            }
        }

        public Color HeaderBackground
        {
            get
            {
                return ColorTranslator.FromHtml( ReportRow.IsHeaderBackgroundColorNull() ? white : ReportRow.HeaderBackgroundColor );
            }
            set
            {
                ReportRow.HeaderBackgroundColor = ColorTranslator.ToHtml( value );
            }
        }
        
        public Color FooterForeground
        {
            get
            {
                return ColorTranslator.FromHtml( ReportRow.IsFooterForegroundColorNull() ? black : ReportRow.FooterForegroundColor ); 
            }
            set
            {
                ReportRow.FooterForegroundColor = ColorTranslator.ToHtml( value );
            }
        }

        public Color FooterBackground
        {
            get
            {
                return ColorTranslator.FromHtml( ReportRow.IsFooterBackgroundColorNull() ? white : ReportRow.FooterBackgroundColor );
            }
            set
            {
                ReportRow.FooterBackgroundColor = ColorTranslator.ToHtml( value );
            }
        }

        public Color MajorTitleForeground
        {
            get
            {
                // Major title defaults are reversed from the other blocks: white text on a black
                // background.
                return ColorTranslator.FromHtml( ReportRow.IsMajorTitleForegroundColorNull() ? white : ReportRow.MajorTitleForegroundColor );
            }
            set
            {
                ReportRow.MajorTitleForegroundColor = ColorTranslator.ToHtml( value );
            }
        }

        public Color MajorTitleBackground
        {
            get
            {
                return ColorTranslator.FromHtml( ReportRow.IsMajorTitleBackgroundColorNull() ? black : ReportRow.MajorTitleBackgroundColor );
            }
            set
            {
                ReportRow.MajorTitleBackgroundColor = ColorTranslator.ToHtml( value );
            }
        }

        public Color MinorTitleForeground
        {
            get
            {
                return ColorTranslator.FromHtml( ReportRow.IsMinorTitleForegroundColorNull() ? black : ReportRow.MinorTitleForegroundColor );
            }
            set
            {
                ReportRow.MinorTitleForegroundColor = ColorTranslator.ToHtml( value );
            }
        }

        public Color MinorTitleBackground
        {
            get
            {
                return ColorTranslator.FromHtml( ReportRow.IsMinorTitleBackgroundColorNull() ? white : ReportRow.MinorTitleBackgroundColor );
            }
            set
            {
                ReportRow.MinorTitleBackgroundColor = ColorTranslator.ToHtml( value );
            }
        }

        #endregion

        #region Margins

        public decimal MarginLeft
        {
            get
            {
                if( !ReportRow.IsMarginLeftNull() )
                {
                    return ReportRow.MarginLeft;
                }
                // Default used while the column is null. The same value serves all four margins.
                return 78.74M;
            }
            set
            {
                ReportRow.MarginLeft = value;
            }
        }

        public decimal MarginRight
        {
            get
            {
                if( !ReportRow.IsMarginRightNull() )
                {
                    return ReportRow.MarginRight;
                }
                return 78.74M;
            }
            set
            {
                ReportRow.MarginRight = value;
            }
        }

        public decimal MarginTop
        {
            get
            {
                if( !ReportRow.IsMarginTopNull() )
                {
                    return ReportRow.MarginTop;
                }
                return 78.74M;
            }
            set
            {
                ReportRow.MarginTop = value;
            }
        }

        public decimal MarginBottom
        {
            get
            {
                if( !ReportRow.IsMarginBottomNull() )
                {
                    return ReportRow.MarginBottom;
                }
                return 78.74M;
            }
            set
            {
                ReportRow.MarginBottom = value;
            }
        }

        #endregion

        public bool HeaderSeparationLine
        {
            get
            {
                return ReportRow.IsHeaderSeparationLineNull() || ReportRow.HeaderSeparationLine;
            }
            set
            {
                ReportRow.HeaderSeparationLine = value;
            }
        }

        public bool FooterSeparationLine
        {
            get
            {
                return ReportRow.IsFooterSeparationLineNull() || ReportRow.FooterSeparationLine;
            }
            set
            {
                ReportRow.FooterSeparationLine = value;
            }
        }

        public bool BlockFrames
        {
            get
            {
                return ReportRow.IsBlockFramesNull() || ReportRow.BlockFrames;
            }
            set
            {
                ReportRow.BlockFrames = value;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
        public List<IBuildingBlock> BuildingBlockList
        {
            get
            {
                List<IBuildingBlock> buildingBlockList = new List<IBuildingBlock>();

                // Picks the full block list for the report type. A report type not matched here
                // leaves the list empty, so no missing rows are added below.
                if( ReportType == ReportTypeEnum.StandardReport ) 
                {
                    // ToList copies the shared collection, so appending ChangeLog below leaves
                    // that collection unchanged.
                    buildingBlockList = BuildingBlock.standardBuildingBlockCollection.ToList();
                    if( ColibriStatus.ChangeLogEnabled )
                    {
                        buildingBlockList.Add( BuildingBlock.ChangeLog );
                    }
                } 
                else if( ReportType == ReportTypeEnum.JobReport )
                {
                    buildingBlockList = BuildingBlock.qcBuildingBlockCollection.ToList();
                    if( ColibriStatus.ChangeLogEnabled )
                    {
                        buildingBlockList.Add( BuildingBlock.ChangeLog );
                    }
                }
                else if( ReportType == ReportTypeEnum.RecipeReport )
                {
                    // This branch assigns the collection itself rather than a copy.
                    buildingBlockList = BuildingBlock.recipeBuildingBlockCollection;
                }
                
                // Sometimes the building blocks for a certain report type are not in the report dataset
                // (this happens when a user updates to a brand new version of Selratia, and doesn't refresh his/her templates).
                // This fixes the problem.
                foreach( var block in buildingBlockList )
                {
                    // Stays true while no row carries this block's id. A matching row sets it to
                    // false and stops the scan.
                    bool exists = true;
                    foreach( DataRow row in ReportDs.BuildingBlock.Rows )
                    {
                        if( ((ReportDS.BuildingBlockRow)row).BuildingBlock == block.BuildingBlockId )
                        {
                            exists = false;
                            break;
                        }
                    }

                    if( exists )
                    {
                        // A block with no row is appended as visible, with 1 column and an Index
                        // equal to the current row count. For example, with 5 rows present it gets
                        // Index 5, so repeated calls add each missing block only once.
                        ReportDs.BuildingBlock.AddBuildingBlockRow( SequentialGuidCreator.NewGuid(), ReportRow, block.BuildingBlockId, ReportDs.BuildingBlock.Count, true, 1 );
                    }
                }

                ReportDs.BuildingBlock.DefaultView.Sort = "Index DESC";

                // Each table row becomes a BuildingBlock whose index is its position i in the
                // table, not the value of its stored Index column.
                List<IBuildingBlock> reportBuildingBlockList = new List<IBuildingBlock>( ReportDs.BuildingBlock.Rows.Count );
                for( int i = 0; i < ReportDs.BuildingBlock.Count; i++ )
                {
                    reportBuildingBlockList.Add( new BuildingBlock( ReportDs.BuildingBlock[ i ].BuildingBlock, i, ReportDs.BuildingBlock[ i ].Visible, ReportDs.BuildingBlock[ i ].Columns ) );
                }

                return reportBuildingBlockList;
            }
            set
            {
                // Replaces every row: the table is cleared and each list entry is added with Index
                // equal to its list position, so the first entry gets 0. A null value leaves the
                // table empty, and the next getter call re-adds the report type's blocks as
                // visible.
                ReportDs.BuildingBlock.Clear();
                if( value != null )
                {
                    for( int i = 0; i < value.Count; i++ )
                    {
                        ReportDs.BuildingBlock.AddBuildingBlockRow( SequentialGuidCreator.NewGuid(), ReportRow, value[ i ].BuildingBlockId, i, value[ i ].Visible, value[ i ].Columns );
                    }
                }
            }
        }

        [System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
        public Dictionary<Guid, ColibriImageImpl> SelratiaImages
        {
            get
            {
                // Exposes the backing dictionary itself, not a copy. Save treats its keys as the
                // images to keep.
                return selratiaImages;
            }
            set
            {
                selratiaImages = value;
            }
        }

        /// <summary>
        /// Width of the complete report.
        /// </summary>
        public decimal Width
        {
            get
            {
                if( !ReportRow.IsWidthNull() )
                {
                    return ReportRow.Width;
                }
                // Default width used while the column is null.
                return 826;
            }
            set
            {
                ReportRow.Width = value;
            }
        }

        /// <summary>
        /// Height of the complete report.
        /// </summary>
        public decimal Height
        {
            get
            {
                if( !ReportRow.IsHeightNull() )
                {
                    return ReportRow.Height;
                }
                // Default height used while the column is null.
                return 1169;
            }
            set
            {
                ReportRow.Height = value;
            }
        }

        /// <summary>
        /// Extracts the image oid from an image inline XML-tag.
        /// </summary>
        public static Guid GetImageGuidFromText( string text )
        {
            // Stays Guid.Empty when the text has no image tag or neither parse attempt below
            // succeeds.
            Guid imageOid = Guid.Empty;

            if( text.Contains( "<image" ) )
            {
                try
                {
                    // Takes the characters between the first id=" anywhere in the text and the
                    // next quote, so for <image id="G"> it yields G. Without id=", IndexOf returns
                    // -1 and Substring or the Guid constructor throws, which leads to the
                    // fallback.
                    string oidString = text.Substring( text.IndexOf( "id=\"" ) + "id=\"".Length, text.IndexOf( "\"", text.IndexOf( "id=\"" ) + "id=\"".Length ) - text.IndexOf( "id=\"" ) - "id=\"".Length );
                    imageOid = new Guid( oidString );
                }
                catch( Exception )
                {
                    try
                    {
                        // The fallback reads the text between <image and the first > in the whole
                        // text, which matches tags where the id follows <image directly. Any other
                        // shape throws again, and the method returns Guid.Empty.
                        string oidString = text.Substring( text.IndexOf( "<image" ) + "<image".Length, text.IndexOf( ">" ) - text.IndexOf( "<image" ) - "<image".Length );
                        imageOid = new Guid( oidString );
                    }
                    catch( Exception )
                    {
                        //give up
                    }
                }
            }

            return imageOid;
        }

        /// <summary>
        /// Extracts an Image from an image inline XML-tag.
        /// </summary>
        public static Image GetImageFromText( string text )
        {
            // Looks the id up in the shared ColibriImagePool. An empty id, including one from a
            // failed parse, or an id the pool does not return gives null.
            Guid imageOid = GetImageGuidFromText( text );

            if( imageOid != Guid.Empty )
            {
                IColibriImage image = ColibriImagePool.Instance.GetColibriImage( imageOid );
                if( image != null )
                {
                    // The pool returns the interface, so the Image property is read from the
                    // concrete ColibriImageImpl.
                    return ((ColibriImageImpl)image).Image;
                }
            }

            return null;
        }

        public void AddImage( ColibriImageImpl image )
        {
            // The indexer overwrites an entry with the same ImageOid instead of throwing. The
            // image is also registered in the shared pool so GetImageFromText can find it.
            selratiaImages[ image.ImageOid ] = image;
            ColibriImagePool.Instance.AddItem( image );
        }

        public HeaderFooterBlockImpl GetHeaderFooterBlockImpl( REPORT_TEXT_POSITION position )
        {
            // Returns the first block at the given position, or null if none matches.
            // HeaderFooterBlocks builds one block per declared enum value, so null comes only for
            // a value that is not a declared member.
            foreach( HeaderFooterBlockImpl blockImpl in HeaderFooterBlocks )
            {
                if( blockImpl.ReportTextPosition == position )
                {
                    return blockImpl;
                }
            }

            return null;
        }

        /// <summary>
        /// Starts empty for every instance. Clone gives the copy its own dictionary holding the
        /// same image objects.
        /// </summary>
        private Dictionary<Guid, ColibriImageImpl> selratiaImages = new Dictionary<Guid, ColibriImageImpl>();

        public IEnumerable<HeaderFooterBlockImpl> HeaderFooterBlocks
        {
            get
            {
                if( headerFooterBlocks == null )
                {
                    headerFooterBlocks = new List<HeaderFooterBlockImpl>();

                    // Enum.GetValues yields each declared position, and each position gets one
                    // block bound to the current ReportDs and ReportRow.
                    foreach( REPORT_TEXT_POSITION position in Enum.GetValues( typeof( REPORT_TEXT_POSITION ) ) )
                    {
                        HeaderFooterBlockImpl blockImpl = new HeaderFooterBlockImpl( position, ReportDs, ReportRow );
                        headerFooterBlocks.Add( blockImpl );
                    }
                }

                return headerFooterBlocks;
            }
        }

        /// <summary>
        /// Gets the oids of all images used inside the report.  Used for when the report is saved when for example a user
        /// deletes an image from a report.  Then it is no longer used and could be deleted from the database. 
        /// </summary>
        public virtual List<Guid> GetImageOIDs()
        {
            List<Guid> imageOids = new List<Guid>();

            foreach( HeaderFooterBlockImpl blockImpl in HeaderFooterBlocks )
            {
                // Adds one id per header or footer block, so the list can contain Guid.Empty for
                // blocks without an image tag, and can also contain duplicates. Reading Text adds
                // a text block row and a font row for any position that has none.
                imageOids.Add( GetImageGuidFromText( blockImpl.Text ) );
            }

            return imageOids;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Every report type has a method we should override such that the virtual methods will work out of the box.
        /// </summary>
        public virtual DataSet ReportDataSet
        {
            get
            {
                // The base implementation returns null. Apply then skips the Report column and
                // compresses an empty stream into the shared blob.
                return null;
            }
        }

        /// <summary>
        /// Prepares our business object for save.
        /// </summary>
        public virtual void Apply()
        {
            // First save the reportDS...
            if( ReportDataSet != null && ReportDataSet.Tables.Count > 0 && ReportDataSet.Tables[ 0 ].Rows.Count > 0 )
            {
                // The report's own dataset goes into row 0's Report column first. That way the
                // whole ReportDataSet, which is compressed next into ReportSettingsSharedBlob,
                // already carries the current report.
                DataColumn column = ReportDataSet.Tables[ 0 ].Columns[ "Report" ];
                if( column != null )
                {
                    // ReportDs is written as XML into the compressor's stream, and the compressed
                    // string is stored in the cell.
                    ReportDataSet.Tables[ 0 ].Rows[ 0 ][ column ] = StreamCompressor.Compress( delegate( System.IO.Stream stream ) { ReportDs.WriteXml( stream ); } );
                }
            }

            // Now UPDATE OUR REPORTSETTINGS (i.e. the old CompressedReportDefinition...)...
            ReportSettingsRow.ReportSettingsSharedBlob = StreamCompressor.Compress( delegate( System.IO.Stream stream ) { if( ReportDataSet != null ) ReportDataSet.WriteXml( stream ); } );
        }

        /// <summary>
        /// Saves the current instance to the database.
        /// </summary>
        public override void Save()
        {
            // The base settings are saved first. The image work below then loads the image rows
            // already stored for this report's OID and edits them.
            base.Save();

            // Save our images...
            ImageDO imageDO = new ImageDO();
            ImageDS imageDS = new ImageDS();
            // Fills imageDS with the image rows and relation rows tied to this OID.
            imageDO.GetImages( imageDS, OID );

            foreach( ImageDS.ImageRelationRow row in imageDS.ImageRelation )
            {
                // Relation rows are deleted only when their image is neither in selratiaImages nor
                // referenced by an inline image tag in any header or footer text.
                bool toRemove = !selratiaImages.ContainsKey( row.Image_OID );
                if( toRemove )
                {
                    // The image wasn't in the selratiaImages list.  We check it's still not being used via the inline xml
                    // tag.
                    foreach( Guid guid in GetImageOIDs() )
                    {
                        if( row.Image_OID == guid )
                        {
                            toRemove = false;
                            break;
                        }
                    }
                }

                // Delete marks a loaded row as deleted, and the removal reaches the database in
                // SaveImages.
                if( toRemove )
                    row.Delete();
            }

            // Image rows get the same test as relation rows: a row is kept if its id is in
            // selratiaImages or is named by an inline tag in a header or footer.
            foreach( ImageDS.ImageRow row in imageDS.Image )
            {
                bool toRemove = !selratiaImages.ContainsKey( row.Image_OID );
                if( toRemove )
                {
                    // The image wasn't in the selratiaImages list.  We check it's still not being used via the inline xml
                    // tag.
                    foreach( Guid guid in GetImageOIDs() )
                    {
                        if( row.Image_OID == guid )
                        {
                            toRemove = false;
                            break;
                        }
                    }
                }

                if( toRemove )
                    row.Delete();
            }

            // Each image in selratiaImages that has no row yet is imported, together with a
            // relation row that links it to this report.
            foreach( ColibriImageImpl image in selratiaImages.Values )
            {
                ImageDS.ImageRow imageRow = imageDS.Image.FindByImage_OID( image.OID );
                if( imageRow == null )
                {
                    // ImportRow copies the image's own row into this table, keeping its values and
                    // its row state.
                    imageDS.Image.ImportRow( image.ImageRow );

                    bool shouldAddRelationship = true;
                    foreach( ImageDS.ImageRelationRow imageRelationRow in imageDS.ImageRelation )
                    {
                        // Relation rows deleted by the first loop are skipped, because reading a
                        // column of a deleted row throws DeletedRowInaccessibleException.
                        if( imageRelationRow.RowState != DataRowState.Deleted && imageRelationRow.Image_OID == image.OID )
                        {
                            shouldAddRelationship = false;
                            break;
                        }
                    }

                    if( shouldAddRelationship )
                    {
                        // The new relation links the imported image row to this report's OID with
                        // the owner type ReportSettings.
                        imageDS.ImageRelation.AddImageRelationRow( SequentialGuidCreator.NewGuid(), image.ImageRow, OID, "ReportSettings" );
                    }
                }
            }

            try
            {
                imageDO.SaveImages( imageDS );
            }
            catch( Exception )
            {
                // The most likely exception here is an exception caused by the fact that concurrency has been turned off on the image table in the report template db.
                // or database has become too big due to the use of images.
            }

            imageDO.Dispose();
        }

        public override ReportSettingsImpl Clone()
        {
            // base.Clone returns the settings copy, and the protected constructor wraps it in a
            // new ReportImpl. The copy's cached dataset and rows start empty and are rebuilt from
            // its own Blob on first access.
            ReportImpl impl = new ReportImpl( base.Clone() );
            // A new dictionary holding the same image objects. Adding or removing images on the
            // copy leaves this report's dictionary alone, but the ColibriImageImpl instances
            // themselves are shared.
            var images = new Dictionary<Guid, ColibriImageImpl>();
            foreach( var item in SelratiaImages )
            {
                images.Add( item.Key, item.Value );
            }

            impl.SelratiaImages = images;

            return impl;
        }

        #region Report Style

        public Color TableHeaderForeground
        {
            get
            {
                // Style colors live on ReportStyleRow, which is created on first access. Null
                // columns default to black foregrounds and white backgrounds.
                return ColorTranslator.FromHtml( ReportStyleRow.IsTableHeaderForegroundNull() ? black : ReportStyleRow.TableHeaderForeground );
            }
            set
            {
                ReportStyleRow.TableHeaderForeground = ColorTranslator.ToHtml( value );
            }
        }

        public Color TableHeaderBackground
        {
            get
            {
                return ColorTranslator.FromHtml( ReportStyleRow.IsTableHeaderBackgroundNull() ? white : ReportStyleRow.TableHeaderBackground );
            }
            set
            {
                ReportStyleRow.TableHeaderBackground = ColorTranslator.ToHtml( value );
            }
        }

        public Color TableAlternatingRowForeground
        {
            get
            {
                return ColorTranslator.FromHtml( ReportStyleRow.IsTableAlternatingRowForegroundNull() ? black : ReportStyleRow.TableAlternatingRowForeground );
            }
            set
            {
                ReportStyleRow.TableAlternatingRowForeground = ColorTranslator.ToHtml( value );
            }
        }

        public Color TableAlternatingRowBackground
        {
            get
            {
                return ColorTranslator.FromHtml( ReportStyleRow.IsTableAlternatingRowBackgroundNull() ? white : ReportStyleRow.TableAlternatingRowBackground );
            }
            set
            {
                ReportStyleRow.TableAlternatingRowBackground = ColorTranslator.ToHtml( value );
            }
        }

        public Color KeyValueAlternatingRowForeground
        {
            get
            {
                return ColorTranslator.FromHtml( ReportStyleRow.IsKeyValueAlternatingRowForegroundNull() ? black : ReportStyleRow.KeyValueAlternatingRowForeground );
            }
            set
            {
                ReportStyleRow.KeyValueAlternatingRowForeground = ColorTranslator.ToHtml( value );
            }
        }

        public Color KeyValueAlternatingRowBackground
        {
            get
            {
                return ColorTranslator.FromHtml( ReportStyleRow.IsKeyValueAlternatingRowBackgroundNull() ? white : ReportStyleRow.KeyValueAlternatingRowBackground );
            }
            set
            {
                ReportStyleRow.KeyValueAlternatingRowBackground = ColorTranslator.ToHtml( value );
            }
        }

        public Color SpectrumDataHeaderForeground
        {
            get
            {
                return ColorTranslator.FromHtml( ReportStyleRow.IsSpectrumDataHeaderForegroundNull() ? black : ReportStyleRow.SpectrumDataHeaderForeground );
            }
            set
            {
                ReportStyleRow.SpectrumDataHeaderForeground = ColorTranslator.ToHtml( value );
            }
        }

        public Color SpectrumDataHeaderBackground
        {
            get
            {
                return ColorTranslator.FromHtml( ReportStyleRow.IsSpectrumDataHeaderBackgroundNull() ? white : ReportStyleRow.SpectrumDataHeaderBackground );
            }
            set
            {
                ReportStyleRow.SpectrumDataHeaderBackground = ColorTranslator.ToHtml( value );
            }
        }

        #endregion
        
        #endregion
    }




    #region HeaderFooterBlockImpl

    /// <summary>
    /// Implementation for all Headers/Footers.
    /// </summary>
    public class HeaderFooterBlockImpl
    {
        #region Attributes

        /// <summary>
        /// The position this block represents. It is fixed for the block's lifetime and used to
        /// find or create its text block row.
        /// </summary>
        private readonly REPORT_TEXT_POSITION reportTextPosition;
        private readonly ReportDS reportDs;
        private readonly ReportDS.ReportRow reportRow;

        /// <summary>
        /// Null until the constructor finds a matching row or CreateDefaultRows adds one.
        /// </summary>
        private ReportDS.TextBlockRow textBlockRow;
        private ReportDS.FontRow fontRow;

        #endregion
        
        #region Constructors

        //constructor for this object is always reading from the report.
        public HeaderFooterBlockImpl( REPORT_TEXT_POSITION reportTextPosition, ReportDS reportDs, ReportDS.ReportRow reportRow )
        {
            this.reportTextPosition = reportTextPosition;
            this.reportDs = reportDs;
            this.reportRow = reportRow;

            // Takes the first TextBlock row whose report id and position both match, skipping rows
            // where either is null. Its font is then looked up by the row's Font_OID.
            foreach( ReportDS.TextBlockRow row in reportDs.TextBlock.Rows )
            {
                if( !row.IsReport_OIDNull() && row.Report_OID == reportRow.Report_OID &&
                    !row.IsPositionNull() && row.Position == (int)reportTextPosition )
                {
                    textBlockRow = row;
                    fontRow = reportDs.Font.FindByFont_OID( textBlockRow.Font_OID );
                    break;
                }
            }
        }

        #endregion

        #region Properties

        public string Text
        {
            get
            {
                // A null text reads as an empty string. Reading goes through TextBlockRow, so it
                // adds default rows when none exist yet.
                if( !TextBlockRow.IsTextNull() )
                {
                    return TextBlockRow.Text;
                }

                return "";
            }
            set
            {
                // Writing also goes through TextBlockRow, so it creates the rows first when
                // needed.
                TextBlockRow.Text = value;
            }
        }

        /// <summary>
        /// A safe way to get the textBlockRow.  If none exists, we just create one.
        /// </summary>
        public ReportDS.TextBlockRow TextBlockRow
        {
            get
            {
                if( textBlockRow == null )
                {
                    // CreateDefaultRows sets both fields together, so after this call textBlockRow
                    // and fontRow both refer to the new rows.
                    CreateDefaultRows();
                }

                return textBlockRow;
            }
        }

        /// <summary>
        /// A safe way to get the fontRow.  If none exists, we just create one.
        /// </summary>
        public ReportDS.FontRow FontRow
        {
            get
            {
                if( fontRow == null )
                {
                    // This also runs when only the font is missing. In that case it adds a new
                    // text block row as well and replaces textBlockRow.
                    CreateDefaultRows();
                }

                return fontRow;
            }
        }

        /// <summary>
        /// To be called to ensure the image width is not larger than the complete width of the header/footer.
        /// </summary>
        public decimal ImageWidth
        {
            set
            {
                // Acts only for a positive width in a text that has an image tag and a width
                // attribute. Otherwise the text is left unchanged.
                if( value > 0 && Text.Contains( "<image" ) && Text.Contains( "width=\"" ) )
                {
                    try
                    {
                        // Replaces the value between the first width=" and the next quote. For
                        // example, width="300" with value 250.5 becomes width="250.5", and the
                        // invariant culture keeps the dot as decimal separator. With no closing
                        // quote, end is -1 and Substring throws, so the text stays as it was.
                        int start = Text.IndexOf( "width=\"" ) + "width=\"".Length;
                        int end = Text.IndexOf( "\"", start );

                        Text = Text.Substring( 0, start ) + value.ToString( System.Globalization.CultureInfo.InvariantCulture ) + Text.Substring( end, Text.Length - end );
                    }
                    catch ( Exception )
                    {
                        //give up ...
                    }
                }
            }
        }

        public REPORT_TEXT_POSITION ReportTextPosition
        {
            get
            {
                return reportTextPosition;
            }
        }

        
        #endregion
        
        #region Methods

        private void CreateDefaultRows()
        {
            // Adds an Arial 9 Regular font row and a text block row with null text at this
            // position. The text block row is linked to the report row and the new font row, and
            // both fields are pointed at the new rows.
            fontRow = reportDs.Font.AddFontRow( SequentialGuidCreator.NewGuid(), "Arial", 9, "Regular" );
            textBlockRow = reportDs.TextBlock.AddTextBlockRow( SequentialGuidCreator.NewGuid(), reportRow, null, (int)reportTextPosition, fontRow );
        }


        #endregion
    }

    #endregion

}
