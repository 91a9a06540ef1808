/*
 * Declares pasting a sample from XML text into an optional folder, with a bool result.
 */
using System;

namespace Selratia.Biz.Interfaces
{
    public interface ISamplePaste
    {
        bool PasteSample(string sampleXmlData, Guid? folderOid);
    }
}
