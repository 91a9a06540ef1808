/*
 * Adds a non-nullable bit column ApplyMeasurementConditionsFromTarget to the template, job and
 * job-history measurement-control tables in the eval schema, and Down drops the same three columns
 * to undo it.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class AddApplyMeasurementConditionsFromTarget : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so the false default is what lets existing rows receive
            // a value when the column is added.
            migrationBuilder.AddColumn<bool>(
                name: "ApplyMeasurementConditionsFromTarget",
                schema: "eval",
                table: "TemplateMeasurementControls",
                type: "bit",
                nullable: false,
                defaultValue: false);

            // The history table gets the column too, matching the MeasurementControl mapping of
            // JobHistory in the target model.
            migrationBuilder.AddColumn<bool>(
                name: "ApplyMeasurementConditionsFromTarget",
                schema: "eval",
                table: "JobMeasurementControlsHistory",
                type: "bit",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "ApplyMeasurementConditionsFromTarget",
                schema: "eval",
                table: "JobMeasurementControls",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping discards stored flag values; reapplying Up sets every existing row back to
            // false.
            migrationBuilder.DropColumn(
                name: "ApplyMeasurementConditionsFromTarget",
                schema: "eval",
                table: "TemplateMeasurementControls");

            migrationBuilder.DropColumn(
                name: "ApplyMeasurementConditionsFromTarget",
                schema: "eval",
                table: "JobMeasurementControlsHistory");

            migrationBuilder.DropColumn(
                name: "ApplyMeasurementConditionsFromTarget",
                schema: "eval",
                table: "JobMeasurementControls");
        }
    }
}
