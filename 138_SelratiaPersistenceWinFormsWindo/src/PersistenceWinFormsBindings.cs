/*
 * Registers the WinForms/Windows persistence implementations with the dependency-injection
 * container, mapping domain persistence interfaces to file-based, EF6 and BACPAC backup, restore
 * and migration services. Most services are singletons, so the container hands the same instance
 * to every consumer. One helper is transient, and one web API repository is registered by its
 * concrete type.
 */
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;

using Selratia.Persistence.SqlServer.Legacy;
using Selratia.Persistence.WebApiPersistence.Client.Repositories;
using Selratia.Persistence.WinForms.Windows.BackupRestoreMigrate;
using Selratia.Persistence.WinForms.Windows.Ef6Persistence.BackupRestore;
using Selratia.Persistence.WinForms.Windows.Ef6Persistence.DropCreate;
using Selratia.Persistence.WinForms.Windows.FilePersistence;

using Selratia.Persistence.WinForms.Windows.Ef6Persistence.Repositories;
using Selratia.Persistence.WinForms.Windows.Ef6Persistence;
using Selratia.Framework.DependencyInjection;
using Selratia.Persistence.Ef6Persistence.Repositories;

namespace Selratia.Persistence.WinForms.Windows;

public class PersistenceWinFormsBindings : ColibriDiBindings
{
    /// <inheritdoc />
    public override void Register(IContainer diContainer)
    {
        diContainer.Register<IDbConnectionFileRepository, DbConnectionFileService>(LifeStyle.Singleton);
        diContainer.Register<IColibriDatabaseHelper, ColibriDatabaseHelper>(LifeStyle.Singleton);
        // Registered without an interface, so consumers must ask for the concrete class.
        diContainer.Register<FolderWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<ICbakRestorer, CbakRestorer>(LifeStyle.Singleton);
        diContainer.Register<IDbDropCreator, DbDropCreator>(LifeStyle.Singleton);
        diContainer.Register<IBacPacMigrationRunner, BacPacMigrationRunner>(LifeStyle.Singleton);
        diContainer.Register<IBacPacOptimizationRunner, BacPacOptimizationRunner>(LifeStyle.Singleton);
        diContainer.Register<IBacPacRestoreRunner, BacPacRestoreRunner>(LifeStyle.Singleton);
        // The only transient registration: each resolution gets a new simulator, so progress state
        // is not shared between operations.
        diContainer.Register<BacPacProgressSimulator>(LifeStyle.Transient);
        diContainer.Register<IBacPacRestoreChecker, BacPacRestoreChecker>(LifeStyle.Singleton);

        // Ef6
        diContainer.Register<IAuthorizationWindowsRepository, AuthorizationWindowsEf6Repository>(LifeStyle.Singleton);
        // This warning service and the Windows authorization repository above are the EF6-specific
        // implementations.
        diContainer.Register<IResultCodeWarning, ResultCodeWarningEf6>(LifeStyle.Singleton);
    }
}
