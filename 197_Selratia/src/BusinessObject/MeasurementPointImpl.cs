/*
 * Wraps one row of the Measurement_Point table of a DesignDS dataset as a business object tied to
 * an artwork sample. Getters and setters read and write the row's columns directly. Null columns
 * read back as PATCH, ELLIPSIS or NaN, while Label, FullName and SortOrder live only on the
 * object. One constructor wraps an existing row and the other appends a new row to the sample's
 * dataset. Save passes the whole dataset to the persistence manager when the row has changes.
 */
using System;
using System.Data;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Biz.Interfaces;
using Selratia.Framework.SequentialGuids;


namespace Selratia.BusinessObject
{
    /// <summary>
    /// Measurement point of an artwork sample.
    /// </summary>
    public class MeasurementPointImpl : BOImpl, IMeasurementPoint 
    {
        // here we keep the data:
        private readonly DesignDS.Measurement_PointRow measurementPointRow;
        private readonly IArtworkSample artworkSample;


        /// <summary>
        /// Wraps an existing row as given; neither argument is checked, so a null row makes every
        /// column property, Delete and RowState throw.
        /// </summary>
        internal MeasurementPointImpl(DesignDS.Measurement_PointRow measurementPointRow, IArtworkSample artworkSample)
        {
            this.measurementPointRow = measurementPointRow;
            this.artworkSample = artworkSample; 
        }

        public MeasurementPointImpl(IArtworkSample artworkSample) 
        {               
            // A row is added only when the sample has both a dataset and a row; otherwise
            // measurementPointRow stays null and any member that reads the row throws.
            if (artworkSample.DataSet != null)
            {
                DesignDS ds = (DesignDS)artworkSample.DataSet;

                if (artworkSample.DataRow != null)
                {
                    // The new row is keyed by a sequential guid and linked to the sample's row as
                    // its parent. Its six remaining columns start at 0, so a fresh point reads 0
                    // rather than NaN. The cast throws if the sample's row is not an
                    // Artwork_SampleRow.
                    this.measurementPointRow  =  ds.Measurement_Point.AddMeasurement_PointRow( 
                        SequentialGuidCreator.NewGuid(),  // make new SQL friendly guid
                        (DesignDS.Artwork_SampleRow)artworkSample.DataRow, 
                        0, 
                        0,
                        0,
                        0,
                        0,
                        0);               
                    }
                }
            this.artworkSample = artworkSample;        	      
        }
     

        public Guid MeasurementPointOID
        {
            get
            {
                return this.measurementPointRow.Measurement_Point_OID;                
            }
            set
            {
                this.measurementPointRow.Measurement_Point_OID = value;
            }
        }

        public Guid ArtworkSampleOID
        {
            get
            {
                return this.measurementPointRow.Artwork_Sample_OID;                
            }
            set
            {
                this.measurementPointRow.Artwork_Sample_OID = value;
            }
        }

        public IArtworkSample ArtworkSample 
        {
            get 
            {
                return artworkSample;
            }
        }

        public MEASUREMENT_POINT_TYPE Type
        {
            get
            {
                // The cast does not check the value, so an integer with no matching enum member
                // passes through unchanged.
                if (!this.measurementPointRow.IsTypeNull())
                    return (MEASUREMENT_POINT_TYPE)this.measurementPointRow.Type;
                else
                    return MEASUREMENT_POINT_TYPE.PATCH;
            }
            set
            {
                this.measurementPointRow.Type = (int)value;
            }
        }

        public MEASUREMENT_POINT_SHAPE Shape
        {
            get
            {
                if (!this.measurementPointRow.IsShapeNull())
                    return (MEASUREMENT_POINT_SHAPE)this.measurementPointRow.Shape;

                else
                    return MEASUREMENT_POINT_SHAPE.ELLIPSIS;
            }
            set
            {
                this.measurementPointRow.Shape = (int)value;
            }
        }

        public double X_Coord
        {
            get
            {
                // NaN stands for an unset coordinate, so callers must test with double.IsNaN
                // rather than ==.
                if (!this.measurementPointRow.IsX_CoordNull())
                    return this.measurementPointRow.X_Coord;
                else
                    return double.NaN;
            }
            set
            {
                this.measurementPointRow.X_Coord = value;

            }
        }

        public double Y_Coord
        {
            get
            {
                if (!this.measurementPointRow.IsY_CoordNull())
                    return this.measurementPointRow.Y_Coord;
                else
                    return double.NaN;
            }
            set
            {
                this.measurementPointRow.Y_Coord = value;
            }
        }

        /// <summary>
        /// These three are kept on the object only and are not written to the row, so Save does not
        /// persist them.
        /// </summary>
        public string Label
        {
            get; set;
        }

        public string FullName
        {
            get; set;
        }

        public int SortOrder
        {
            get; set;
        }

        public double Width
        {
            get
            {
                if (!this.measurementPointRow.IsWidthNull())
                    return this.measurementPointRow.Width;
                else
                    return double.NaN;
            }
            set
            {
                this.measurementPointRow.Width = value;
            }
        }

        public double Height
        {
            get
            {
                if (!this.measurementPointRow.IsHeightNull())
                    return this.measurementPointRow.Height;
                else
                    return double.NaN;
            }
            set
            {
                this.measurementPointRow.Height = value;

            }
        }

        public string Name
        {
            // The name comes from the owning sample, so every point of one sample reports the same
            // Name.
            get { return ArtworkSample.Name; }
        }


        public void Delete()
        {
            // A row that was never saved is removed outright. A saved row is only marked Deleted
            // until Save sends the dataset, and reading its columns before then throws.
            this.measurementPointRow.Delete();
        }

        public int ModificationVersion
        {
            get
            {
                // The enum values are summed with the four sizes scaled by 100 and truncated, so
                // the result changes when they move by at least 0.01. Example: Type 0, Shape 1, X
                // 1.234, Y 2.5, Width 10, Height 5 gives 0+1+123+250+1000+500 = 1874.
                return 0 + (int)this.Type + (int)this.Shape + (int)(this.X_Coord * 100d) + (int)(this.Y_Coord * 100d) + (int)(this.Width * 100d) + (int)(this.Height * 100d);
            }
        }


        public System.Data.DataSet DataSet
        {
            get 
            {
                return DataRow.Table.DataSet;
            }
        }

        public System.Data.DataRow DataRow
        {
            get 
            {
                return this.measurementPointRow; 
            }
        }

        public DesignDS DesignDs
        {
            get 
            {
                return (DesignDS)this.DataSet; 
            }
        }

        public override Guid OID
        {
            get 
            {
                return MeasurementPointOID;
            }
        }

        public override bool Save()
        {
            // Added, Modified and Deleted rows all go through the save, and the whole DesignDs
            // dataset is saved, not just this row.
            if (this.RowState != DataRowState.Unchanged)
            {
                Selratia.BusinessLayer.SelratiaPersistenceManager.Instance.Save(DesignDs);
            }
            // Returns true whether or not anything was saved.
            return true;
        }

        public override bool IsNew
        {
            get
            {
                // Added means the row has not been saved since it was created.
                return this.RowState == DataRowState.Added;
            }
        }

        public override DataRowState RowState
        {
            get 
            {
                return this.DataRow.RowState;
            }
        }
    }
}
