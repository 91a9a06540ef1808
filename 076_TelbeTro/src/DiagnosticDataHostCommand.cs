/*
 * Builds the diagnostic-data request. Its only instance, Request, sends the parameter type
 * followed by the fixed type text "0001".
 */
namespace TelbeTro
{
    internal class DiagnosticDataHostCommand : HostBaseCommand
    {
        private DiagnosticDataHostCommand(string type)
        {
            Type = type;
        }

        public string Type { get; }

        public static readonly DiagnosticDataHostCommand Request = new DiagnosticDataHostCommand("0001");

        public override M3ApParameterType ParamType => M3ApParameterType.DiagnosticData;

        protected override string GetString() => ParamType + Type;
    }
}
