using System;

namespace Selratia.Domain.Interfaces.Persistence;

public interface IUserScripts
{
  /// <summary>
  /// The script is built for the given connection, so the same Windows user is created separately
  /// for each database.
  /// </summary>
  FormattableString GetCreateWindowsUserScript(string windowsUsername, IReadonlyColibriDbConnection connection);
  /// <summary>
  /// FormattableString keeps the values apart from the SQL text until the caller formats or
  /// parameterises them.
  /// </summary>
  FormattableString CreateColibriClientSqlUser(IReadonlyColibriDbConnection connection);
  /// <summary>
  /// The script checks whether the connected login is sysadmin.
  /// </summary>
  FormattableString IsSysAdminScript();

  /// <summary>
  /// DbCreatorRole is the bulkadmin role in versions < 7.1
  /// In 7.1 this role was replaced by dbcreator and bulkadmin role.
  /// Because for per user db access no bulkadmin role is needed anymore the check for dbcreator is duplicated to bulkadmin. see RedmineColi 5128.
  /// All new script operations that need elevated rights because of per user db access should check for the dbmanager role and not for the dbcreator role.
  /// This way the elevated rights for operations like clone, delete, relocate can be changed in the future without altering existing z_scripts which need dbcreator bulkadmin role.
  /// </summary>
  FormattableString IsDbCreatorScript();
  /// <summary>
  /// Operations that need elevated rights because of per-user database access (clone, delete,
  /// relocate) check this role, not dbcreator.
  /// </summary>
  FormattableString IsDbManagerScript();
}
