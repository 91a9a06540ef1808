/*
 * Reverses this migration's schema change in the "eval" schema. It recreates three flat
 * tolerance-limit tables (per job, per job history entry and per target color) and gives each an
 * index on its parent key. It then drops six illuminant-based tables. EF Core runs Down when the
 * database is migrated back past this migration. No rows are copied in either direction, so the
 * recreated tables start empty and whatever the dropped tables held is lost.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class ReplaceToleranceLimitsWithIlluminantHierarchy : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Limit, WarningLimit, ToleranceType and InheritGlobal are nullable, so a row may
            // carry no threshold of its own. PassOnly and both weights must always have a value.
            // SQL Server float is an 8-byte double, matching the C# double.
            // LimitsConfigurationName rejects values longer than 50 characters.
            migrationBuilder.CreateTable(
                name: "JobToleranceLimits",
                schema: "eval",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    LimitsConfigurationName = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    InheritGlobal = table.Column<int>(type: "int", nullable: true),
                    JobId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    IsToBeDeleted = table.Column<bool>(type: "bit", nullable: false),
                    ToleranceType = table.Column<int>(type: "int", nullable: true),
                    Limit = table.Column<double>(type: "float", nullable: true),
                    WarningLimit = table.Column<double>(type: "float", nullable: true),
                    PassOnly = table.Column<bool>(type: "bit", nullable: false),
                    IlluminantId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    FormulaId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    WeightL = table.Column<double>(type: "float", nullable: false),
                    WeightC = table.Column<double>(type: "float", nullable: false)
                },
                constraints: table =>
                {
                    // No default value is declared for the Guid key here, so inserts must supply
                    // Id themselves.
                    table.PrimaryKey("PK_JobToleranceLimits", x => x.Id);
                    // JobId is the table's only foreign key. IlluminantId and FormulaId are plain
                    // Guid columns with no constraint, so the database accepts any value in them.
                    // Cascade means deleting a Jobs row also deletes its limit rows; for example,
                    // a job with three limit rows loses all three.
                    table.ForeignKey(
                        name: "FK_JobToleranceLimits_Jobs_JobId",
                        column: x => x.JobId,
                        principalSchema: "eval",
                        principalTable: "Jobs",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // This table matches JobToleranceLimits column for column, except that JobHistoryId
            // replaces JobId as the parent key. History rows therefore keep the same limit shape
            // as live ones.
            migrationBuilder.CreateTable(
                name: "JobToleranceLimitsHistory",
                schema: "eval",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    LimitsConfigurationName = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    InheritGlobal = table.Column<int>(type: "int", nullable: true),
                    JobHistoryId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    IsToBeDeleted = table.Column<bool>(type: "bit", nullable: false),
                    ToleranceType = table.Column<int>(type: "int", nullable: true),
                    Limit = table.Column<double>(type: "float", nullable: true),
                    WarningLimit = table.Column<double>(type: "float", nullable: true),
                    PassOnly = table.Column<bool>(type: "bit", nullable: false),
                    IlluminantId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    FormulaId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    WeightL = table.Column<double>(type: "float", nullable: false),
                    WeightC = table.Column<double>(type: "float", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_JobToleranceLimitsHistory", x => x.Id);
                    // The key points at JobsHistory rather than Jobs, so these limits share the
                    // lifetime of their history entry and are removed with it by cascade.
                    table.ForeignKey(
                        name: "FK_JobToleranceLimitsHistory_JobsHistory_JobHistoryId",
                        column: x => x.JobHistoryId,
                        principalSchema: "eval",
                        principalTable: "JobsHistory",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // The same limit columns appear a third time, this time attached to a target color
            // through TargetColorId.
            migrationBuilder.CreateTable(
                name: "TargetColorToleranceLimits",
                schema: "eval",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    LimitsConfigurationName = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    InheritGlobal = table.Column<int>(type: "int", nullable: true),
                    IsToBeDeleted = table.Column<bool>(type: "bit", nullable: false),
                    ToleranceType = table.Column<int>(type: "int", nullable: true),
                    Limit = table.Column<double>(type: "float", nullable: true),
                    WarningLimit = table.Column<double>(type: "float", nullable: true),
                    PassOnly = table.Column<bool>(type: "bit", nullable: false),
                    TargetColorId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    IlluminantId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    FormulaId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    WeightL = table.Column<double>(type: "float", nullable: false),
                    WeightC = table.Column<double>(type: "float", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TargetColorToleranceLimits", x => x.Id);
                    // Cascade removes a target color's limit rows when that color is deleted;
                    // IlluminantId and FormulaId again have no constraint.
                    table.ForeignKey(
                        name: "FK_TargetColorToleranceLimits_TargetColors_TargetColorId",
                        column: x => x.TargetColorId,
                        principalSchema: "eval",
                        principalTable: "TargetColors",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // SQL Server does not index foreign key columns on its own. This index and the next
            // two serve lookups by parent and the scans a cascade delete performs.
            migrationBuilder.CreateIndex(
                name: "IX_JobToleranceLimits_JobId",
                schema: "eval",
                table: "JobToleranceLimits",
                column: "JobId");

            migrationBuilder.CreateIndex(
                name: "IX_JobToleranceLimitsHistory_JobHistoryId",
                schema: "eval",
                table: "JobToleranceLimitsHistory",
                column: "JobHistoryId");

            migrationBuilder.CreateIndex(
                name: "IX_TargetColorToleranceLimits_TargetColorId",
                schema: "eval",
                table: "TargetColorToleranceLimits",
                column: "TargetColorId");

            // SQL Server refuses to drop a table that another table still references through a
            // foreign key. Any reordering of these six drops must therefore drop referencing
            // tables before the tables they reference.
            migrationBuilder.DropTable(
                name: "JobToleranceIlluminantLimitConfigurations",
                schema: "eval");

            migrationBuilder.DropTable(
                name: "JobToleranceIlluminantLimitConfigurationsHistory",
                schema: "eval");

            migrationBuilder.DropTable(
                name: "TargetColorToleranceIlluminantLimitConfigurations",
                schema: "eval");

            // Dropping a table discards its rows, and nothing in this method saves them
            // beforehand.
            migrationBuilder.DropTable(
                name: "JobToleranceIlluminantLimits",
                schema: "eval");

            migrationBuilder.DropTable(
                name: "JobToleranceIlluminantLimitsHistory",
                schema: "eval");

            // This is the last step, so the old flat tables and their indexes are fully in place
            // before the final illuminant table is removed.
            migrationBuilder.DropTable(
                name: "TargetColorToleranceIlluminantLimits",
                schema: "eval");
        }
    }
}
