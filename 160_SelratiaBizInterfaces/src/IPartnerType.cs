using System;

namespace Selratia.Biz.Interfaces
{
	/// <summary>
	/// Summary description for IPartnerType.
	/// </summary>
    public interface IPartnerType
    {

        Guid OID { get; }

        string Name { get; }

    }
}
