/*
 * Pastes result XML into an optional target folder by passing it to ResultImpl.Paste with the flag
 * set to true.
 */
namespace Selratia.Biz.Recipe
{
    using System;

    using Selratia.Biz.Interfaces;
    using Selratia.BusinessObject;

    public class ResultPaste : IResultPaste
    {
        public bool PasteResult(string resultXmlData, Guid? folderOid)
        {
            return ResultImpl.Paste(resultXmlData, folderOid, true);
        }
    }
}
