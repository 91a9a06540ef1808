using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Selratia.Services.Legacy.Filesystem
{
	/// <summary>
	/// The current user's write and create rights on a file or folder, read from its access control
	/// list (a deny rule for the user or one of the user's groups wins over an allow rule). Where the
	/// platform offers no access control lists, the rights are found by trying: writing to the file,
	/// or creating a file in the folder.
	/// </summary>
	public class UserFileAccessRights
	{
		public UserFileAccessRights(string path)
		{
			try
			{
				ReadFromAccessControlList(path);
			}
			catch(Exception ex) when(ex is PlatformNotSupportedException || ex is NotSupportedException || ex is NotImplementedException)
			{
				ReadByTrying(path);
			}
			catch(Exception ex) when(ex is UnauthorizedAccessException || ex is IOException)
			{
				CanWrite = false;
				CanCreateFiles = false;
			}
		}

		public bool CanWrite { get; private set; }

		public bool CanCreateFiles { get; private set; }

		private void ReadFromAccessControlList(string path)
		{
			var security = Directory.Exists(path)
				? (FileSystemSecurity)Directory.GetAccessControl(path)
				: File.GetAccessControl(path);
			var rules = security.GetAccessRules(true, true, typeof(SecurityIdentifier));
			var identity = WindowsIdentity.GetCurrent();
			bool allowWrite = false, denyWrite = false, allowCreate = false, denyCreate = false;
			foreach(FileSystemAccessRule rule in rules)
			{
				var sid = (SecurityIdentifier)rule.IdentityReference;
				if(!sid.Equals(identity.User) && (identity.Groups is null || !identity.Groups.Contains(sid)))
				{
					continue;
				}
				var deny = rule.AccessControlType == AccessControlType.Deny;
				if((rule.FileSystemRights & FileSystemRights.WriteData) == FileSystemRights.WriteData)
				{
					if(deny) denyWrite = true; else allowWrite = true;
				}
				if((rule.FileSystemRights & FileSystemRights.CreateFiles) == FileSystemRights.CreateFiles)
				{
					if(deny) denyCreate = true; else allowCreate = true;
				}
			}
			CanWrite = allowWrite && !denyWrite;
			CanCreateFiles = allowCreate && !denyCreate;
		}

		private void ReadByTrying(string path)
		{
			if(Directory.Exists(path))
			{
				try
				{
					var probe = Path.Combine(path, Guid.NewGuid().ToString("N") + ".tmp");
					using(new FileStream(probe, FileMode.CreateNew, FileAccess.Write, FileShare.None, 1, FileOptions.DeleteOnClose))
					{
					}
					CanWrite = true;
					CanCreateFiles = true;
				}
				catch(Exception ex) when(ex is UnauthorizedAccessException || ex is IOException)
				{
				}
				return;
			}
			try
			{
				using(new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
				{
				}
				CanWrite = true;
				// CreateFiles on a file is the same bit as WriteData.
				CanCreateFiles = true;
			}
			catch(Exception ex) when(ex is UnauthorizedAccessException || ex is IOException)
			{
			}
		}
	}
}
