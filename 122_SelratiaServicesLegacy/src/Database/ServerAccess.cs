namespace Selratia.Services.Legacy.Database;

/// <summary>
/// One line of the encrypted server access list that <see cref="ConfigReader"/> reads and writes:
/// the server's name (lower case) and the database user and password for it.
/// </summary>
internal class ServerAccess
{
	public string ServerName { get; set; }
	public string UserId { get; set; }
	public string Password { get; set; }
}
