/*
 * Builds the row model for a grid that compares spectrum conditions side by side. The model is a
 * fixed list of twelve rows, each holding one string cell per compared column: standard, target,
 * substrate, sample and predicted. UpdateData fills a single column across all rows from one
 * SpectrumConditionsRow, and SpecCondDataRow.SetValue routes each value to the matching private
 * field by reflection. The last row holds a compatibility score against the standard's conditions.
 * WarningLevelTooHigh records whether any filled column reached LEVEL_2 or higher, and callers
 * reset it before refilling.
 */
using System;
using System.ComponentModel;

using Selratia.Domain.Constants;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Localization.Abstractions;
using System.Reflection;

namespace Selratia.Controls {
    /// <summary>
    /// Grids can bind to this list directly. Rows are created once in the constructor, and
    /// afterwards only their cells are rewritten.
    /// </summary>
    internal class SpecCondDataTable : BindingList<SpecCondDataRow> {
        /// <summary>
        /// Resolved once for the type. If no object factory is set, this is null, and that null is
        /// passed on to the warning-level calculation.
        /// </summary>
        private static readonly IInstrumentTypeService InstrumentTypeService = ServiceLocator.ObjectFactory?.Create<IInstrumentTypeService>();
        private static readonly Literals lit = Literals.Instance;

        private readonly SpecCondDataRow modeRow;
        private readonly SpecCondDataRow geometryRow;
        private readonly SpecCondDataRow specularComponentRow;
        private readonly SpecCondDataRow rangeRow;
        private readonly SpecCondDataRow stepSizeRow;
        private readonly SpecCondDataRow originRow;
        private readonly SpecCondDataRow supplierRow;
        private readonly SpecCondDataRow typeRow;
        private readonly SpecCondDataRow serialNumberRow;
        private readonly SpecCondDataRow apertureRow;
        private readonly SpecCondDataRow cutoffRow;
        private readonly SpecCondDataRow differenceRow;
        /// <summary>
        /// Sticky flag. UpdateData only ever sets it to true, so it reports whether any column
        /// filled since the last reset hit the threshold.
        /// </summary>
        private bool warningLevelTooHigh;

        /// <summary>
        /// Row order matters: the compatibility row must be added last, because the control finds
        /// it at index Count - 1 when drawing and sizing rows.
        /// </summary>
        public SpecCondDataTable() {
            modeRow = new SpecCondDataRow("Mode", lit["MODE"]);
            Add(modeRow);
            geometryRow = new SpecCondDataRow("Geometry", lit["GEOMETRY"]);
            Add(geometryRow);
            specularComponentRow = new SpecCondDataRow("SpecularComponent", lit["SPECULAR_COMPONENT"]);
            Add(specularComponentRow);
            rangeRow = new SpecCondDataRow("Range", lit["RANGE"]);
            Add(rangeRow);
            stepSizeRow = new SpecCondDataRow("StepSize", lit["STEPSIZE"]);
            Add(stepSizeRow);
            originRow = new SpecCondDataRow("Origin", lit["SPECTRUM_ORIGIN"]);
            Add(originRow);
            supplierRow = new SpecCondDataRow("InstrumentSupplier", lit["INSTRUMENT_SUPPLIER"]);
            Add(supplierRow);
            typeRow = new SpecCondDataRow("InstrumentType", lit["Instrument"]);
            Add(typeRow);
            serialNumberRow = new SpecCondDataRow("InstrumentSerialNumber", lit["SerialNo"]);
            Add(serialNumberRow);
            apertureRow = new SpecCondDataRow("Aperture", lit["Aperture"]);
            Add(apertureRow);
            cutoffRow = new SpecCondDataRow("CutOff", lit["Filter"]);
            Add(cutoffRow);
            differenceRow = new SpecCondDataRow("Difference", lit["SPECTRUM_CONDITIONS_COMPATIBILITY"]);
            Add(differenceRow);
        }

        /// <summary>
        /// Has a setter so the owning control can clear it before refilling all columns.
        /// </summary>
        public bool WarningLevelTooHigh {
            [System.Diagnostics.DebuggerStepThrough]
            get { return warningLevelTooHigh; }
            [System.Diagnostics.DebuggerStepThrough]
            set { warningLevelTooHigh = value; }
        }

