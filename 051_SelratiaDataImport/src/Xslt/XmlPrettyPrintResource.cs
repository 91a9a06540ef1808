/*
 * Returns the embedded XmlPrettyPrint.xslt resource, resolved relative to this type's namespace,
 * as a stream; throws if it is missing. The caller owns and disposes the stream.
 */
using System;
using System.IO;

namespace Selratia.DataImport.Xslt
{
    public static class XmlPrettyPrintResource
    {
        private static readonly Type Type = typeof(XmlPrettyPrintResource);

        private const string FileName = "XmlPrettyPrint.xslt";

        public static Stream Resource
        {
            get
            {
                //read embedded XSLT for formatting the submission file
                if (Type.Assembly.GetManifestResourceStream(Type, FileName) is not { } prettyPrintStream)
                {
                    throw new Exception("Could not load resource.");
                }

                return prettyPrintStream;
            }
        }
    }
}
