/*
 * Defines the set of QC states, each pairing a QC_STATE_ENUM value with a display name read from
 * resources once during type initialization. Every instance registers in a static dictionary as it
 * is constructed, so lookups and enumeration cover exactly the states declared here.
 */
using System.Collections.Generic;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants
{
    public class QcState
    {
        /// <summary>
        /// Must precede the instances, whose constructors add to it; a repeated enum value would
        /// throw during type initialization.
        /// </summary>
        private static readonly Dictionary<QC_STATE_ENUM, QcState> Dictionary = new Dictionary<QC_STATE_ENUM, QcState>();

        public static readonly QcState Unknown = new QcState(QC_STATE_ENUM.UNKNOWN, LiteralsResx.UNKNOWN);
        public static readonly QcState Template = new QcState(QC_STATE_ENUM.TEMPLATE, LiteralsResx.Template);
        public static readonly QcState Preparation = new QcState(QC_STATE_ENUM.PREPARATION, LiteralsResx.Preparation);
        public static readonly QcState ProofPrint = new QcState(QC_STATE_ENUM.PROOFPRINT, LiteralsResx.ProofPrint);
        public static readonly QcState PreProduction = new QcState(QC_STATE_ENUM.PREPRODUCTION, LiteralsResx.PreProduction);
        public static readonly QcState OkPrint = new QcState(QC_STATE_ENUM.OK_PRINT, LiteralsResx.OkPrint);
        public static readonly QcState Production = new QcState(QC_STATE_ENUM.PRODUCTION, LiteralsResx.Production);
        public static readonly QcState ProductionRejected = new QcState(QC_STATE_ENUM.PRODUCTION_REJECTED, LiteralsResx.ProductionRejected);
        public static readonly QcState ProductionPaused = new QcState(QC_STATE_ENUM.PRODUCTION_PAUSED, LiteralsResx.ProductionPaused);
        public static readonly QcState Done = new QcState(QC_STATE_ENUM.DONE, LiteralsResx.DONE);
        public static readonly QcState Closed = new QcState(QC_STATE_ENUM.CLOSED, LiteralsResx.Closed);
        public static readonly QcState Deleted = new QcState(QC_STATE_ENUM.DELETED, LiteralsResx.Deleted);

        private QcState(QC_STATE_ENUM qcStateEnum, string displayName)
        {
            this.QcStateEnum = qcStateEnum;
            this.DisplayName = displayName;
            Dictionary.Add(this.QcStateEnum, this);
        }

        public QC_STATE_ENUM QcStateEnum { get; }

        public string DisplayName { get; }

        /// <summary>
        /// Any enum value without a declared instance maps to Unknown, so callers never receive
        /// null.
        /// </summary>
        public static QcState FromEnumOrDefault(QC_STATE_ENUM qcStateEnum)
        {
            return Dictionary.TryGetValue(qcStateEnum, out var value)
                       ? value
                       : Unknown;
        }
        
        /// <summary>
        /// Returns the dictionary's live value collection, with Unknown and Deleted included.
        /// </summary>
        public static IReadOnlyCollection<QcState> GetAllQcStates() => Dictionary.Values;
    }
}
