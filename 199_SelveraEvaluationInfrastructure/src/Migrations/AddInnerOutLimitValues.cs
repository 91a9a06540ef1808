/*
 * Up adds four float limit columns to eval.TemplateIlluminantLimitConfigurations and Down drops
 * them again, matching the nullable lower and non-nullable upper double properties in the model
 * snapshot.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class AddInnerOutLimitValues : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows that exist before this migration keep NULL here and need no
            // default.
            migrationBuilder.AddColumn<double>(
                name: "LowerInner",
                schema: "eval",
                table: "TemplateIlluminantLimitConfigurations",
                type: "float",
                nullable: true);

            migrationBuilder.AddColumn<double>(
                name: "LowerOuter",
                schema: "eval",
                table: "TemplateIlluminantLimitConfigurations",
                type: "float",
                nullable: true);

            // The column is NOT NULL, so a default is needed to fill rows already in the table;
            // each existing configuration gets 0.0 until updated.
            migrationBuilder.AddColumn<double>(
                name: "UpperInner",
                schema: "eval",
                table: "TemplateIlluminantLimitConfigurations",
                type: "float",
                nullable: false,
                defaultValue: 0.0);

            // As with UpperInner, existing rows receive 0.0.
            migrationBuilder.AddColumn<double>(
                name: "UpperOuter",
                schema: "eval",
                table: "TemplateIlluminantLimitConfigurations",
                type: "float",
                nullable: false,
                defaultValue: 0.0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping discards the stored values; running Up again restores NULL lower bounds and
            // 0.0 upper bounds, not the earlier data.
            migrationBuilder.DropColumn(
                name: "LowerInner",
                schema: "eval",
                table: "TemplateIlluminantLimitConfigurations");

            migrationBuilder.DropColumn(
                name: "LowerOuter",
                schema: "eval",
                table: "TemplateIlluminantLimitConfigurations");

            migrationBuilder.DropColumn(
                name: "UpperInner",
                schema: "eval",
                table: "TemplateIlluminantLimitConfigurations");

            migrationBuilder.DropColumn(
                name: "UpperOuter",
                schema: "eval",
                table: "TemplateIlluminantLimitConfigurations");
        }
    }
}
