using Selratia.SettingsServer.Infrastructure.Db.Context;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Selratia.SettingsServer.Infrastructure.Db.Migrations {
	[DbContext( typeof(SettingsContext) )]
	[Migration( "20210121115116_InitialMigration" )]
	partial class InitialMigration : Migration {
		protected override void BuildTargetModel( ModelBuilder modelBuilder ) {
			modelBuilder.HasAnnotation( "ProductVersion", "3.1.7" ).HasAnnotation( "Relational:MaxIdentifierLength", 128 ).HasAnnotation( "SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn );

			modelBuilder.Entity( "Selratia.SettingsServer.Infrastructure.Db.Models.CustomSettingDbEntity", b => {
				b.Property<string>( "PlatformId" ).HasColumnType( "nvarchar(255)" ).HasMaxLength( 255 );

				b.Property<string>( "Identifier" ).HasColumnType( "nvarchar(255)" ).HasMaxLength( 255 );

				b.Property<string>( "SettingDescription" ).HasColumnType( "nvarchar(1000)" ).HasMaxLength( 1000 );

				b.Property<string>( "Value" ).HasColumnType( "nvarchar(2500)" ).HasMaxLength( 2500 );

				b.HasKey( "PlatformId", "Identifier" );

				b.ToTable( "CustomSettings" );
			} );

			modelBuilder.Entity( "Selratia.SettingsServer.Infrastructure.Db.Models.PbiSettingsDbEntity", b => {
				b.Property<System.Guid>( "PlatformId" ).ValueGeneratedOnAdd().HasColumnType( "uniqueidentifier" );

				b.Property<System.Guid>( "ApplicationId" ).HasColumnType( "uniqueidentifier" );

				b.Property<System.Guid>( "DashboardId" ).HasColumnType( "uniqueidentifier" );

				b.Property<string>( "Password" ).HasColumnType( "nvarchar(255)" ).HasMaxLength( 255 );

				b.Property<System.Guid>( "ReportGroupId" ).HasColumnType( "uniqueidentifier" );

				b.Property<System.Guid>( "ReportId" ).HasColumnType( "uniqueidentifier" );

				b.Property<bool>( "UseUserId" ).HasColumnType( "bit" );

				b.Property<string>( "User" ).HasColumnType( "nvarchar(255)" ).HasMaxLength( 255 );

				b.HasKey( "PlatformId" );

				b.ToTable( "PowerBiSettings" );
			} );

			modelBuilder.Entity( "Selratia.SettingsServer.Infrastructure.Db.Models.PlatformSettingsDbEntity", b => {
				b.Property<string>( "PlatformId" ).HasColumnType( "nvarchar(255)" ).HasMaxLength( 255 );

				b.Property<string>( "ConnectionString" ).HasColumnType( "nvarchar(max)" );

				b.Property<string>( "EMeasPlatformId" ).HasColumnType( "nvarchar(max)" );

				b.Property<string>( "InstrumattionId" ).HasColumnType( "nvarchar(max)" );

				b.HasKey( "PlatformId" );

				b.ToTable( "PlatformSettings" );
			} );
		}
	}
}
