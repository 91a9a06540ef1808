/*
 * Holds a short priority flag and nine float parameter values as independent settable properties.
 * Nothing here validates them or relates them to one another, and all of them start at zero.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz
{
    public class SmnxVisualCheckFlag
    {
        public short VisualCheckPriorityFlag { get; set; }

        public float F555ParamValue1 { get; set; }
        public float F555ParamValue2 { get; set; }
        public float F555ParamValue3 { get; set; }
        public float F555ParamValue4 { get; set; }
        public float F555ParamValue5 { get; set; }
        public float F555ParamValue6 { get; set; }
        public float F555ParamValue7 { get; set; }
        public float F555ParamValue8 { get; set; }
        public float F555ParamValue9 { get; set; }
    }
}
