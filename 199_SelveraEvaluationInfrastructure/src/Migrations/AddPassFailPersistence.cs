/*
 * Extends eval.SampleMeasurements and adds a child table for per-measurement attribute results. Up
 * adds two non-nullable columns with defaults so existing rows get values, then creates the child
 * table with a cascading foreign key and a unique composite index. Down drops the child table,
 * then the two columns.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Selvera.Evaluation.Infrastructure.DbContext;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations;

/// <summary>
/// Adds per-sample pass/fail persistence: an Excluded flag and a Status on
/// SampleMeasurements, plus a child table holding attribute results per sample
/// measurement, attribute type and illuminant/observer. Down() removes the new table and columns.
/// </summary>
public partial class AddPassFailPersistence : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Existing rows receive false, matching the model's database default for Excluded.
        migrationBuilder.AddColumn<bool>(
            name: "Excluded",
            schema: "eval",
            table: "SampleMeasurements",
            type: "bit",
            nullable: false,
            defaultValue: false);

        // Being non-nullable, the column needs a default so rows already present are filled with
        // "None"; the model declares the same default.
        migrationBuilder.AddColumn<string>(
            name: "PassFailStatus",
            schema: "eval",
            table: "SampleMeasurements",
            type: "nvarchar(50)",
            maxLength: 50,
            nullable: false,
            defaultValue: "None");

        migrationBuilder.CreateTable(
            name: "SampleMeasurementAttributeResults",
            schema: "eval",
            columns: table => new
            {
                Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                AttributeTypeOid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                IlluminantObserver = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                Value = table.Column<double>(type: "float", nullable: true),
                Index = table.Column<int>(type: "int", nullable: false),
                SampleMeasurementId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_SampleMeasurementAttributeResults", x => x.Id);
                // Deleting a sample measurement also deletes all of its attribute results.
                table.ForeignKey(
                    name: "FK_SampleMeasurementAttributeResults_SampleMeasurements_SampleMeasurementId",
                    column: x => x.SampleMeasurementId,
                    principalSchema: "eval",
                    principalTable: "SampleMeasurements",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // Allows at most one result per measurement, attribute type and illuminant/observer;
        // inserting a second row with the same three values fails. Index is a plain column and
        // takes no part in this rule.
        migrationBuilder.CreateIndex(
            name: "IX_SampleMeasurementAttributeResults_SampleMeasurementId_AttributeTypeOid_IlluminantObserver",
            schema: "eval",
            table: "SampleMeasurementAttributeResults",
            columns: new[] { "SampleMeasurementId", "AttributeTypeOid", "IlluminantObserver" },
            unique: true);
    }

    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Dropping the table also removes its foreign key and unique index.
        migrationBuilder.DropTable(
            name: "SampleMeasurementAttributeResults",
            schema: "eval");

        migrationBuilder.DropColumn(
            name: "Excluded",
            schema: "eval",
            table: "SampleMeasurements");

        migrationBuilder.DropColumn(
            name: "PassFailStatus",
            schema: "eval",
            table: "SampleMeasurements");
    }
}