        /// <summary>
        /// Fills one column's cell in every row. column must name a private field of
        /// SpecCondDataRow, matched case-insensitively ("Target" → target). standardSpecCondRow is
        /// the reference for the score and is ignored for the "Standard" column.
        /// </summary>
        internal void UpdateData(SampleDS.SpectrumConditionsRow standardSpecCondRow, SampleDS.SpectrumConditionsRow specCondRow, string column) {
            // With no conditions, every cell of the column is cleared so values from an earlier
            // call do not linger.
            if (specCondRow == null) {
                modeRow.SetValue(column, null);
                geometryRow.SetValue(column, null);
                specularComponentRow.SetValue(column, null);
                rangeRow.SetValue(column, null);
                stepSizeRow.SetValue(column, null);
                originRow.SetValue(column, null);
                supplierRow.SetValue(column, null);
                typeRow.SetValue(column, null);
                serialNumberRow.SetValue(column, null);
                apertureRow.SetValue(column, null);
                cutoffRow.SetValue(column, null);
                differenceRow.SetValue(column, null);
                return;
            }

            modeRow.SetValue(column, specCondRow.Mode);
            // The specular row shows the display name of the combined specular/geometry type,
            // using the OrDefault lookups. The geometry row shows the raw stored string.
            var geom = GeometryType.GetGeometryType(specCondRow.Geometry);
            var spec = SpecularType.GetSpecularTypeOrDefaultByCode(specCondRow.Specular);
            var specGeom = SpecularGeometryType.FromSpecularAndGeometryOrDefault(geom, spec);
            geometryRow.SetValue(column, specCondRow.Geometry);
            var specularType = specGeom.GetSpecularType();
            specularComponentRow.SetValue(column, specularType.GetDisplayNameWithoutAsterisk());


            // The range runs from the first value to the last sampled one, first + (count - 1) *
            // step. For example, first 400, step 10 and count 31 give "400 - 700". The cell is
            // left empty if any of the three is null.
            rangeRow.SetValue(column, specCondRow.IsFirstValueNull() || specCondRow.IsStepNull() || specCondRow.IsValuesCountNull() ? null : specCondRow.FirstValue.ToString() + " - " + (specCondRow.FirstValue + (specCondRow.ValuesCount - 1) * specCondRow.Step).ToString());
            stepSizeRow.SetValue(column, specCondRow.IsStepNull() ? null : specCondRow.Step.ToString());
            originRow.SetValue(column, specCondRow.IsOriginNull() ? null : specCondRow.Origin);
            supplierRow.SetValue(column, specCondRow.IsInstrumentSupplierNull() ? null : specCondRow.InstrumentSupplier);
            typeRow.SetValue(column, specCondRow.IsInstrumentTypeNull() ? null : specCondRow.InstrumentType);
            serialNumberRow.SetValue(column, specCondRow.IsInstrumentSerialNumberNull() ? null : specCondRow.InstrumentSerialNumber);
            apertureRow.SetValue(column, specCondRow.IsApertureNull() ? null : specCondRow.Aperture);
            cutoffRow.SetValue(column, specCondRow.IsCutOffNull() ? null : specCondRow.CutOff.ToString());

            // The score is 10 minus the warning level's integer value, so a level cast to 3 shows
            // "7". The control colours this text by its number, and LEVEL_2 or above also latches
            // the flag.
            if (standardSpecCondRow != null && column != "Standard") {
                var prob = BusinessLayerHelper.GetSpectrumConditionsWarningLevel(standardSpecCondRow, specCondRow, InstrumentTypeService);
                if (prob >= SPECTRUM_COMPATIBILITY_WARNING.LEVEL_2) {
                    warningLevelTooHigh = true;
                }

                differenceRow.SetValue(column, (10 - (int)prob).ToString());
            } else {
                differenceRow.SetValue(column, null);
            }
        }
    }

    /// <summary>
    /// One grid row. Id is a fixed key and Caption the localized label. The other five fields are
    /// the per-column cells, read through properties of the same names.
    /// </summary>
    internal class SpecCondDataRow {
        private string id;
        private string caption;
        private string standard;
        private string target;
        private string substrate;
        private string sample;
        private string predicted;

        /// <summary>
        /// Writes a cell through reflection, ignoring case, so "Sample" reaches the private field
        /// sample. If no non-public instance field matches, GetField returns null and the next call
        /// throws NullReferenceException.
        /// </summary>
        public void SetValue(string field, string value) {
            var fieldInfo = GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.IgnoreCase);
            fieldInfo.SetValue(this, value);
        }

        public SpecCondDataRow(string id, string caption) {
            Id = id;
            Caption = caption;
        }

        public string Id {
            [System.Diagnostics.DebuggerStepThrough]
            get { return id; }
            [System.Diagnostics.DebuggerStepThrough]
            set { id = value; }
        }

        public string Caption {
            [System.Diagnostics.DebuggerStepThrough]
            get { return caption; }
            [System.Diagnostics.DebuggerStepThrough]
            set { caption = value; }
        }

        public string Predicted {
            [System.Diagnostics.DebuggerStepThrough]
            get { return predicted; }
            [System.Diagnostics.DebuggerStepThrough]
            set { predicted = value; }
        }

        public string Sample {
            [System.Diagnostics.DebuggerStepThrough]
            get { return sample; }
            [System.Diagnostics.DebuggerStepThrough]
            set { sample = value; }
        }

        public string Standard {
            [System.Diagnostics.DebuggerStepThrough]
            get { return standard; }
            [System.Diagnostics.DebuggerStepThrough]
            set { standard = value; }
        }

        public string Target {
            [System.Diagnostics.DebuggerStepThrough]
            get { return target; }
            [System.Diagnostics.DebuggerStepThrough]
            set { target = value; }
        }

        public string Substrate {
            [System.Diagnostics.DebuggerStepThrough]
            get { return substrate; }
            [System.Diagnostics.DebuggerStepThrough]
            set { substrate = value; }
        }
    }
}
