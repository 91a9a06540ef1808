/*
 * Keeps database credentials per server name in an encrypted text file under the user
 * configuration folder, and falls back to a fixed default user and password. The file is read once
 * into a static dictionary on first use, so all instances share it. Adding or changing an entry
 * updates that dictionary and rewrites the whole file, encrypted, from it.
 */
using System.Text;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework;
using Selratia.Framework.EncryptionDecryption;
using Selratia.Domain.WinForms.Services;
using Selratia.Framework.Collections;
using log4net;

namespace Selratia.Services.Legacy.Database;

public class ConfigReader : IConfigReader
{
	#region Construction
	#endregion Construction Complete

	#region Fields
	private const string PassPhrase = "<passphrase>";       // can be any string
	private const string InitVector = "<init-vector-16>";   // must be 16 bytes
	/// <summary>
	/// Put in front of the ciphertext when writing. When reading, as many characters as its length
	/// are removed before decrypting.
	/// </summary>
	private const string EncryptionMarker="@ ";
	/// <summary>
	/// Splits each plain line into exactly three fields: server name, user id, password.
	/// </summary>
	private const string Separator = "@@";
	private const string ConfigFile = "\\config.txt";

	/// <summary>
	/// Static, so every instance, even across DI scopes, reads and edits the same entries. It is
	/// filled lazily by ServerAccessList.
	/// </summary>
	private static MDictionary<string, ServerAccess> serverAccessList;
	#endregion Fields Complete

	#region Properties
	/// <summary>
	/// A null server name, or one with no entry, leaves the default credentials in the out values.
	/// </summary>
	public void GetDatabaseUserPw(string serverName, out string userId, out string password)
	{
		// default credentials
		userId = "SelratiaClient";
		password = "<default-password>";

		// credentials from file
		if (serverName == null)
			return;

		ServerAccess serverAccess = GetServerAccess(serverName);
		if (serverAccess == null)
			return;
		userId = serverAccess.UserId;
		password = serverAccess.Password;
	}

	private ServerAccess GetServerAccess(string name)
	{
		// Keys are stored lowercase, so "SRV01" and "srv01" find the same entry.
		if (!ServerAccessList.ContainsKey(name.ToLower()))
			return null;
		return ServerAccessList[name.ToLower()];
	}

	private static MDictionary<string, ServerAccess> InitServerAccessList()
	{
		MDictionary<string, ServerAccess> result = new MDictionary<string, ServerAccess>();
		try
		{
			string configFile = ColibriPaths.Instance.UserConfigurationPath + ConfigFile;
			// A missing file gives an empty list, so every lookup returns the defaults.
			if (!File.Exists(configFile))
				return result;

			string input;
			using (StreamReader streamReader = new StreamReader(configFile))
			{
				input = streamReader.ReadToEnd(); // <- encrypted
			}

			RijndaelEnhanced rijndaelEnhanced = new RijndaelEnhanced(PassPhrase, InitVector);
			input = input.Remove(0, EncryptionMarker.Length);
			string serverAccess = rijndaelEnhanced.Decrypt(input);	// <- decrypted lines
			string[] accessLines = serverAccess.Split([Environment.NewLine], StringSplitOptions.RemoveEmptyEntries);
			foreach (string accessLine in accessLines)
			{
				try
				{
					string[] accessInfo = accessLine.Split([Separator], StringSplitOptions.None);
					// A line that does not split into exactly three parts is ignored. Any
					// exception from a line, such as from Add, is logged and only that line is
					// skipped.
					if (accessInfo.Length == 3)
					{
						ServerAccess serverAccessItem = new ServerAccess();
						serverAccessItem.ServerName = accessInfo[0].ToLower();
						serverAccessItem.UserId = accessInfo[1];
						serverAccessItem.Password = accessInfo[2];
						result.Add(serverAccessItem.ServerName, serverAccessItem);
					}
				}
				catch (Exception ex)
				{
					LogManager.GetLogger(typeof(ConfigReader)).Error("Error reading server access line", ex);
				}
			}
		}
		catch (Exception ex)
		{
			LogManager.GetLogger(typeof(ConfigReader)).Error("Error reading server access list file", ex);
		}
		return result;
	}

	public string GetDatabaseUserId(string serverName)
	{
		GetDatabaseUserPw(serverName, out string userId, out string _);
		return userId;
	}

	public string GetDatabasePassword(string serverName)
	{
		GetDatabaseUserPw(serverName, out string _, out string password);
		return password;
	}
	#endregion Properties Complete

	#region Methods
	public void AddDatabaseUserPw(string serverName, string userId, string password)
	{
		// A null name is stored under the empty key. An existing entry is changed in place, so its
		// old credentials are overwritten.
		string serverNameLower = serverName?.ToLower() ?? "";
		ServerAccess serverAccess;
		if (ServerAccessList.ContainsKey(serverNameLower))
		{
			serverAccess = ServerAccessList[serverNameLower];
		}
		else
		{
			serverAccess = new ServerAccess { ServerName = serverNameLower };
			ServerAccessList.Add(serverAccess.ServerName, serverAccess);
		}
		serverAccess.UserId = userId;
		serverAccess.Password = password;

		WriteToFile();
	}

	private void WriteToFile()
	{
		// append is false, so the file is replaced by the full current list every time.
		using (StreamWriter sw = new StreamWriter(ColibriPaths.Instance.UserConfigurationPath + ConfigFile, false))
		{
			sw.Write(ServerAccessListEncrypted);
		}
	}

	private string ServerAccessListEncrypted
	{
		get {
			RijndaelEnhanced rijndaelEnhanced = new RijndaelEnhanced(PassPhrase, InitVector);
			return EncryptionMarker + rijndaelEnhanced.Encrypt(ServerAccessListPlain);
		}
	} 

	private string ServerAccessListPlain
	{
		get
		{
			StringBuilder sb = new StringBuilder();
			foreach (ServerAccess serverAccess in ServerAccessList.Values)
			{
				// AppendLine ends each entry with Environment.NewLine, the same separator the
				// reader splits on.
				sb.AppendLine( serverAccess.ServerName + Separator + serverAccess.UserId + Separator + serverAccess.Password );
			}
			return sb.ToString();
		}
	} 

	/// <summary>
	/// The first access from any instance loads the file; later accesses return the same static
	/// dictionary.
	/// </summary>
	private MDictionary<string, ServerAccess> ServerAccessList => serverAccessList ??= InitServerAccessList();
	#endregion Methods Complete
}
