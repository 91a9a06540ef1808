/*
 * Builds the command that sends a datalog record to the instrument. Its wire text is the parameter
 * type, the download command type and the record's own text, joined with no separators.
 */
using TelbeTro.Tuples;

namespace TelbeTro
{
    internal class DatalogRecordHostDownloadCommand : HostBaseCommand
    {
        public DatalogRecordHostDownloadCommand(M3ApDatalogRecord datalogRecord)
        {
            DatalogRecord = datalogRecord;
        }

        public override M3ApParameterType ParamType => M3ApParameterType.DatalogRecord;

        /// <summary>
        /// Uses the download command type.
        /// </summary>
        public M3ApDatalogRecordCommandType CommandType => M3ApDatalogRecordCommandType.Download;

        public M3ApDatalogRecord DatalogRecord { get; }

        protected override string GetString() => 
            string.Concat(ParamType, this.CommandType, this.DatalogRecord);
    }
}
