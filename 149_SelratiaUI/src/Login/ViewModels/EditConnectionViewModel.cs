/*
 * Backs a modal dialog that edits one database connection, either an existing one or a new default
 * one, in one of two access modes: direct SQL or web API. SetConnectionToBeEdited or
 * SetNewConnection copy a connection into bindable properties, and the connection field setters
 * clear the previous check result whenever the user edits them. CheckConnectionCommand and
 * GetEditedConnection both rebuild a fresh connection through RetrieveConnection; the check hands
 * it to the delegate supplied by Initialize. Initialize should run before SetNewConnection so a
 * first server can be preselected, and a connection must be set before RetrieveConnection, which
 * reads editedConnection.Oid.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.Events;
using Selratia.Domain.FileEntities.Settings;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Legacy;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Modal;
using ObriLin.Core;
using ObriLin.Core.Commands;
using ObriLin.Core.MessageBox;

namespace Selratia.Ui.Login.ViewModels
{
	/// <summary>
	/// View model to handle a connection.
	/// Either to create a new one or to edit an existing one.
	/// </summary>
	public class EditConnectionViewModel : ColibriViewModel, IModalSubmitDialogViewModel
	{
		/// <summary>
		/// The last server that was searched for databases.
		/// </summary>
		private string lastServer;

		/// <summary>
		/// To log information.
		/// </summary>
		private readonly IColibriLogger logger;
		/// <summary>
		/// Used only by SearchDbConnection to list the databases on a server.
		/// </summary>
		private readonly IDatabaseConnectionService databaseConnectionService;
		/// <summary>
		/// Starts as LocalDataAccess, so IsDirectSql is true before any connection is set.
		/// </summary>
		private DbAccessMode dbAccessMode = DbAccessMode.LocalDataAccess;

		/// <summary>
		/// validateAndCheckConnectionAsyncDelegate.
		/// </summary>
		private Func<ColibriDbConnection, CancellationToken, Task<Tuple<bool, string>>> validateAndCheckConnectionAsyncDelegate;

		/// <summary>
		/// Database connection that is being edited.
		/// </summary>
		private ColibriDbConnection editedConnection;


		/// <summary>
		/// The lists start empty rather than null, so the Update commands and Contains checks work
		/// before Initialize. Restriction starts on, so the Update commands do nothing until
		/// Initialize turns it off.
		/// </summary>
		public EditConnectionViewModel(IColibriLogger logger, IDatabaseConnectionService databaseConnectionService)
		{
			this.logger = logger;
			this.databaseConnectionService = databaseConnectionService;
			WatchPropertyChanges = true;

			AvailableServers = new List<string>();
			AvailableWebAccessUrls = new List<string>();
			AvailableDatabases = new List<string>();

			RestrictAllowedConnections = true;
		}

		/// <summary>
		/// The lists are copied into new lists, so later additions here do not change the caller's
		/// lists. A null list makes the List constructor throw ArgumentNullException. The delegate
		/// returns an (ok, message) pair that CheckConnectionCommand stores in IsConnectionOk and
		/// Message.
		/// </summary>
		public void Initialize(Func<ColibriDbConnection, CancellationToken, Task<Tuple<bool, string>>> newValidateAndCheckConnectionAsyncDelegate, bool areAllowedConnectionsRestricted, List<string> newAvailableServers, List<string> newAvailableWebAccessUrls)
		{
			validateAndCheckConnectionAsyncDelegate = newValidateAndCheckConnectionAsyncDelegate;
			RestrictAllowedConnections = areAllowedConnectionsRestricted;
			AvailableServers = new List<string>(newAvailableServers);
			AvailableWebAccessUrls = new List<string>(newAvailableWebAccessUrls);
		}

		/// <summary>
		/// Access mode.
		/// </summary>
		public string AccessModeId
		{
			get => DbAccessMode.AccessMode;
			set
			{
				// A null value leaves the current mode unchanged.
				if (value == null)
				{
					return;
				}

				DbAccessMode = DbAccessMode.TryGetFromString(value);
			}
		}

		/// <summary>
		/// Db Access mode.
		/// </summary>
		public DbAccessMode DbAccessMode
		{
			get => dbAccessMode;
			private set
			{
				SetValue(ref dbAccessMode, value);
				// The three derived properties have no setters of their own, so their change
				// notices are raised here.
				OnPropertyChanged(nameof(AccessModeId));
				OnPropertyChanged(nameof(IsDirectSql));
				OnPropertyChanged(nameof(IsWebAccess));
			}
		}

		/// <summary>
		/// Is direct access Sql Server.
		/// </summary>
		public bool IsDirectSql => DbAccessMode == DbAccessMode.LocalDataAccess;

		/// <summary>
		/// Is web access Sql server.
		/// </summary>
		public bool IsWebAccess => DbAccessMode == DbAccessMode.WebApiDataAccess;

		/// <summary>
		/// Local access mode.
		/// </summary>
		public string LocalAccessMode => DbAccessMode.LocalDataAccess.AccessMode;

		/// <summary>
		/// Online access mode.
		/// </summary>
		public string OnlineAccessMode => DbAccessMode.WebApiDataAccess.AccessMode;

		/// <summary>
		/// Server.
		/// </summary>
		public string Server
		{
			get => server;
			set
			{
				SetValue(ref server, value);
				// This and the other connection field setters clear ConnectionAlreadyChecked and
				// Message, but IsConnectionOk keeps its previous value until the next check or
				// SetConnection.
				ResetConnectionCheckRelatedElements();
			}
		}

		/// <summary>
		/// Base URI for Web Api.
		/// </summary>
		public string Url
		{
			get => url;
			set
			{
				SetValue(ref url, value);
				ResetConnectionCheckRelatedElements();
			}
		}

		/// <summary>
		/// Catalog.
		/// </summary>
		public string Catalog
		{
			get => catalog;
			set
			{
				SetValue(ref catalog, value);
				ResetConnectionCheckRelatedElements();
			}
		}

		/// <summary>
		/// Colibri User Id.
		/// </summary>
		public string ColibriUserId
		{
			get => colibriUserId;
			set
			{
				SetValue(ref colibriUserId, value);
				ResetConnectionCheckRelatedElements();
			}
		}

		/// <summary>
		/// Colibri Password (decrypted).
		/// </summary>
		public string ColibriDecryptedPassword
		{
			get => colibriDecryptedPassword;
			set
			{
				SetValue(ref colibriDecryptedPassword, value);
				ResetConnectionCheckRelatedElements();
			}
		}

		/// <summary>
		/// SQL User Id.
		/// </summary>
		public string SqlUserId
		{
			get => sqlUserId;
			set
			{
				SetValue(ref sqlUserId, value);
				ResetConnectionCheckRelatedElements();
			}
		}

		/// <summary>
		/// Sql Password (decrypted).
		/// </summary>
		public string SqlDecryptedPassword
		{
			get => sqlDecryptedPassword;
			set
			{
				SetValue(ref sqlDecryptedPassword, value);
				ResetConnectionCheckRelatedElements();
			}
		}

		/// <summary>
		/// UseWindowsAuthenticationForDatabase.
		/// </summary>
		public bool UseWindowsAuthenticationForDatabase
		{
			get => useWindowsAuthenticationForDatabase;
			set
			{
				SetValue(ref useWindowsAuthenticationForDatabase, value);
				ResetConnectionCheckRelatedElements();
			}
		}

		/// <summary>
		/// Trust server certificate.
		/// </summary>
		public bool TrustServerCertificate
		{
			get => trustServerCertificate;
			set
			{
				SetValue(ref trustServerCertificate, value);
				ResetConnectionCheckRelatedElements();
			}
		}

		/// <summary>
		/// Encrypt.
		/// </summary>
		public bool Encrypt
		{
			get => encrypt;
			set
			{
				SetValue(ref encrypt, value);
				ResetConnectionCheckRelatedElements();
			}
		}

		/// <summary>
		/// A plain auto-property that raises no change notification.
		/// </summary>
		public bool ShowPoolSize
		{
			get; set;
		}

		/// <summary>
		/// Min Pool Size.
		/// </summary>
		public int? MinPoolSize
		{
			get => minPoolSize;
			set
			{
				SetValue(ref minPoolSize, value);
				ResetConnectionCheckRelatedElements();
			}
		}

		/// <summary>
		/// Max Pool Size.
		/// </summary>
		public int? MaxPoolSize
		{
			get => maxPoolSize;
			set
			{
				SetValue(ref maxPoolSize, value);
				ResetConnectionCheckRelatedElements();
			}
		}

		/// <summary>
		/// UseActiveDirectoryForUser.
		/// </summary>
		public bool UseActiveDirectoryForUser
		{
			get => useActiveDirectoryForUser;
			set
			{
				SetValue(ref useActiveDirectoryForUser, value);
				ResetConnectionCheckRelatedElements();
			}
		}

		/// <summary>
		/// Message.
		/// </summary>
		public string Message
		{
			get => message;
			private set => SetValue(ref message, value);
		}

		/// <summary>
		/// Is Connection Ok.
		/// </summary>
		public bool IsConnectionOk
		{
			get => isConnectionOk;
			private set => SetValue(ref isConnectionOk, value);
		}

		/// <summary>
		/// Is Connection Already Checked.
		/// </summary>
		public bool ConnectionAlreadyChecked
		{
			get => connectionAlreadyChecked;
			private set => SetValue(ref connectionAlreadyChecked, value);
		}

		/// <summary>
		/// Loading.
		/// </summary>
		public bool Loading
		{
			get => loading;
			private set => SetValue(ref loading, value);
		}

		/// <summary>
		/// Searching Database.
		/// </summary>
		public bool SearchingDatabase
		{
			get => searchingDatabase;
			private set => SetValue(ref searchingDatabase, value);
		}

		/// <summary>
		/// No DB found.
		/// </summary>
		public bool NoDbFound
		{
			get => noDbFound;
			private set => SetValue(ref noDbFound, value);
		}

		/// <summary>
		/// Is only allowed to use available servers.
		/// </summary>
		public bool RestrictAllowedConnections
		{
			get => restrictAllowedConnections;
			private set => SetValue(ref restrictAllowedConnections, value);
		}

		public List<string> AvailableServers
		{
			get => availableServers;
			private set
			{
				SetValue(ref availableServers, value);
				OnPropertyChanged(nameof(AvailableServers));
			}
		}

		public List<string> AvailableWebAccessUrls
		{
			get => availableWebAccessUrls;
			private set
			{
				SetValue(ref availableWebAccessUrls, value);
				OnPropertyChanged(nameof(AvailableWebAccessUrls));
			}
		}


		/// <summary>
		/// Always true.
		/// </summary>
		public bool ModalModeActive => true;

		/// <summary>
		/// Available datatases.
		/// </summary>
		public List<string> AvailableDatabases
		{
			get => availableDatabases;
			private set
			{
				SetValue(ref availableDatabases, value);
				OnPropertyChanged(nameof(AvailableDatabases));
			}
		}

		/// <summary>
		/// When restriction is off, adds a server typed by the user unless it is already listed.
		/// The match is exact and case-sensitive: with ["SRV1"], "srv1" is added as a second entry.
		/// Exceptions are shown to the user and logged.
		/// </summary>
		[RamphastosCommand]
		public void UpdateAvailableServers(string newServer)
		{
			try
			{
				if (RestrictAllowedConnections)
				{
					return;
				}

				var existingServersSet = new HashSet<string>(availableServers);
				if (existingServersSet.Contains(newServer))
				{
					return;
				}

				availableServers.Add(newServer);
				OnPropertyChanged(nameof(AvailableServers));
			}
			catch (Exception e)
			{
				ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.ColibriUi_Core, "UpdateAvailableServers");
			}
		}

		/// <summary>
		/// Same rules as UpdateAvailableServers, applied to the web URL list.
		/// </summary>
		[RamphastosCommand]
		public void UpdateAvailableWebAccessUrls(string newWebAccessUrl)
		{
			try
			{
				if (RestrictAllowedConnections)
				{
					return;
				}

				var existingDatabasesSet = new HashSet<string>(availableWebAccessUrls);
				if (existingDatabasesSet.Contains(newWebAccessUrl))
				{
					return;
				}

				availableWebAccessUrls.Add(newWebAccessUrl);
				OnPropertyChanged(nameof(AvailableWebAccessUrls));
			}
			catch (Exception e)
			{
				ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.ColibriUi_Core, "UpdateAvailableWebAccessUrls");
			}
		}

		/// <summary>
		/// Same rules as UpdateAvailableServers, applied to the database list.
		/// </summary>
		[RamphastosCommand]
		public void UpdateAvailableDatabases(string newDatabaseName)
		{
			try
			{
				if (RestrictAllowedConnections)
				{
					return;
				}

				var existingDatabasesSet = new HashSet<string>(availableDatabases);
				if (existingDatabasesSet.Contains(newDatabaseName))
				{
					return;
				}

				availableDatabases.Add(newDatabaseName);
				OnPropertyChanged(nameof(AvailableDatabases));
			}
			catch (Exception e)
			{
				ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.ColibriUi_Core, "UpdateAvailableDatabases");
			}
		}

		[RamphastosCommand]
		public async Task CheckConnectionCommand()
		{
			try
			{
				Loading = true;
				// Waits 200 ms on the command's cancellation token with Loading already set,
				// before validation starts.
				await SleepService.WaitAsync(TimeSpan.FromMilliseconds(200), RamphastosCancellationToken).ConfigureAwait(false);

				(var checkConnectionResult, string checkConnectionResultMessage) = await validateAndCheckConnectionAsyncDelegate(RetrieveConnection(), RamphastosCancellationToken).ConfigureAwait(true);
				// The result comes from the Initialize delegate, applied to a connection rebuilt
				// from the current fields.
				IsConnectionOk = checkConnectionResult;
				Message = checkConnectionResultMessage;

				// When restriction is off, the checked Server is remembered in the list for the
				// current mode, whether or not the check succeeded.
				if (!RestrictAllowedConnections)
				{
					if (DbAccessMode == DbAccessMode.LocalDataAccess && !AvailableServers.Contains(Server))
					{
						AvailableServers.Add(Server);
					}
					else if (DbAccessMode == DbAccessMode.WebApiDataAccess && !AvailableWebAccessUrls.Contains(Server))
					{
						AvailableWebAccessUrls.Add(Server);
					}
				}
			}
			catch (NullReferenceException nre)
			{
				// A null reference, for example when Initialize never set the delegate, is logged,
				// marked as failed and rethrown to the caller.
				logger.Error(nre);
				IsConnectionOk = false;
				throw;
			}
			catch (Exception e)
			{
				logger.Error(e);
				IsConnectionOk = false;
				// Any other failure, including a bad or null Url rejected by new Uri in
				// RetrieveConnection, is logged and shown as a message built from Url.
				RamphastosMessageBox.Show(CheckConnectionResponseErrorMessage(Url), "", MessageBoxButtons.Ok, null);
			}
			finally
			{
				// Runs on every outcome, so the dialog always leaves the loading state and counts
				// the attempt as a check.
				Loading = false;
				ConnectionAlreadyChecked = true;
			}
		}

		/// <summary>
		/// Evaluates the check connection response to output the corresponding message.
		/// </summary>
		/// <param name="s">URL.</param>
		/// <returns>Message.</returns>
		private static string CheckConnectionResponseErrorMessage(string s)
		{
			if (string.IsNullOrEmpty(s))
			{
				return LiteralsResx.ConnectionCannotBeEmpty;
			}

			s = s.ToLowerInvariant();
			if (!s.StartsWith("http"))
			{
				try
				{
					var uri = new Uri($"{Uri.UriSchemeHttps}://{s}");
					return $"{LiteralsResx.ConnectionFailed}! {LiteralsResx.DidYouMean}: {uri.AbsoluteUri}?";
				}
				catch (Exception)
				{
				}
			}

			return LiteralsResx.ConnectionFailed;
		}

		#region SubmitCommand
		public RamphastosVoidCommand SubmitCommand
		{
			get
			{
				// The command is created on first access and cached in submitCommand. With no
				// OnSubmit subscriber it only logs, and exceptions from handlers are shown and
				// logged.
				return submitCommand ?? CreateCommand(ref submitCommand,
					new Action(() =>
					{
						try
						{
							if (OnSubmit == null)
							{
								logger.Debug("OnSubmit is null.");
								return;
							}

							var submitEventArgs = new SubmitEventArgs();
							OnSubmit(submitEventArgs);
						}
						catch (Exception e)
						{
							ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.ColibriUi_Core, "SubmitCommand");
						}
					})
					, nameof(SubmitCommand));
			}
		} private RamphastosVoidCommand submitCommand;

		/// <summary>
		/// Raised by SubmitCommand with a new SubmitEventArgs on each submit.
		/// </summary>
		public event SubmitEventHandler OnSubmit;
		#endregion

		/// <summary>
		/// Command to search for Databases.
		/// </summary>
		public RamphastosCommand SearchDatabaseCommand
		{
			get
			{
				return searchDatabaseCommand ?? CreateCommand(ref searchDatabaseCommand,
					new Func<Task>(async () =>
					{
						try
						{
							SearchingDatabase = true;
							// The search runs on a thread-pool thread. SearchDbConnection clears
							// SearchingDatabase itself on its return paths.
							await Task.Run(new Action(SearchDbConnection));
						}
						catch (Exception e)
						{
							logger.Error(e);
							// Errors are logged, and the user only sees the generic ERROR text.
							RamphastosMessageBox.Show(LiteralsResx.ERROR, "", MessageBoxButtons.Ok, null);
						}
					}), nameof(SearchDatabaseCommand));
			}
		}
		private RamphastosCommand searchDatabaseCommand;

		/// <summary>
		/// A full reset that, unlike ResetConnectionCheckRelatedElements, also clears
		/// IsConnectionOk and Loading. It runs before a new connection is loaded.
		/// </summary>
		private void ResetConnectionRelatedProperties()
		{
			ConnectionAlreadyChecked = false;
			IsConnectionOk = false;
			Message = "";
			Loading = false;
		}

		public void SetConnectionToBeEdited(ColibriDbConnection connection)
		{
			// Loads a clone produced by ColibriDbConnectionDtoFactory rather than the passed
			// instance.
			SetConnection(ColibriDbConnectionDtoFactory.Clone(connection));
			Message = string.Empty;
		}

		public void SetNewConnection()
		{
			// Starts from the factory default, then puts the first listed server or URL for the
			// default's mode into Server.
			SetConnection(ColibriDbConnectionDtoFactory.CreateDefault());
			PreSelectFirstConnection();
			Message = string.Empty;
		}

		/// <summary>
		/// Builds a new connection from the current fields on each call instead of returning
		/// editedConnection. Only its Oid is carried over.
		/// </summary>
		public ColibriDbConnection GetEditedConnection() => RetrieveConnection();

		private void SetConnection(ColibriDbConnection connection)
		{
			Check.ArgumentNullCheck(connection, nameof(connection), nameof(SetConnection));

			// Resetting first and then assigning the fields leaves ConnectionAlreadyChecked false
			// and Message empty once loading ends.
			ResetConnectionRelatedProperties();
			editedConnection = connection;

			DbAccessMode = connection.Mode;
			Server = connection.Server;
			// Compares mode strings. A web connection takes Url from BaseUri and clears Catalog;
			// any other mode keeps Catalog and clears Url.
			if (connection.Mode.AccessMode != DbAccessMode.WebApiDataAccess.AccessMode)
			{
				Catalog = connection.Catalog;
				Url = "";
			}
			else
			{
				Catalog = "";
				Url = connection.BaseUri.ToString();
			}

			ColibriUserId = connection.ColibriUserId;
			ColibriDecryptedPassword = connection.GetColibriDecryptedPassword();
			SqlUserId = connection.GetSqlUserIdOrDefault();
			SqlDecryptedPassword = connection.GetSqlDecryptedPassword();
			UseActiveDirectoryForUser = connection.UseWindowsIdentityForColibriLogin;
			UseWindowsAuthenticationForDatabase = connection.IsTrustedSqlConnection;
			Encrypt = connection.GetEncryptOrDefault();
			TrustServerCertificate = connection.GetTrustServerCertificateOrDefault();
			MinPoolSize = connection.MinPoolSize;
			MaxPoolSize = connection.MaxPoolSize;
		}

		/// <summary>
		/// Passwords are encrypted again from the decrypted fields. Any mode other than the two
		/// handled ones throws ArgumentOutOfRangeException.
		/// </summary>
		private ColibriDbConnection RetrieveConnection()
		{
			if (DbAccessMode == DbAccessMode.LocalDataAccess)
			{
				// Example: with UseWindowsAuthenticationForDatabase true, WindowsAuthentication is
				// chosen, and its IsTrustedSqlConnection value is passed on.
				var connectionType = UseWindowsAuthenticationForDatabase ? DatabaseConnectionTypeSafe.WindowsAuthentication : DatabaseConnectionTypeSafe.SqlServerAuthentication;
				return ColibriDbConnectionDtoFactory.Create(
					DbAccessMode,
					Server,
					Catalog,
					connectionType.IsTrustedSqlConnection,
					SqlUserId,
					ColibriDbConnectionDtoExtensions.EncryptPassword(SqlDecryptedPassword),
					ColibriUserId,
					ColibriDbConnectionDtoExtensions.EncryptPassword(ColibriDecryptedPassword),
					UseActiveDirectoryForUser,
					new Uri("http://example.com"),
					false,
					false,
					DateTime.UtcNow,
					DateTime.Now,
					false,
					null,
					editedConnection.Oid,
					DbSchema.DefaultSchema.ToString(),
					Encrypt,
					TrustServerCertificate,
					minPoolSize,
					maxPoolSize);
			}

			if (DbAccessMode == DbAccessMode.WebApiDataAccess)
			{
				// new Uri throws for an empty or relative url, and ArgumentNullException for null.
				// During a check, both of these land in the general catch.
				var uri = new Uri(url);
				var connectionType = DatabaseConnectionTypeSafe.SqlServerAuthentication;
				// For web access, the server, catalog and SQL credentials are passed as null, and
				// active directory use is passed as false.
				return ColibriDbConnectionDtoFactory.Create(
					DbAccessMode,
					null,
					null,
					connectionType.IsTrustedSqlConnection,
					null,
					null,
					ColibriUserId,
					ColibriDbConnectionDtoExtensions.EncryptPassword(ColibriDecryptedPassword),
					false,
					uri,
					false,
					false,
					DateTime.UtcNow,
					DateTime.Now,
					false,
					null,
					editedConnection.Oid,
					DbSchema.DefaultSchema.ToString(),
					Encrypt,
					TrustServerCertificate,
					minPoolSize,
					maxPoolSize);
			}

			throw new ArgumentOutOfRangeException(nameof(DbAccessMode), DbAccessMode, "unsupported type!");
		}

		/// <summary>
		/// Does nothing for modes other than the two handled here.
		/// </summary>
		private void PreSelectFirstConnection()
		{
			if (DbAccessMode == DbAccessMode.LocalDataAccess)
			{
				PreSelectFirstServer();
			}
			else if (DbAccessMode == DbAccessMode.WebApiDataAccess)
			{
				PreSelectFirstWebApiConnection();
			}
		}

		private void PreSelectFirstServer()
		{
			// A null or empty list leaves Server as it is. Otherwise setting Server also clears
			// the check state.
			if (availableServers == null
				|| availableServers.Count == 0)
			{
				return;
			}

			Server = availableServers[0];
		}

		private void PreSelectFirstWebApiConnection()
		{
			if (availableWebAccessUrls == null
				|| availableWebAccessUrls.Count == 0)
			{
				return;
			}

			// The first URL is written into Server, the same property the local branch uses.
			Server = availableWebAccessUrls[0];
		}

		/// <summary>
		/// A light reset used by every field setter. It leaves IsConnectionOk and Loading
		/// untouched.
		/// </summary>
		private void ResetConnectionCheckRelatedElements()
		{
			ConnectionAlreadyChecked = false;
			Message = string.Empty;
		}

		private void SearchDbConnection()
		{
			// The value is read once, so the whole search uses one consistent server name.
			string server = this.Server;

			// When the search is performed from a server url, it has no sense.
			NoDbFound = false;
			// An empty name or a URL-style server cannot be searched. The list is cleared,
			// NoDbFound is set, and that server is remembered as lastServer.
			if (string.IsNullOrEmpty(server)
				|| server.ToLower().StartsWith("http"))
			{
				AvailableDatabases = new List<string>();
				NoDbFound = true;
				lastServer = server;
				SearchingDatabase = false;
				return;
			}

			// The query runs only when the server differs from the last search. Searching "SRV1"
			// twice keeps the first list, and changing to "SRV2" queries again.
			if (lastServer == null || lastServer != server)
			{
				AvailableDatabases = new List<string>();

				// Queries the server with a fixed credential pair, then a second fixed pair, then
				// with no user or password.
				ColibriDatabaseListDS databases = databaseConnectionService.GetColibriDatabaseList(server, "ColibriClient", "<CLIENT_PASSWORD>", Encrypt, TrustServerCertificate);
				ColibriDatabaseListDS databases2 = databaseConnectionService.GetColibriDatabaseList(server, "sa", "<SA_PASSWORD>", Encrypt, TrustServerCertificate);
				// DataSet.Merge adds the second result's rows into the first. AcceptChanges then
				// marks all merged rows as unchanged.
				databases.Merge(databases2);
				databases2 = databaseConnectionService.GetColibriDatabaseList(server, null, null, Encrypt, TrustServerCertificate);
				databases.Merge(databases2);
				databases.AcceptChanges();

				List<string> entries = new List<string>();
				//In der Datanbank befinden sich Colibri Datenbanken, hier die Liste dieser Datenbanken anzeigen
				foreach (ColibriDatabaseListDS.ColibriDatabaseRow row in databases.ColibriDatabase)
				{
					entries.Add(row.Name);
				}

				// The list is replaced as a whole, so the setter raises the change notice.
				AvailableDatabases = entries;

				// An empty result sets NoDbFound, which was cleared at the start of the search.
				if (entries.Count == 0)
				{

					NoDbFound = true;
				}
			}

			// Runs only after a completed query or a skipped repeat search.
			lastServer = server;
			SearchingDatabase = false;
		}

		/// <summary>
		/// Backing fields for the bindable properties above; each is written only by SetValue in
		/// its property setter. RetrieveConnection reads url, minPoolSize and maxPoolSize directly,
		/// and the three lists are also grown in place by the Update commands and
		/// CheckConnectionCommand.
		/// </summary>
		private string server;
		private string url;
		private string catalog;
		private string colibriUserId;
		private string colibriDecryptedPassword;
		private string sqlUserId;
		private string sqlDecryptedPassword;
		private bool useWindowsAuthenticationForDatabase;
		private bool trustServerCertificate;
		private bool encrypt;
		private int? minPoolSize;
		private int? maxPoolSize;
		private bool useActiveDirectoryForUser;
		private string message;
		private bool isConnectionOk;
		private bool connectionAlreadyChecked;
		private bool loading;
		private bool searchingDatabase;
		private bool noDbFound;
		private bool restrictAllowedConnections;
		private List<string> availableServers;
		private List<string> availableWebAccessUrls;
		private List<string> availableDatabases;
	}
}
