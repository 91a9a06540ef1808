using System;
using System.Threading.Tasks;

namespace Selratia.Licensing.Abstractions;

/// <summary>
/// Downloads licence files and black lists from the licence server.
/// </summary>
public interface IColibriLicensingHttpClient
{
    Task<byte[]> GetByteArrayAsync(string uri);

    Task<byte[]> GetByteArrayAsync(Uri uri);
}
