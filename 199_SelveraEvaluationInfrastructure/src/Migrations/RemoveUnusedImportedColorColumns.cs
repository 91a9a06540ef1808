/*
 * Schema migration that removes six columns from eval.ImportedColors in Up and re-creates them in
 * Down. The ImportedColor model built in BuildTargetModel lists none of these six columns, so
 * after Up the table matches that model. Down restores only the column definitions, so the
 * re-added columns hold none of the values they had before Up.
 */
using Selvera.Evaluation.Infrastructure.DbContext;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations;

public partial class RemoveUnusedImportedColorColumns : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Dropping a column deletes its data for every row, and Down has no way to recover it.
        migrationBuilder.DropColumn(
            name: "Area",
            schema: "eval",
            table: "ImportedColors");

        migrationBuilder.DropColumn(
            name: "ColorMeasurementType",
            schema: "eval",
            table: "ImportedColors");

        migrationBuilder.DropColumn(
            name: "FileName",
            schema: "eval",
            table: "ImportedColors");

        migrationBuilder.DropColumn(
            name: "ReflectanceState",
            schema: "eval",
            table: "ImportedColors");

        migrationBuilder.DropColumn(
            name: "SampleType",
            schema: "eval",
            table: "ImportedColors");

        migrationBuilder.DropColumn(
            name: "Status",
            schema: "eval",
            table: "ImportedColors");
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // A nullable column needs no default, so existing rows simply get null.
        migrationBuilder.AddColumn<string>(
            name: "Area",
            schema: "eval",
            table: "ImportedColors",
            type: "nvarchar(250)",
            maxLength: 250,
            nullable: true);

        migrationBuilder.AddColumn<string>(
            name: "ColorMeasurementType",
            schema: "eval",
            table: "ImportedColors",
            type: "nvarchar(50)",
            maxLength: 50,
            nullable: true);

        // FileName is non-nullable, so existing rows need a value. The empty-string default fills
        // them, because a NOT NULL column can't be added to a populated table without one.
        migrationBuilder.AddColumn<string>(
            name: "FileName",
            schema: "eval",
            table: "ImportedColors",
            type: "nvarchar(512)",
            maxLength: 512,
            nullable: false,
            defaultValue: "");

        migrationBuilder.AddColumn<string>(
            name: "ReflectanceState",
            schema: "eval",
            table: "ImportedColors",
            type: "nvarchar(50)",
            maxLength: 50,
            nullable: true);

        migrationBuilder.AddColumn<string>(
            name: "SampleType",
            schema: "eval",
            table: "ImportedColors",
            type: "nvarchar(50)",
            maxLength: 50,
            nullable: true);

        // Status is the only non-string column and is re-added as a nullable bit.
        migrationBuilder.AddColumn<bool>(
            name: "Status",
            schema: "eval",
            table: "ImportedColors",
            type: "bit",
            nullable: true);
    }
}
