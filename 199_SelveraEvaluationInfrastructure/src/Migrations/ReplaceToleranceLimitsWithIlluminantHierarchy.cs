/*
 * Reshapes stored tolerance limits from flat per-row tables into a two-level hierarchy. A parent
 * row exists per owner (job, job history entry or target color) and illuminant/observer value, and
 * child configuration rows under it hold the actual limit values. Up first creates the six new
 * tables with cascading foreign keys and indexes. It then copies live job and target-color limits
 * into them with raw SQL, and only then drops the old flat tables. That order is required: the
 * copy reads the old tables and writes into the new ones, so both must exist while it runs.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Selvera.Evaluation.Infrastructure.DbContext;


namespace Selvera.Evaluation.Infrastructure.Migrations;

/// <inheritdoc />
[DbContext(typeof(EvaluationDbContext))]
[Migration("20260821104630_ReplaceToleranceLimitsWithIlluminantHierarchy")]
public partial class ReplaceToleranceLimitsWithIlluminantHierarchy : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Parent table for live job limits, one row per job and illuminant/observer pair as filled
        // by the copy below. The schema itself puts no unique constraint on (JobId,
        // IlluminantObserver), so only the GROUP BY in the copy keeps migrated data to one row per
        // pair; rows written later by the application are not held to that.
        migrationBuilder.CreateTable(
            name: "JobToleranceIlluminantLimits",
            schema: "eval",
            columns: table => new
            {
                Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                IlluminantObserver = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                JobId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                CreationDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                ModificationDate = table.Column<DateTime>(type: "datetime2", nullable: false)
            },
            constraints: table =>
            {
                // Id is a Guid column with no database default, so every insert must supply it;
                // the data copy below does so with NEWID().
                table.PrimaryKey("PK_JobToleranceIlluminantLimits", x => x.Id);
                // Cascade on delete: removing a job removes its illuminant rows, and through the
                // configuration table's own cascade, all their configurations too.
                table.ForeignKey(
                    name: "FK_JobToleranceIlluminantLimits_Jobs_JobId",
                    column: x => x.JobId,
                    principalSchema: "eval",
                    principalTable: "Jobs",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // History counterpart of the parent table, hung off JobsHistory instead of Jobs. Unlike
        // the live table it has no CreationDate or ModificationDate columns.
        migrationBuilder.CreateTable(
            name: "JobToleranceIlluminantLimitsHistory",
            schema: "eval",
            columns: table => new
            {
                Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                IlluminantObserver = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                JobHistoryId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_JobToleranceIlluminantLimitsHistory", x => x.Id);
                // Deleting a JobsHistory row cascades to its illuminant history rows and, two
                // levels down, to their configuration history rows.
                table.ForeignKey(
                    name: "FK_JobToleranceIlluminantLimitsHistory_JobsHistory_JobHistoryId",
                    column: x => x.JobHistoryId,
                    principalSchema: "eval",
                    principalTable: "JobsHistory",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // Target-color parent table with the same shape as the job one: one row per target color
        // and illuminant/observer value, plus timestamps.
        migrationBuilder.CreateTable(
            name: "TargetColorToleranceIlluminantLimits",
            schema: "eval",
            columns: table => new
            {
                Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                IlluminantObserver = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                TargetColorId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                CreationDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                ModificationDate = table.Column<DateTime>(type: "datetime2", nullable: false)
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_TargetColorToleranceIlluminantLimits", x => x.Id);
                // Cascade from TargetColors, so deleting a target color clears both levels of its
                // tolerance data.
                table.ForeignKey(
                    name: "FK_TargetColorToleranceIlluminantLimits_TargetColors_TargetColorId",
                    column: x => x.TargetColorId,
                    principalSchema: "eval",
                    principalTable: "TargetColors",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // Child rows for live job limits; each row holds one limit attribute under a parent
        // illuminant row. LowerOuter and LowerInner are nullable while UpperInner and UpperOuter
        // are not, so a row can hold an upper bound alone, but never a lower bound alone.
        // Parameters is new here; migrated rows get NULL in it.
        migrationBuilder.CreateTable(
            name: "JobToleranceIlluminantLimitConfigurations",
            schema: "eval",
            columns: table => new
            {
                Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                LimitAttributeType = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                ParentLimitAttributeType = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                KeyAttributeForJobResult = table.Column<bool>(type: "bit", nullable: false),
                ManualEditedInnerLimitValues = table.Column<bool>(type: "bit", nullable: false),
                InnerLimitPercentOfLimit = table.Column<int>(type: "int", nullable: true),
                LimitValue = table.Column<int>(type: "int", nullable: true),
                LowerOuter = table.Column<double>(type: "float", nullable: true),
                LowerInner = table.Column<double>(type: "float", nullable: true),
                UpperInner = table.Column<double>(type: "float", nullable: false),
                UpperOuter = table.Column<double>(type: "float", nullable: false),
                Parameters = table.Column<string>(type: "nvarchar(2000)", maxLength: 2000, nullable: true),
                ToleranceIlluminantLimitId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                CreationDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                ModificationDate = table.Column<DateTime>(type: "datetime2", nullable: false)
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_JobToleranceIlluminantLimitConfigurations", x => x.Id);
                // The foreign key column is ToleranceIlluminantLimitId, matching the name used by
                // the target-color configurations, though each points at its own parent table.
                table.ForeignKey(
                    name: "FK_JobToleranceIlluminantLimitConfigurations_JobToleranceIlluminantLimits_ToleranceIlluminantLimitId",
                    column: x => x.ToleranceIlluminantLimitId,
                    principalSchema: "eval",
                    principalTable: "JobToleranceIlluminantLimits",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // History twin of the job configuration table: same limit columns, no timestamps, and a
        // foreign key column named JobToleranceIlluminantLimitHistoryId instead of
        // ToleranceIlluminantLimitId.
        migrationBuilder.CreateTable(
            name: "JobToleranceIlluminantLimitConfigurationsHistory",
            schema: "eval",
            columns: table => new
            {
                Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                LimitAttributeType = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                ParentLimitAttributeType = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                KeyAttributeForJobResult = table.Column<bool>(type: "bit", nullable: false),
                ManualEditedInnerLimitValues = table.Column<bool>(type: "bit", nullable: false),
                InnerLimitPercentOfLimit = table.Column<int>(type: "int", nullable: true),
                LimitValue = table.Column<int>(type: "int", nullable: true),
                LowerOuter = table.Column<double>(type: "float", nullable: true),
                LowerInner = table.Column<double>(type: "float", nullable: true),
                UpperInner = table.Column<double>(type: "float", nullable: false),
                UpperOuter = table.Column<double>(type: "float", nullable: false),
                Parameters = table.Column<string>(type: "nvarchar(2000)", maxLength: 2000, nullable: true),
                JobToleranceIlluminantLimitHistoryId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_JobToleranceIlluminantLimitConfigurationsHistory", x => x.Id);
                // Cascade from the illuminant history row, so one history parent delete removes
                // all of its configuration history rows.
                table.ForeignKey(
                    name: "FK_JobToleranceIlluminantLimitConfigurationsHistory_JobToleranceIlluminantLimitsHistory_JobToleranceIlluminantLimitHistoryId",
                    column: x => x.JobToleranceIlluminantLimitHistoryId,
                    principalSchema: "eval",
                    principalTable: "JobToleranceIlluminantLimitsHistory",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // Configuration rows for target colors, column-for-column the same as the live job
        // configurations, including nullable lower bounds, required upper bounds and timestamps.
        migrationBuilder.CreateTable(
            name: "TargetColorToleranceIlluminantLimitConfigurations",
            schema: "eval",
            columns: table => new
            {
                Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                LimitAttributeType = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                ParentLimitAttributeType = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                KeyAttributeForJobResult = table.Column<bool>(type: "bit", nullable: false),
                ManualEditedInnerLimitValues = table.Column<bool>(type: "bit", nullable: false),
                InnerLimitPercentOfLimit = table.Column<int>(type: "int", nullable: true),
                LimitValue = table.Column<int>(type: "int", nullable: true),
                LowerOuter = table.Column<double>(type: "float", nullable: true),
                LowerInner = table.Column<double>(type: "float", nullable: true),
                UpperInner = table.Column<double>(type: "float", nullable: false),
                UpperOuter = table.Column<double>(type: "float", nullable: false),
                Parameters = table.Column<string>(type: "nvarchar(2000)", maxLength: 2000, nullable: true),
                ToleranceIlluminantLimitId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                CreationDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                ModificationDate = table.Column<DateTime>(type: "datetime2", nullable: false)
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_TargetColorToleranceIlluminantLimitConfigurations", x => x.Id);
                // Cascade from the target-color illuminant row; this is the second level of the
                // chain that starts at TargetColors.
                table.ForeignKey(
                    name: "FK_TargetColorToleranceIlluminantLimitConfigurations_TargetColorToleranceIlluminantLimits_ToleranceIlluminantLimitId",
                    column: x => x.ToleranceIlluminantLimitId,
                    principalSchema: "eval",
                    principalTable: "TargetColorToleranceIlluminantLimits",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // Each foreign key column gets a plain non-unique index, so looking up children by parent,
        // and the cascading deletes, need not scan the whole child table.
        migrationBuilder.CreateIndex(
            name: "IX_JobToleranceIlluminantLimitConfigurations_ToleranceIlluminantLimitId",
            schema: "eval",
            table: "JobToleranceIlluminantLimitConfigurations",
            column: "ToleranceIlluminantLimitId");

        migrationBuilder.CreateIndex(
            name: "IX_JobToleranceIlluminantLimitConfigurationsHistory_JobToleranceIlluminantLimitHistoryId",
            schema: "eval",
            table: "JobToleranceIlluminantLimitConfigurationsHistory",
            column: "JobToleranceIlluminantLimitHistoryId");

        // Non-unique index; it speeds lookups by job but does not stop duplicate (JobId,
        // IlluminantObserver) rows.
        migrationBuilder.CreateIndex(
            name: "IX_JobToleranceIlluminantLimits_JobId",
            schema: "eval",
            table: "JobToleranceIlluminantLimits",
            column: "JobId");

        migrationBuilder.CreateIndex(
            name: "IX_JobToleranceIlluminantLimitsHistory_JobHistoryId",
            schema: "eval",
            table: "JobToleranceIlluminantLimitsHistory",
            column: "JobHistoryId");

        migrationBuilder.CreateIndex(
            name: "IX_TargetColorToleranceIlluminantLimitConfigurations_ToleranceIlluminantLimitId",
            schema: "eval",
            table: "TargetColorToleranceIlluminantLimitConfigurations",
            column: "ToleranceIlluminantLimitId");

        // Last index; all six indexes are in place before the data copy starts.
        migrationBuilder.CreateIndex(
            name: "IX_TargetColorToleranceIlluminantLimits_TargetColorId",
            schema: "eval",
            table: "TargetColorToleranceIlluminantLimits",
            column: "TargetColorId");

        // Copies live data in four dependent steps, then clears a history column. First, old job
        // rows are grouped by (JobId, IlluminantObserver) into one new parent each. Second, every
        // old row is joined back to its parent on that same pair and inserted as one
        // configuration. Old columns are renamed on the way: ToleranceType to LimitAttributeType,
        // ParentAttributeTypeOid to ParentLimitAttributeType, ManualEditInnerLimitValues to
        // ManualEditedInnerLimitValues. Example: a job with three old rows, two for one
        // illuminant/observer value and one for another, yields two parents and three
        // configurations. Timestamps become SYSUTCDATETIME(), not the old values. Target colors
        // follow the same two steps. Finally the UPDATE overwrites Tolerances on every
        // JobTargetsHistory row with '[]', discarding what was stored there.
        migrationBuilder.Sql(@"INSERT INTO [eval].[JobToleranceIlluminantLimits] ([Id], [JobId], [IlluminantObserver], [CreationDate], [ModificationDate])
SELECT NEWID(), [JobId], [IlluminantObserver], SYSUTCDATETIME(), SYSUTCDATETIME()
FROM [eval].[JobToleranceLimits]
GROUP BY [JobId], [IlluminantObserver];

INSERT INTO [eval].[JobToleranceIlluminantLimitConfigurations]
    ([Id], [ToleranceIlluminantLimitId], [LimitAttributeType], [ParentLimitAttributeType],
     [KeyAttributeForJobResult], [ManualEditedInnerLimitValues], [InnerLimitPercentOfLimit], [LimitValue],
     [LowerOuter], [LowerInner], [UpperInner], [UpperOuter], [Parameters], [CreationDate], [ModificationDate])
SELECT NEWID(), p.[Id], old.[ToleranceType], old.[ParentAttributeTypeOid],
       old.[KeyAttributeForJobResult], old.[ManualEditInnerLimitValues], old.[InnerLimitPercentOfLimit], old.[LimitValue],
       old.[LowerOuter], old.[LowerInner], old.[UpperInner], old.[UpperOuter], NULL, SYSUTCDATETIME(), SYSUTCDATETIME()
FROM [eval].[JobToleranceLimits] old
INNER JOIN [eval].[JobToleranceIlluminantLimits] p
    ON p.[JobId] = old.[JobId] AND p.[IlluminantObserver] = old.[IlluminantObserver];

INSERT INTO [eval].[TargetColorToleranceIlluminantLimits] ([Id], [TargetColorId], [IlluminantObserver], [CreationDate], [ModificationDate])
SELECT NEWID(), [TargetColorId], [IlluminantObserver], SYSUTCDATETIME(), SYSUTCDATETIME()
FROM [eval].[TargetColorToleranceLimits]
GROUP BY [TargetColorId], [IlluminantObserver];

INSERT INTO [eval].[TargetColorToleranceIlluminantLimitConfigurations]
    ([Id], [ToleranceIlluminantLimitId], [LimitAttributeType], [ParentLimitAttributeType],
     [KeyAttributeForJobResult], [ManualEditedInnerLimitValues], [InnerLimitPercentOfLimit], [LimitValue],
     [LowerOuter], [LowerInner], [UpperInner], [UpperOuter], [Parameters], [CreationDate], [ModificationDate])
SELECT NEWID(), p.[Id], old.[ToleranceType], old.[ParentAttributeTypeOid],
       old.[KeyAttributeForJobResult], old.[ManualEditInnerLimitValues], old.[InnerLimitPercentOfLimit], old.[LimitValue],
       old.[LowerOuter], old.[LowerInner], old.[UpperInner], old.[UpperOuter], NULL, SYSUTCDATETIME(), SYSUTCDATETIME()
FROM [eval].[TargetColorToleranceLimits] old
INNER JOIN [eval].[TargetColorToleranceIlluminantLimits] p
    ON p.[TargetColorId] = old.[TargetColorId] AND p.[IlluminantObserver] = old.[IlluminantObserver];

UPDATE [eval].[JobTargetsHistory] SET [Tolerances] = '[]';");

        // Dropped only after the copy has read it; dropping any old table before the Sql step
        // would lose the rows the inserts select from.
        migrationBuilder.DropTable(
            name: "JobToleranceLimits",
            schema: "eval");

        // Same constraint as above: the target-color copy must have already run against this
        // table.
        migrationBuilder.DropTable(
            name: "TargetColorToleranceLimits",
            schema: "eval");

        // The old job history limits are dropped without being copied, so the new history tables
        // start empty after this migration.
        migrationBuilder.DropTable(
            name: "JobToleranceLimitsHistory",
            schema: "eval");
    }
}
