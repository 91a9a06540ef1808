/*
 * Entity Framework Core migration that makes the Jobs table's CustomProperties column required and
 * gives every job its three dependent settings rows. Up first replaces NULLs with '{}' and then
 * makes the column non-nullable. It then inserts a default row into JobMeasurementControls,
 * JobMeasurementSettings and JobSavingSettings for each job that has none.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    public partial class MakeJobValueObjectsRequired : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // This backfill has to run before the AlterColumn, because changing to NOT NULL fails
            // while any existing row still holds NULL.
            migrationBuilder.Sql("UPDATE [eval].[Jobs] SET [CustomProperties] = '{}' WHERE [CustomProperties] IS NULL;");

            migrationBuilder.AlterColumn<string>(
                name: "CustomProperties",
                schema: "eval",
                table: "Jobs",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "{}",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // NOT EXISTS skips jobs that already have a controls row, so rerunning this adds no
            // duplicate JobId rows.
            migrationBuilder.Sql(@"INSERT INTO [eval].[JobMeasurementControls] ([JobId], [GeometryType], [MeasuringMode], [ApplyMeasurementConditionsFromTarget], [Aperture], [GlossSubtractionTarget], [GlossSubtractionSample])
SELECT j.[Id], 'Wildcard', 'Wildcard', 0, '', NULL, NULL
FROM [eval].[Jobs] j
WHERE NOT EXISTS (SELECT 1 FROM [eval].[JobMeasurementControls] mc WHERE mc.[JobId] = j.[Id]);");

            // The same per-job existence guard applies here, with zero flags and a NULL average
            // count.
            migrationBuilder.Sql(@"INSERT INTO [eval].[JobMeasurementSettings] ([JobId], [OverBlackAndWhite], [Averaging], [RequiredAverageNumber])
SELECT j.[Id], 0, 0, NULL
FROM [eval].[Jobs] j
WHERE NOT EXISTS (SELECT 1 FROM [eval].[JobMeasurementSettings] ms WHERE ms.[JobId] = j.[Id]);");

            migrationBuilder.Sql(@"INSERT INTO [eval].[JobSavingSettings] ([JobId], [JobPath], [SubPathSchema], [JobNameSchema], [MeasurementNameSchema])
SELECT j.[Id], '', '', '', ''
FROM [eval].[Jobs] j
WHERE NOT EXISTS (SELECT 1 FROM [eval].[JobSavingSettings] ss WHERE ss.[JobId] = j.[Id]);");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down only makes the column nullable again; the '{}' values and the inserted rows
            // stay.
            migrationBuilder.AlterColumn<string>(
                name: "CustomProperties",
                schema: "eval",
                table: "Jobs",
                type: "nvarchar(max)",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(max)");
        }
    }
}
