/*
 * Builds the request for one stored datalog record by number: the parameter type, the upload
 * command type, then the record number encoded by M3ApCommandParser.FromInteger.
 */
using TelbeTro.Services;

namespace TelbeTro
{
    internal class DatalogRecordHostUploadCommand : HostBaseCommand
    {
        public DatalogRecordHostUploadCommand(int recordNumber)
        {
            RecordNumber = recordNumber;
        }

        public override M3ApParameterType ParamType => M3ApParameterType.DatalogRecord;

        public M3ApDatalogRecordCommandType CommandType => M3ApDatalogRecordCommandType.Upload;

        public int RecordNumber { get; }

        protected override string GetString() => string.Concat(ParamType, CommandType, M3ApCommandParser.FromInteger(RecordNumber));
    }
}
