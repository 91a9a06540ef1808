/*
 * Makes batch measurement names unique within a job. Up shortens names to 50 characters and
 * narrows the column under a case-insensitive collation. It then adds a JobId column, fills it
 * from each measurement's batch, renames duplicates, and finally adds a unique (JobId, Name)
 * index. Each step prepares the data for the next, and Down undoes them in reverse.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class BatchNameUniquePerJob : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Shortening first keeps the narrowing below from failing on longer values, though it
            // can turn distinct names into duplicates.
            migrationBuilder.Sql("UPDATE eval.BatchMeasurements SET Name = LEFT(Name, 50) WHERE LEN(Name) > 50;");

            // With a case-insensitive collation, "Red" and "red" collide under the unique index.
            migrationBuilder.AlterColumn<string>(
                name: "Name",
                schema: "eval",
                table: "BatchMeasurements",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: false,
                collation: "SQL_Latin1_General_CP1_CI_AS",
                oldClrType: typeof(string),
                oldType: "nvarchar(255)",
                oldMaxLength: 255);

            // The placeholder default lets existing rows satisfy NOT NULL until the next statement
            // copies each batch's JobId.
            migrationBuilder.AddColumn<Guid>(
                name: "JobId",
                schema: "eval",
                table: "BatchMeasurements",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // JobId must be filled before the renumbering partitions by it.
            migrationBuilder.Sql(
                "UPDATE bm SET bm.JobId = b.JobId FROM eval.BatchMeasurements bm INNER JOIN eval.Batches b ON b.Id = bm.BatchId;");

            // Renumber duplicate names per job: append " (2..n)" ordered by Id.
            migrationBuilder.Sql(
                @"
WITH numbered AS (
    SELECT Id, Name, ROW_NUMBER() OVER (PARTITION BY JobId, Name ORDER BY Id) AS rn
    FROM eval.BatchMeasurements
)
UPDATE bm
SET bm.Name = LEFT(numbered.Name, 50 - LEN(' (' + CAST(numbered.rn AS varchar(10)) + ')')) + ' (' + CAST(numbered.rn AS varchar(10)) + ')'
FROM eval.BatchMeasurements bm
INNER JOIN numbered ON numbered.Id = bm.Id
WHERE numbered.rn > 1;");

            // The index comes last, after duplicates are gone. For example, a second "Red" with rn
            // 2 gets a four-character " (2)" suffix and becomes "Red (2)", and its base name is
            // cut to 46 characters when needed.
            migrationBuilder.CreateIndex(
                name: "IX_BatchMeasurements_JobId_Name",
                schema: "eval",
                table: "BatchMeasurements",
                columns: new[] { "JobId", "Name" },
                unique: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The index is dropped before the JobId column it covers.
            migrationBuilder.DropIndex(
                name: "IX_BatchMeasurements_JobId_Name",
                schema: "eval",
                table: "BatchMeasurements");

            migrationBuilder.DropColumn(
                name: "JobId",
                schema: "eval",
                table: "BatchMeasurements");

            // Names that Up shortened or suffixed keep their changed values.
            migrationBuilder.AlterColumn<string>(
                name: "Name",
                schema: "eval",
                table: "BatchMeasurements",
                type: "nvarchar(255)",
                maxLength: 255,
                nullable: false,
                oldClrType: typeof(string),
                oldType: "nvarchar(50)",
                oldMaxLength: 50,
                oldCollation: "SQL_Latin1_General_CP1_CI_AS");
        }
    }
}
