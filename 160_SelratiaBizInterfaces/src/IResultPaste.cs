/*
 * Pastes a result from XML text into an optional target folder and returns a bool.
 */
using System;
using Selratia.Domain.Constants;

namespace Selratia.Biz.Interfaces
{
	public interface IResultPaste
    {
        bool PasteResult(string resultXmlData, Guid? folderOid);
    }
}
