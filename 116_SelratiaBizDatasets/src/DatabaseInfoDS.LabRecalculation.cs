using System.IO;
using System.Xml;
using Selratia.Domain.Computation;

namespace Selratia.Biz.Datasets {
    // Hand-kept: reading the source database's colorimetry back from copied clipboard data.
    public partial class DatabaseInfoDS {
        // The clipboard fields of a paste (split at '|') end with the DatabaseInfoDS XML of
        // the database the data was copied from. Lab values are recalculated when that database's illuminant or
        // observer differs from the current one, or when the copy carries no readable database info.
        public static bool LabRecalculationRequired(string[] clipboardFields) {
            if (clipboardFields == null || clipboardFields.Length == 0) {
                return true;
            }

            var info = new DatabaseInfoDS();
            try {
                info.ReadXml(new XmlTextReader(new StringReader(clipboardFields[clipboardFields.Length - 1])) { DtdProcessing = DtdProcessing.Prohibit });
            }
            catch (XmlException) {
                return true;
            }

            if (info.DatabaseInfo.Count == 0) {
                return true;
            }

            DatabaseInfoRow row = info.DatabaseInfo[0];
            if (row.IsIlluminantNull() || row.IsObserverNull()) {
                return true;
            }

            return row.Illuminant != (string)ColorimetryGlobals.Illuminant || row.Observer != (int)ColorimetryGlobals.Observer;
        }
    }
}
