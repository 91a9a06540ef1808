/*
 * Pairs the white- and black-backed spectrum groups of a destination sample with those of a source
 * sample, shows the pairs in a dialog and copies the rows the user ticks into the destination.
 * Copy groups each sample's spectra by spectrum conditions through GetBlackWhiteGeometryList. It
 * then matches source groups to destination groups and appends rows through AddRow, which also
 * adds colour previews and links each paired group to its partner through OtherBlackWhiteGeometry.
 * After the dialog closes with OK, CopyOneRow uses those links and the row flags to find or create
 * the target measurement and clone spectrum rows into it. The dataTable field is rebuilt by each
 * Copy call and filled by AddRow, so AddRow depends on Copy having created it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Compute;
using Selratia.Compute.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Ui.Validators;

namespace Selratia.Dialogs
{
    /// <summary>
    /// Holds the two samples and the options for one copy run. Callers set DestSampleBO and
    /// SourceSampleBO, either directly or through the two-argument constructor, optionally set
    /// SpecCondRow and the two flags, and then call Copy.
    /// </summary>
    public class CopyMeasurementFrom
    {
        #region Attributes

        private SampleBO destSampleBo;
        private SampleBO sourceSampleBo;
        private readonly IColibriLogger logger;
        /// <summary>
        /// Resolved once, when the type is first used. The null-conditional means it is null if
        /// ObjectFactory was null at that moment, and it is passed on as-is to every warning-level
        /// comparison.
        /// </summary>
        private static readonly IInstrumentTypeService InstrumentTypeService = ServiceLocator.ObjectFactory?.Create<IInstrumentTypeService>();
        /// <summary>
        /// When set, AddRow clears the pre-selection of any row whose geometry code differs from
        /// this row's, or whose source conditions exceed the compatible warning level against it.
        /// </summary>
        private Selratia.Biz.Datasets.SpectrumConditionsDS.SpectrumConditionsRow specCondRow;
        /// <summary>
        /// When true, each source group is matched under every compatible geometry type, one block
        /// of rows per type, and the dialog's geometry column is shown.
        /// </summary>
        private bool showCompatibleGeometries;
        /// <summary>
        /// When true, source white spectra are also offered for destination black slots
        /// (ConvertOverXXX rows), and the one-sided plain black rows are not added.
        /// </summary>
        private bool allowWhiteBlackConversion;
        /// <summary>
        /// Each row's Index equals its position in the table, because AddRow passes the current
        /// Count as the index; the Dependend strings refer to rows by these indices.
        /// </summary>
        private CopyMeasurementFromDS.CMFDataTable dataTable;
        #endregion

        #region Constructors
        public CopyMeasurementFrom()
        {
            this.logger = ServiceLocator.ObjectFactory.CreateLogger(this.GetType());
        }

        public CopyMeasurementFrom(SampleBO destSampleBo, SampleBO sourceSampleBo)
            : this()
        {
            this.sourceSampleBo = sourceSampleBo;
            this.destSampleBo = destSampleBo;
        }

        #region Properties
        [System.ComponentModel.Category("CopyMeasurementFrom")]
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.Browsable(false)]
        public SampleBO DestSampleBO
        {
            get { return this.destSampleBo; }
            set { this.destSampleBo = value; }
        }

        [System.ComponentModel.Category("CopyMeasurementFrom")]
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.Browsable(false)]
        public SampleBO SourceSampleBO
        {
            get { return this.sourceSampleBo; }
            set { this.sourceSampleBo = value; }
        }

        [System.ComponentModel.Category("CopyMeasurementFrom")]
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.Browsable(false)]
        public Selratia.Biz.Datasets.SpectrumConditionsDS.SpectrumConditionsRow SpecCondRow
        {
            get { return this.specCondRow; }
            set { this.specCondRow = value; }
        }

        [System.ComponentModel.Category("CopyMeasurementFrom")]
        [System.ComponentModel.DefaultValue(false)]
        public bool ShowCompatibleGeometries
        {
            get { return this.showCompatibleGeometries; }
            set { this.showCompatibleGeometries = value; }
        }

        [System.ComponentModel.Category("CopyMeasurementFrom")]
        [System.ComponentModel.DefaultValue(false)]
        public bool AllowWhiteBlackConversion
        {
            get { return this.allowWhiteBlackConversion; }
            set { this.allowWhiteBlackConversion = value; }
        }
        #endregion

        #endregion

        #region Methods

        #region Public
        /// <summary>
        /// Returns true when the dialog closes with OK, even if no row was ticked, and false
        /// otherwise. Throws ArgumentException when either sample is missing or does not hold
        /// exactly one Sample row. ModificationDate is stamped only when at least one row was
        /// copied.
        /// </summary>
        public bool Copy()
        {
            if (this.sourceSampleBo == null)
            {
                throw new ArgumentException("SourceSampleBO must not be null!");
            }

            if (this.destSampleBo == null)
            {
                throw new ArgumentException("DestSampleBO must not be null!");
            }

            if (this.sourceSampleBo == null || this.sourceSampleBo.Sample.Count != 1)
            {
                throw new ArgumentException("SourceSampleBO must contain exactly one samle!");
            }

            if (this.destSampleBo == null || this.destSampleBo.Sample.Count != 1)
            {
                throw new ArgumentException("DestSampleBO must contain exactly one samle!");
            }

            string whiteStr = Selratia.Localization.Abstractions.Literals.Instance.GetLiteral("WHITE2");
            string blackStr = Selratia.Localization.Abstractions.Literals.Instance.GetLiteral("BLACK2");

            // Both lists come back sorted by BlackWhiteGeometry.CompareTo, so rows appear in
            // origin order.
            IList<BlackWhiteGeometry> destList = GetBlackWhiteGeometryList(this.destSampleBo);
            IList<BlackWhiteGeometry> srcList = GetBlackWhiteGeometryList(this.sourceSampleBo);

            this.dataTable = new CopyMeasurementFromDS.CMFDataTable();

            // Records the destination groups that matched at least one source group under some
            // geometry type. Membership goes by GetHashCode, not by reference.
            ISet<int> transferedSet = new HashSet<int>();

            bool isFirst;
            foreach (BlackWhiteGeometry srcGeometry in srcList)
            {
                IList<GeometryType> geometryTypes;

                if (this.showCompatibleGeometries)
                {
                    geometryTypes = srcGeometry.GeometryType.CompatibleGeometryTypes;
                }
                else
                {
                    geometryTypes = new List<GeometryType>();
                    geometryTypes.Add(srcGeometry.GeometryType);
                }

                // Rows where only the source side has spectra are pre-selected only for the first
                // geometry type of each source group. A group listed under several compatible
                // types is therefore ticked once.
                isFirst = true;

                foreach (GeometryType geoType in geometryTypes)
                {
                    CopyMeasurementFromDS.CMFRow overWhiteRow = null;
                    CopyMeasurementFromDS.CMFRow overBlackRow = null;

                    foreach (BlackWhiteGeometry destGeometry in destList)
                    {
                        // A destination group matches when its type equals geoType and the source
                        // conditions, rewritten to geoType, stay within the compatible warning
                        // level against the destination conditions.
                        if (destGeometry.GeometryType == geoType && BusinessLayerHelper.GetSpectrumConditionsWarningLevel(destGeometry.SpecCondRow, srcGeometry.GetModifiedSpecCondRow(geoType), InstrumentTypeService) <= ColibriStatus.GetCompatibleWarningLevel())
                        {

                            transferedSet.Add(destGeometry.GetHashCode());

                            // If both sides have white spectra, the row replaces existing data and
                            // starts unticked. If only the destination has them, the row gets a
                            // placeholder source and a null Selected. If only the source has them,
                            // the row gets a placeholder destination and is ticked when isFirst.
                            if (destGeometry.WhiteSpectra.Count > 0 && srcGeometry.WhiteSpectra.Count > 0)
                            {
                                overWhiteRow = AddRow(
                                    destGeometry.DisplayValue + " " + whiteStr,
                                    destGeometry, false,
                                    srcGeometry.DisplayValue + " " + whiteStr,
                                    srcGeometry,
                                    false, false,
                                    geoType);
                            }
                            else if (destGeometry.WhiteSpectra.Count > 0 && srcGeometry.WhiteSpectra.Count == 0)
                            {
                                overWhiteRow = AddRow(
                                    destGeometry.DisplayValue + " " + whiteStr,
                                    destGeometry, false,
                                    "– – –",
                                    null,
                                    false, false,
                                    geoType);
                                // Copy skips rows whose Selected is null, so this row cannot be
                                // copied.
                                overWhiteRow.SetSelectedNull();
                            }
                            else if (destGeometry.WhiteSpectra.Count == 0 && srcGeometry.WhiteSpectra.Count > 0)
                            {
                                overWhiteRow = AddRow(
                                    "– – –",
                                    null,
                                    isFirst,
                                    srcGeometry.DisplayValue + " " + whiteStr,
                                    srcGeometry,
                                    false, false,
                                    geoType);
                            }

                            // Same three cases for black spectra, with isBlack true. When
                            // conversion is allowed, only the both-sides case is added here.
                            if (destGeometry.BlackSpectra.Count > 0 && srcGeometry.BlackSpectra.Count > 0)
                            {
                                overBlackRow = AddRow(
                                    destGeometry.DisplayValue + " " + blackStr,
                                    destGeometry, false,
                                    srcGeometry.DisplayValue + " " + blackStr,
                                    srcGeometry,
                                    true, false,
                                    geoType);
                            }
                            else if (destGeometry.BlackSpectra.Count > 0 && srcGeometry.BlackSpectra.Count == 0 && !this.allowWhiteBlackConversion)
                            {
                                overBlackRow = AddRow(
                                    destGeometry.DisplayValue + " " + blackStr,
                                    destGeometry, false,
                                    "– – –",
                                    null,
                                    true, false,
                                    geoType);
                                overBlackRow.SetSelectedNull();
                            }
                            else if (destGeometry.BlackSpectra.Count == 0 && srcGeometry.BlackSpectra.Count > 0 && !this.allowWhiteBlackConversion)
                            {
                                overBlackRow = AddRow(
                                    "– – –",
                                    null,
                                    isFirst,
                                    srcGeometry.DisplayValue + " " + blackStr,
                                    srcGeometry,
                                    true, false,
                                    geoType);
                            }

                            CopyMeasurementFromDS.CMFRow overXXXRow = null;

                            // Conversion row: the source's white spectra offered for the
                            // destination's black slot. It is marked isBlack false, convertOverXxx
                            // true, and has a placeholder destination when that group has no black
                            // spectra.
                            if (this.allowWhiteBlackConversion && srcGeometry.WhiteSpectra.Count > 0)
                            {
                                if (destGeometry.BlackSpectra.Count > 0)
                                {
                                    overXXXRow = AddRow(
                                        destGeometry.DisplayValue + " " + blackStr,
                                        destGeometry, false,
                                        srcGeometry.DisplayValue + " " + whiteStr,
                                        srcGeometry,
                                        false, true,
                                        geoType);
                                }
                                else
                                {
                                    overXXXRow = AddRow(
                                        "– – –",
                                        null,
                                        false,
                                        srcGeometry.DisplayValue + " " + whiteStr,
                                        srcGeometry,
                                        false, true,
                                        geoType);
                                }
                            }

                            // Cross-links the black row and the conversion row for the same
                            // destination. Example: black row 4 and conversion row 5 give row 4 a
                            // Dependend of ",&5" and row 5 a Dependend of ",&4".
                            if (overXXXRow != null && overBlackRow != null)
                            {
                                CopyMeasurementFromDS.CMFRow row1 = this.dataTable[overBlackRow.Index];
                                row1.Dependend = row1.Dependend + ",&" + overXXXRow.Index.ToString();

                                CopyMeasurementFromDS.CMFRow row2 = this.dataTable[overXXXRow.Index];
                                row2.Dependend = row2.Dependend + ",&" + overBlackRow.Index.ToString();
                            }
                        }
                    }

                    // No row was added for this geoType, so the source spectra are offered as new
                    // data, pre-ticked unless AddRow clears the tick.
                    if (overWhiteRow == null && overBlackRow == null)
                    {
                        if (srcGeometry.WhiteSpectra.Count > 0)
                        {
                            overWhiteRow = AddRow(
                                "– – –",
                                null,
                                true,
                                srcGeometry.DisplayValue + " " + whiteStr,
                                srcGeometry,
                                false, false,
                                geoType);
                        }

                        if (srcGeometry.BlackSpectra.Count > 0)
                        {
                            overBlackRow = AddRow(
                                "– – –",
                                null,
                                true,
                                srcGeometry.DisplayValue + " " + blackStr,
                                srcGeometry,
                                true, false,
                                geoType);
                        }

                        // Links the new white and black rows. Example: white row 7 and black row 8
                        // give row 7 ",-8" and row 8 ",+7".
                        if (overWhiteRow != null && overBlackRow != null)
                        {
                            CopyMeasurementFromDS.CMFRow row1 = this.dataTable[overWhiteRow.Index];
                            row1.Dependend = row1.Dependend + ",-" + overBlackRow.Index.ToString();

                            CopyMeasurementFromDS.CMFRow row2 = this.dataTable[overBlackRow.Index];
                            row2.Dependend = row2.Dependend + ",+" + overWhiteRow.Index.ToString();
                        }
                    }

                    isFirst = false;
                }

                // Marks the last row added so far as the end of this source group's block. If the
                // group added no rows, the previous block's last row is marked again.
                if (this.dataTable.Count > 0)
                {
                    this.dataTable[this.dataTable.Count - 1].DrawALineAfter = true;
                }
            }

            // Destination groups that never matched get one unselectable row, labelled without a
            // white/black suffix and carrying their own geometry type.
            foreach (BlackWhiteGeometry destGeometry in destList)
            {
                if (!transferedSet.Contains(destGeometry.GetHashCode()))
                {
                    CopyMeasurementFromDS.CMFRow destRow = AddRow(
                        destGeometry.DisplayValue,
                        destGeometry, false,
                        "– – –",
                        null,
                        false, false,
                        destGeometry.GeometryType);

                    destRow.SetSelectedNull();
                    destRow.DrawALineAfter = true;
                }
            }

            CopyMeasurementFromForm form = new CopyMeasurementFromForm();
            form.DataSource = this.dataTable;
            form.DestSampleBO = this.destSampleBo;
            form.SourceSampleBO = this.sourceSampleBo;
            form.colGeometry.Visible = this.showCompatibleGeometries;

            bool copyDone = false;
            if (form.ShowDialog() == DialogResult.OK)
            {
                bool anyRowSelected = false;
                // Rows are copied in table order; only rows whose Selected is non-null and true
                // are copied.
                foreach (CopyMeasurementFromDS.CMFRow row in this.dataTable)
                {
                    if (!row.IsSelectedNull() && row.Selected)
                    {
                        CopyOneRow(row);
                        anyRowSelected = true;
                    }
                }

                if (anyRowSelected)
                {
                    this.destSampleBo.Sample[0].ModificationDate = DateTime.UtcNow;
                }

                copyDone = true;
            }

            return copyDone;
        }
        #endregion

        #region Private
        /// <summary>
        /// Copies the source spectra of one row into the destination sample. It picks the target
        /// measurement, imports missing spectrum conditions, then either adds each spectrum as a
        /// measurement spectrum or attaches it to the matching destination white spectrum. An early
        /// return leaves any spectra already added for this row in place.
        /// </summary>
        private void CopyOneRow(CopyMeasurementFromDS.CMFRow cmfRow)
        {
            if (cmfRow.IsSourceBWGeometryNull())
            {
                this.logger.Warn("Geometry of source is null!");
                return;
            }

            BlackWhiteGeometry srcGeometry = (BlackWhiteGeometry)cmfRow.SourceBWGeometry;

            // Rows built for another compatible geometry type carry a Geometry code that differs
            // from the source's own type, so they are logged and not copied.
            if (srcGeometry.GeometryType.Code != cmfRow.Geometry)
            {
                this.logger.WarnFormat("Conversion of '{0}' and '{1}' not supported.",
                    srcGeometry.GeometryType.Code, cmfRow.Geometry);
                return;
            }

            bool isBlack = cmfRow.IsBlack;
            // Chooses the over-white path when true. Examples: IsBlack true with ConvertOverXXX
            // false gives true. IsBlack false with ConvertOverXXX true gives true. IsBlack false
            // with ConvertOverXXX false gives false.
            bool overXXX = cmfRow.ConvertOverXXX ? !isBlack : isBlack;

            Guid measurementOid = Guid.Empty;
            // The target measurement is first taken from the first white spectrum of the
            // destination group that has a Sample_Spectrum_OID.
            if (!cmfRow.IsDestBWGeometryNull())
            {
                this.logger.DebugFormat("");
                foreach (SampleDS.SpectrumRow spectrum in ((BlackWhiteGeometry)cmfRow.DestBWGeometry).WhiteSpectra)
                {
                    if (!spectrum.IsSample_Spectrum_OIDNull())
                    {
                        measurementOid = spectrum.Sample_Spectrum_OID;
                        break;
                    }
                }
            }

            // Fallback order: the partner group's MeasurementOid set by AddRow, then an OID cached
            // by an earlier row of this source group, then a new measurement row. The new OID is
            // cached on the source group so that its later rows reuse the same measurement.
            if (measurementOid == Guid.Empty)
            {
                if (srcGeometry.OtherBlackWhiteGeometry != null)
                {
                    measurementOid = srcGeometry.OtherBlackWhiteGeometry.MeasurementOid;
                }
                else if (srcGeometry.OtherMeasurementOid != Guid.Empty)
                {
                    measurementOid = srcGeometry.OtherMeasurementOid;
                }
                else
                {
                    measurementOid = this.destSampleBo.Sample_Spectrum.AddSample_SpectrumRow(this.destSampleBo.Sample[0]).Sample_Spectrum_OID;
                    srcGeometry.OtherMeasurementOid = measurementOid;
                }
            }

            // Conversion rows have IsBlack false, so they copy the source's white spectra here.
            foreach (SampleDS.SpectrumRow spectrum in isBlack ? srcGeometry.BlackSpectra : srcGeometry.WhiteSpectra)
            {
                // Brings the spectrum's conditions row into the destination when that OID is
                // absent, so the copied spectrum's conditions reference resolves.
                if (this.destSampleBo.SpectrumConditions.FindBySpectrumConditions_OID(spectrum.SpectrumConditions_OID) == null)
                {
                    this.destSampleBo.SpectrumConditions.ImportRow(spectrum.SpectrumConditionsRow);
                }

                SampleDS.SampleRow sample = this.destSampleBo.Sample[0];
                this.logger.DebugFormat("Current working sample: ({0}).", sample.Sample_OID);

                if (!overXXX)
                {
                    SampleDS.Sample_SpectrumRow destSample;

                    destSample = this.destSampleBo.GetMeasurementByMeasurementOid(measurementOid);

                    if (destSample == null)
                    {
                        Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.ErrorWithCaption(
                            "Could not find measurement!",
                            Selratia.Localization.Abstractions.LiteralsResx.ERROR);
                        return;
                    }

                    SampleDS.SpectrumRow oldSpectrum = null;
                    // Detaches each default-angle spectrum from the measurement. After the loop,
                    // oldSpectrum holds the first child of the last such spectrum that has any
                    // children.
                    foreach (SampleDS.SpectrumRow angSpec in destSample.DefaultAngleSpectrumRows)
                    {
                        SampleDS.SpectrumRow[] rows = angSpec.GetSpectrumRows();
                        foreach (SampleDS.SpectrumRow oldSpec in rows)
                        {
                            oldSpectrum = oldSpec;
                            break;
                        }

                        // Remove tree relation because that's not allowed
                        angSpec.SetSample_Spectrum_OIDNull();
                    }

                    // The clone takes every column of the source spectrum and then gets a fresh
                    // OID and the target measurement's OID, so it does not collide with the source
                    // row.
                    SampleDS.SpectrumRow newSpectrum = this.destSampleBo.Spectrum.NewSpectrumRow();
                    newSpectrum.ItemArray = (object[])spectrum.ItemArray.Clone();
                    newSpectrum.Spectrum_OID = SequentialGuidCreator.NewGuid();
                    newSpectrum.Sample_Spectrum_OID = destSample.Sample_Spectrum_OID;
                    this.destSampleBo.Spectrum.AddSpectrumRow(newSpectrum);

                    // Points the remembered child spectrum at the new spectrum through
                    // OverwhiteSpectrum_Oid.
                    if (oldSpectrum != null)
                    {
                        oldSpectrum.OverwhiteSpectrum_Oid = newSpectrum.Spectrum_OID;
                    }
                }
                else
                {
                    SampleDS.Sample_SpectrumRow destSample;

                    destSample = this.destSampleBo.GetMeasurementByMeasurementOid(measurementOid);

                    if (destSample == null)
                    {
                        Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.ErrorWithCaption(
                            "Could not find measurement!",
                            Selratia.Localization.Abstractions.LiteralsResx.ERROR);

                        return;
                    }

                    // The new spectrum is attached to the destination white spectrum that has the
                    // same Sequence number.
                    int sequenceNo = spectrum.Sequence;

                    SampleDS.SpectrumRow overWhiteSpec = destSample.GetWhiteSpectrum(sequenceNo);

                    if (overWhiteSpec == null)
                    {
                        Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.ErrorWithCaption(
                            "Could not find appropriate OverwhiteSpectrum!",
                            Selratia.Localization.Abstractions.LiteralsResx.ERROR);
                        return;
                    }

                    // Existing children stop referring to this white spectrum. The new row then
                    // refers to it and has no Sample_Spectrum_OID, so it hangs only off the white
                    // spectrum.
                    foreach (SampleDS.SpectrumRow measSpecRow in overWhiteSpec.GetSpectrumRows())
                    {
                        measSpecRow.SetOverwhiteSpectrum_OidNull();
                    }

                    SampleDS.SpectrumRow newSpectrum = this.destSampleBo.Spectrum.NewSpectrumRow();
                    newSpectrum.ItemArray = (object[])spectrum.ItemArray.Clone();
                    newSpectrum.Spectrum_OID = SequentialGuidCreator.NewGuid();
                    newSpectrum.OverwhiteSpectrum_Oid = overWhiteSpec.Spectrum_OID;

                    if (!newSpectrum.IsSample_Spectrum_OIDNull())
                    {
                        newSpectrum.SetSample_Spectrum_OIDNull();
                    }

                    this.destSampleBo.Spectrum.AddSpectrumRow(newSpectrum);
                }
            }
        }

        /// <summary>
        /// Appends one row at index Count and returns it. The requested tick may be cleared,
        /// previews are computed for both sides, and the two groups are linked as partners when
        /// both are given.
        /// </summary>
        private CopyMeasurementFromDS.CMFRow AddRow(string dest, BlackWhiteGeometry destBwGeometry, bool selected, string src,
            BlackWhiteGeometry srcBwGeometry, bool isBlack, bool convertOverXxx, GeometryType geometryType)
        {
            bool overXXX = isBlack;
            // For conversion rows the destination preview uses black spectra while the source
            // preview uses white. Example: isBlack false with convertOverXxx true gives a white
            // source preview and a black destination preview.
            bool overSource = convertOverXxx ? !overXXX : overXXX;

            if (selected && this.specCondRow != null)
            {
                // Callers pass selected true only together with a source group, so srcBwGeometry
                // is non-null whenever this comparison runs.
                if (this.specCondRow.Geometry != geometryType.Code || BusinessLayerHelper.GetSpectrumConditionsWarningLevel(srcBwGeometry.SpecCondRow, this.specCondRow, InstrumentTypeService) > ColibriStatus.GetCompatibleWarningLevel())
                {
                    selected = false;
                }
            }

            CopyMeasurementFromDS.CMFRow row = this.dataTable.AddCMFRow(
                this.dataTable.Count, //Index
                dest, //Dest
                destBwGeometry, //DestBWGeom
                "", //DestPrev
                selected, //Selected
                src, //Src
                srcBwGeometry, //SourceBWGeometry
                "", //SourcePrev
                isBlack, //IsBlack
                "", //Dependend
                false, //DrawALineAfter
                geometryType.Code, //Geometry
                null, // SlopedAngles
                convertOverXxx // ConvertOverXXX
                );

            // Each preview stays null when its side has no group or no spectra in the chosen list.
            row.SetDestPreviewNull();

            if (destBwGeometry != null)
            {
                IList<SampleDS.SpectrumRow> measSpectra = overSource ? destBwGeometry.BlackSpectra : destBwGeometry.WhiteSpectra;

                if (measSpectra.Count > 0)
                {
                    row.DestPreview = GetColorPreview(measSpectra);
                }
            }

            row.SetSourcePreviewNull();

            if (srcBwGeometry != null)
            {
                IList<SampleDS.SpectrumRow> measSpectra = overXXX ? srcBwGeometry.BlackSpectra : srcBwGeometry.WhiteSpectra;

                if (measSpectra.Count > 0)
                {
                    row.SourcePreview = GetColorPreview(measSpectra);
                }
            }

            // A group paired several times keeps only its last partner, which CopyOneRow later
            // uses to find the measurement.
            if (destBwGeometry != null && srcBwGeometry != null)
            {
                destBwGeometry.OtherBlackWhiteGeometry = srcBwGeometry;
                srcBwGeometry.OtherBlackWhiteGeometry = destBwGeometry;
            }

            return row;
        }

        /// <summary>
        /// Returns one group per unique spectrum conditions row of the first Sample row that has at
        /// least one white or black spectrum within the compatible warning level, sorted by
        /// CompareTo.
        /// </summary>
        private static IList<BlackWhiteGeometry> GetBlackWhiteGeometryList(SampleDS sampleBo)
        {
            SpectrumConditionsBO specCondBo = CalibrationSampleBO.GetUniqueSpectrumConditions(sampleBo);
            // Called before any group is built, since each group's ordering and hash read
            // OriginInfo.
            specCondBo.UpdateOriginInfo();

            SampleDS.SampleRow sampleRow = sampleBo.Sample[0];
            
            List<BlackWhiteGeometry> list = new List<BlackWhiteGeometry>();

            foreach (Selratia.Biz.Datasets.SpectrumConditionsDS.SpectrumConditionsRow row in specCondBo.SpectrumConditions)
            {
                IList<SampleDS.SpectrumRow> whiteSpectra = SampleBO.GetSpectra(sampleRow, row, false, ColibriStatus.GetCompatibleWarningLevel());
                IList<SampleDS.SpectrumRow> blackSpectra = SampleBO.GetSpectra(sampleRow, row, true, ColibriStatus.GetCompatibleWarningLevel());

                // Dropping empty groups also keeps the [0] access in the BlackWhiteGeometry
                // constructor valid.
                if (whiteSpectra.Count > 0 || blackSpectra.Count > 0)
                {
                    list.Add(new BlackWhiteGeometry(row, whiteSpectra, blackSpectra));
                }
            }

            list.Sort();
            return list;
        }

        /// <summary>
        /// Converts each spectrum's YData to numbers and computes colour coordinates with the
        /// default calculation condition and the spectrum's bandpass-correction state. It merges
        /// all results into one dataset and returns its preview text with ";" appended. Callers in
        /// this class pass only non-empty lists.
        /// </summary>
        public static string GetColorPreview(IList<SampleDS.SpectrumRow> spectrumRows)
        {
            var ccdt = new Selratia.Biz.Datasets.ColorCoordinateDS();

            foreach (SampleDS.SpectrumRow spectrumRow in spectrumRows)
            {
                Double[] measArray = Selratia.Computation.SpectrumCalc.SpectrumHelper.SpectrumStringToArray(spectrumRow.YData);
                var specDescriptor = new Selratia.Colorimetry.SpectrumDescriptorImpl(spectrumRow);
                ccdt.Merge(Selratia.Colorimetry.ColorCoordinateEx.GetColorCoordinateDs(
                    measArray,
                    specDescriptor,
                    Selratia.Colorimetry.CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND, spectrumRow.SpectrumConditionsRow.GetBandpassCorrectedState()));
            }

            return Selratia.Utils.Converters.SpectrumConverterDS.GetColorPreview(ccdt) + ";";
        }

        #endregion
        #endregion
    }

    /// <summary>
    /// Groups the white and black spectra that share one spectrum conditions row in a sample,
    /// together with that row's geometry type and measurement. It also holds the partner group and
    /// the measurement OID cached during a copy.
    /// </summary>
    [Serializable]
    class BlackWhiteGeometry : IComparable<BlackWhiteGeometry>
    {
        #region Attributes
        private readonly Selratia.Biz.Datasets.SpectrumConditionsDS.SpectrumConditionsRow specCondRow;
        private readonly GeometryType geometryType;
        private readonly Guid measurementOid;
        private readonly IList<SampleDS.SpectrumRow> whiteSpectra;
        private readonly IList<SampleDS.SpectrumRow> blackSpectra;
        private BlackWhiteGeometry otherBlackWhiteGeometry;
        private Guid otherMeasurementOid = Guid.Empty;
        #endregion

        #region Constructors
        public BlackWhiteGeometry(Selratia.Biz.Datasets.SpectrumConditionsDS.SpectrumConditionsRow specCondRow, IList<SampleDS.SpectrumRow> whiteSpectra, IList<SampleDS.SpectrumRow> blackSpectra)
        {
            this.specCondRow = specCondRow;
            this.geometryType = GeometryType.GetGeometryType(specCondRow.Geometry);
            this.whiteSpectra = whiteSpectra;
            this.blackSpectra = blackSpectra;
            // Takes the first white spectrum's measurement, or the first black one when there are
            // no white spectra, so at least one list must be non-empty.
            this.measurementOid = (this.whiteSpectra.Count > 0 ? this.whiteSpectra : blackSpectra)[0].Sample_SpectrumRow.Sample_Spectrum_OID;
        }
        #endregion

        #region IComparable
        /// <summary>
        /// Orders by OriginInfo, then by white count, then by black count; a null other sorts
        /// first.
        /// </summary>
        public int CompareTo(BlackWhiteGeometry other)
        {
            if (other == null)
            {
                return 1;
            }

            int result = this.specCondRow.OriginInfo.CompareTo(other.specCondRow.OriginInfo);

            if (result == 0)
            {
                result = this.whiteSpectra.Count - other.whiteSpectra.Count;

                if (result == 0)
                {
                    result = this.blackSpectra.Count - other.blackSpectra.Count;
                }
            }

            return result;
        }

        public override int GetHashCode()
        {
            // Example: an OriginInfo hash H with 2 white spectra and 1 black spectrum gives H + 2
            // + 10 = H + 12.
            return this.specCondRow.OriginInfo.GetHashCode() + this.whiteSpectra.Count + this.blackSpectra.Count * 10;
        }
        #endregion

        #region Properties
        public String DisplayValue
        {
            // Example: with no instrument type, geometry code G and specular S, the result is "
            // (G, S)".
            get { return this.InstrType + " (" + this.geometryType.Code + ", " + this.specCondRow.Specular + ")"; }
        }

        /// <summary>
        /// Imports a copy of the conditions row into a new standalone table and changes only its
        /// Geometry, so the group's own row is untouched when checked against another compatible
        /// type.
        /// </summary>
        public Selratia.Biz.Datasets.SpectrumConditionsDS.SpectrumConditionsRow GetModifiedSpecCondRow(GeometryType modGeometryType)
        {
            Selratia.Biz.Datasets.SpectrumConditionsDS.SpectrumConditionsDataTable sdt = new Selratia.Biz.Datasets.SpectrumConditionsDS.SpectrumConditionsDataTable();
            sdt.ImportRow(this.specCondRow);
            sdt[0].Geometry = modGeometryType.Code;
            return sdt[0];
        }

        public String InstrType
        {
            get { return !this.SpecCondRow.IsInstrumentTypeNull() ? this.SpecCondRow.InstrumentType : ""; }
        }

        public Selratia.Biz.Datasets.SpectrumConditionsDS.SpectrumConditionsRow SpecCondRow { get { return this.specCondRow; } }
        public GeometryType GeometryType { get { return this.geometryType; } }
        public bool OverBlack { get { return this.blackSpectra.Count > 0; } }
        public IList<SampleDS.SpectrumRow> WhiteSpectra { get { return this.whiteSpectra; } }
        public IList<SampleDS.SpectrumRow> BlackSpectra { get { return this.blackSpectra; } }
        public Guid MeasurementOid { get { return this.measurementOid; } }
        /// <summary>
        /// Set by AddRow when a row pairs this group with another, and read by CopyOneRow to reuse
        /// the partner's measurement.
        /// </summary>
        internal BlackWhiteGeometry OtherBlackWhiteGeometry { get { return this.otherBlackWhiteGeometry; } set { this.otherBlackWhiteGeometry = value; } }
        /// <summary>
        /// Set by CopyOneRow after it creates a measurement, so later rows of this group target the
        /// same measurement.
        /// </summary>
        internal Guid OtherMeasurementOid { get { return this.otherMeasurementOid; } set { this.otherMeasurementOid = value; } }
        #endregion
    }
}
