/*
 * Fills a new SampleRow from 37 positional arguments, one typed setter per column, then adds the
 * row to the table and returns it. The value-typed arguments cannot carry null, so their columns
 * always receive a concrete value in this form. The AddSampleRow overload in SampleDS.FromDomain
 * is the form that can leave columns null.
 */
namespace Selratia.Biz.Datasets {
    // Hand-kept: the AddSampleRow form every caller uses, over the sample's first 37
    // columns in the order the callers pass them; the columns it does not name keep their defaults.
    public partial class SampleDS {
        public partial class SampleDataTable {
            public SampleRow AddSampleRow(System.Guid Sample_OID, int SampleType, System.Guid Backing_Sample_OID, System.Guid Whitebase_SampleOID,
                    string Name, string Memo, double Contrast, double Thickness, double Viscosity, double Topcoat, double Titer, int Technology, int Contact,
                    double L, double a, double b, double C, double h, System.DateTime CreationDate, System.DateTime ModificationDate, int ExpertRating,
                    decimal Price, bool SelectedCalibration, double BatchAmount, bool Metallic, double BreakdownLevel, string ID, int Status,
                    System.DateTime ExpirationDate, double Concentration, double SubstrateFactor, double RenderCorrection, string SampleCode,
                    int FormulationType, int ColorimetrySampleType, bool ManuallyChanged, string RecipeInfo) {
                // NewSampleRow gives a detached row that carries the column defaults, so any
                // column not assigned below keeps its default.
                SampleRow row = this.NewSampleRow();
                row.Sample_OID = Sample_OID;
                row.SampleType = SampleType;
                // Both OIDs take a Guid, never null, so a sample without a backing or white base
                // still gets a value in these columns.
                row.Backing_Sample_OID = Backing_Sample_OID;
                row.Whitebase_SampleOID = Whitebase_SampleOID;
                row.Name = Name;
                row.Memo = Memo;
                row.Contrast = Contrast;
                row.Thickness = Thickness;
                row.Viscosity = Viscosity;
                row.Topcoat = Topcoat;
                row.Titer = Titer;
                row.Technology = Technology;
                row.Contact = Contact;
                row.L = L;
                row.a = a;
                row.b = b;
                row.C = C;
                row.h = h;
                row.CreationDate = CreationDate;
                row.ModificationDate = ModificationDate;
                row.ExpertRating = ExpertRating;
                // Price is the only decimal in this form; the other measures are doubles.
                row.Price = Price;
                row.SelectedCalibration = SelectedCalibration;
                row.BatchAmount = BatchAmount;
                row.Metallic = Metallic;
                row.BreakdownLevel = BreakdownLevel;
                row.ID = ID;
                row.Status = Status;
                row.ExpirationDate = ExpirationDate;
                row.Concentration = Concentration;
                row.SubstrateFactor = SubstrateFactor;
                row.RenderCorrection = RenderCorrection;
                row.SampleCode = SampleCode;
                row.FormulationType = FormulationType;
                row.ColorimetrySampleType = ColorimetrySampleType;
                row.ManuallyChanged = ManuallyChanged;
                row.RecipeInfo = RecipeInfo;
                // The row is added only after all 37 columns are set, so any table constraint is
                // checked here.
                this.Rows.Add(row);
                return row;
            }
        }
    }
}
