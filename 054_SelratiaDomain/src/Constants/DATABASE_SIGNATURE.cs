namespace Selratia.Domain.Constants
{
    public static class DATABASE_SIGNATURE
    {
        /// <summary>
        /// Signature strings that mark the database kind.
        /// </summary>
        public const string DEMO = "{8E665C44-91C1-4402-9218-B806480714F0}";
        public const string BETA = "{3910A17E-CC20-4268-95C4-8DAFA5BB2F99}";
        public const string RELEASE = "{11F1EA68-DE46-4A65-BB80-E47E5971C931}";
        /// <summary>
        /// Marker strings; PUBLISHER and PUBLICATION end in '=' so a value follows them.
        /// </summary>
        public const string DONOTUPDATE = "DONOTUPDATE";
        public const string ALLOWEDPROCEDURESVERSIONS = "ALLOWEDPROCEDURESVERSIONS";
        public const string PUBLISHER = "PUBLISHER=";
        public const string PUBLICATION = "PUBLICATION=";

        /// <summary>
        /// Schema is upgraded if sequence number is greater than the espected one
        /// If Procedures need an update - set the revision sequence number 
        ///  to a value above the EXSPECTED_SCHEMA_VERSION
        /// </summary>
        public const int SCHEMA_VERSION = 324;
        /// <summary>
        /// Procedures have their own version number, separate from the schema version.
        /// </summary>
        public const int PROCEDURES_VERSION = 457;
        /// <summary>
        /// Schema versions from 2000 upward are treated separately from the numbered scripts.
        /// </summary>
        public const int EF_THRESHOLD_SCHEMA_VERSION = 2000;

        /// <summary>
        /// Table names used literally in queries.
        /// </summary>
        public const string ResultTableName = "Result";
        public const string ColorantSetTableName = "ColorantSet";
    }
}
