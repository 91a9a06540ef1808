/*
 * Reads one set of colour-difference results out of the typed ColorDifference table without
 * letting missing data throw. Every public value goes through FirstRow, LightRow and the two Value
 * helpers, which check that the row exists and test IsNull before reading a column. The typed
 * getters, which would throw on DBNull, are therefore never reached for an absent value. Nothing
 * is cached: each property looks its row up again, so it reflects the table as it stands at the
 * call.
 */
namespace Selratia.Biz.Datasets {

    /// <summary>
    /// IColorDifferenceData over the DataSet: the main values come from the first ColorDifference
    /// row (the main illuminant), MetamerismIndex1..3 from the per-light rows 1..3 when present.
    /// A missing row or a null column reads as null (strings, nullable values) or NaN.
    /// </summary>
    public partial class ColorDifferenceDS {

        /// <summary>
        /// Row 0 holds the main illuminant; an empty table yields null, which every caller below
        /// checks for.
        /// </summary>
        private ColorDifferenceRow FirstRow => this.ColorDifference.Count > 0 ? this.ColorDifference[0] : null;

        /// <summary>
        /// Non-nullable form for the main row: a missing row and a DBNull cell both become NaN, so
        /// callers test with double.IsNaN rather than for null.
        /// </summary>
        private double Value(global::System.Data.DataColumn column) => Value(FirstRow, column) ?? double.NaN;

        private static double? Value(ColorDifferenceRow row, global::System.Data.DataColumn column) =>
            row == null || row.IsNull(column) ? (double?)null : global::System.Convert.ToDouble(row[column]);

        /// <summary>
        /// Indexes 1 to 3 are the extra lights; with two rows in the table, LightRow(1) is the
        /// second row and LightRow(2) and LightRow(3) are null.
        /// </summary>
        private ColorDifferenceRow LightRow(int index) => this.ColorDifference.Count > index ? this.ColorDifference[index] : null;

        private string LightOf(int index) => LightRow(index) == null || LightRow(index).IsLightNull() ? null : LightRow(index).Light;

        private int? ObserverOf(int index) => LightRow(index) == null || LightRow(index).IsObserverNull() ? (int?)null : LightRow(index).Observer;

        public string Illuminant => FirstRow == null || FirstRow.IsLightNull() ? null : FirstRow.Light;
        /// <summary>
        /// A missing row or a null observer reads as 0, not null, unlike the nullable per-light
        /// observers below.
        /// </summary>
        public int Observer => FirstRow == null || FirstRow.IsObserverNull() ? 0 : FirstRow.Observer;
        public double dL => Value(this.ColorDifference.dLColumn);
        public double da => Value(this.ColorDifference.daColumn);
        public double db => Value(this.ColorDifference.dbColumn);
        public double dC => Value(this.ColorDifference.dCColumn);
        public double dH => Value(this.ColorDifference.dHColumn);
        public double dE => Value(this.ColorDifference.dEColumn);
        public double CMC => Value(this.ColorDifference.CMCColumn);
        public double FMC2 => Value(this.ColorDifference.FMC2Column);
        public double E94 => Value(this.ColorDifference.E94Column);
        public double E00 => Value(this.ColorDifference.E00Column);
        public double IndexOfMetamerism => Value(this.ColorDifference.IndexOfMetamerismColumn);
        public double ColorInconstancyIndex => Value(this.ColorDifference.ColorInconstancyIndexColumn);
        public double dE_Hunter => Value(this.ColorDifference.dE_HunterColumn);
        public double dab_Hunter => Value(this.ColorDifference.dab_HunterColumn);
        public double dL_Hunter => Value(this.ColorDifference.dL_HunterColumn);
        public double da_Hunter => Value(this.ColorDifference.da_HunterColumn);
        public double db_Hunter => Value(this.ColorDifference.db_HunterColumn);
        public double dX => Value(this.ColorDifference.dXColumn);
        public double dY => Value(this.ColorDifference.dYColumn);
        public double dZ => Value(this.ColorDifference.dZColumn);
        /// <summary>
        /// Same IndexOfMetamerism column as IndexOfMetamerism above, but taken from a later row and
        /// kept nullable, so with only one row all three indexes are null.
        /// </summary>
        public double? MetamerismIndex1 => Value(LightRow(1), this.ColorDifference.IndexOfMetamerismColumn);
        public double? MetamerismIndex2 => Value(LightRow(2), this.ColorDifference.IndexOfMetamerismColumn);
        public double? MetamerismIndex3 => Value(LightRow(3), this.ColorDifference.IndexOfMetamerismColumn);
        public string MetamerismIndex1Illuminant => LightOf(1);
        public string MetamerismIndex2Illuminant => LightOf(2);
        public string MetamerismIndex3Illuminant => LightOf(3);
        public int? MetamerismIndex1Observer => ObserverOf(1);
        public int? MetamerismIndex2Observer => ObserverOf(2);
        public int? MetamerismIndex3Observer => ObserverOf(3);
    }
}
