using System;

namespace Selratia.Biz.Interfaces
{
	public interface IQcJobPaste
	{
        // folderOidNullable, if target folder is other than where the copied job resides (e.g. "paste as new job")
        bool PasteQcJob(string jobData, Guid? folderOidNullable);
	}
}
