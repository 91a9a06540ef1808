/*
 * Creates three independent settings tables, each with its own primary key, in Up, and drops the
 * same three in Down so reverting leaves none of them behind.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Selratia.SettingsServer.Infrastructure.Db.Migrations {
	public partial class InitialMigration : Migration {
		protected override void Up( MigrationBuilder migrationBuilder ) {
			// The composite key allows one row per Identifier within each PlatformId; an
			// Identifier may repeat across platforms, but a duplicate pair is rejected.
			migrationBuilder.CreateTable(
				name: "CustomSettings",
				columns: table => new {
					PlatformId = table.Column<string>( maxLength: 255, nullable: false ),
					Identifier = table.Column<string>( maxLength: 255, nullable: false ),
					SettingDescription = table.Column<string>( maxLength: 1000, nullable: true ),
					Value = table.Column<string>( maxLength: 2500, nullable: true )
				},
				constraints: table => { table.PrimaryKey( "PK_CustomSettings", x => new { x.PlatformId, x.Identifier } ); } );

			// Columns without maxLength become nvarchar(max), as the target model records; only
			// the key is capped at 255 characters.
			migrationBuilder.CreateTable(
				name: "PlatformSettings",
				columns: table => new {
					PlatformId = table.Column<string>( maxLength: 255, nullable: false ),
					ConnectionString = table.Column<string>( nullable: true ),
					EMeasPlatformId = table.Column<string>( nullable: true ),
					InstrumattionId = table.Column<string>( nullable: true )
				},
				constraints: table => { table.PrimaryKey( "PK_PlatformSettings", x => x.PlatformId ); } );

			// PlatformId here is a non-nullable Guid, unlike the 255-character string key of the
			// other two tables.
			migrationBuilder.CreateTable(
				name: "PowerBiSettings",
				columns: table => new {
					PlatformId = table.Column<Guid>( nullable: false ),
					User = table.Column<string>( maxLength: 255, nullable: true ),
					Password = table.Column<string>( maxLength: 255, nullable: true ),
					ReportGroupId = table.Column<Guid>( nullable: false ),
					ApplicationId = table.Column<Guid>( nullable: false ),
					ReportId = table.Column<Guid>( nullable: false ),
					DashboardId = table.Column<Guid>( nullable: false ),
					UseUserId = table.Column<bool>( nullable: false )
				},
				constraints: table => { table.PrimaryKey( "PK_PowerBiSettings", x => x.PlatformId ); } );
		}

		protected override void Down( MigrationBuilder migrationBuilder ) {
			// No foreign keys link these tables, so the drops can run in any order.
			migrationBuilder.DropTable( "CustomSettings" );

			migrationBuilder.DropTable( "PlatformSettings" );

			migrationBuilder.DropTable( "PowerBiSettings" );
		}
	}
}
