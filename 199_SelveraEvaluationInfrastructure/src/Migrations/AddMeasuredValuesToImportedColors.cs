/*
 * Adds three nullable float columns, AmbientTemperature, Gloss and SurfaceTemperature, to
 * eval.ImportedColors in Up, and Down drops the same three so a rollback restores the earlier
 * table shape. The column types match the double? properties that this class's target model
 * declares for ImportedColor.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class AddMeasuredValuesToImportedColors : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, rows already in the table get NULL, so no default
            // value is needed.
            migrationBuilder.AddColumn<double>(
                name: "AmbientTemperature",
                schema: "eval",
                table: "ImportedColors",
                type: "float",
                nullable: true);

            migrationBuilder.AddColumn<double>(
                name: "Gloss",
                schema: "eval",
                table: "ImportedColors",
                type: "float",
                nullable: true);

            migrationBuilder.AddColumn<double>(
                name: "SurfaceTemperature",
                schema: "eval",
                table: "ImportedColors",
                type: "float",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping these columns discards any values stored in them, and running Up again does
            // not bring that data back.
            migrationBuilder.DropColumn(
                name: "AmbientTemperature",
                schema: "eval",
                table: "ImportedColors");

            migrationBuilder.DropColumn(
                name: "Gloss",
                schema: "eval",
                table: "ImportedColors");

            migrationBuilder.DropColumn(
                name: "SurfaceTemperature",
                schema: "eval",
                table: "ImportedColors");
        }
    }
}
