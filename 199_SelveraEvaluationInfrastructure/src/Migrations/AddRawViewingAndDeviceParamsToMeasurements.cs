/*
 * Adds two nullable text columns, MeasurementDeviceParams (up to 500 characters) and Viewing (up
 * to 250), to the TargetMeasurements, SampleMeasurements and JobTargetsHistory tables in the eval
 * schema, and Down removes the same six. The other part of this partial class carries the
 * Migration attribute and the model snapshot that EF compares against when it builds the next
 * migration.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class AddRawViewingAndDeviceParamsToMeasurements : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing target measurement rows get NULL and no default is needed; the
            // length matches the HasMaxLength(500) declared for the TargetMeasurement owned type.
            migrationBuilder.AddColumn<string>(
                name: "MeasurementDeviceParams",
                schema: "eval",
                table: "TargetMeasurements",
                type: "nvarchar(500)",
                maxLength: 500,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Viewing",
                schema: "eval",
                table: "TargetMeasurements",
                type: "nvarchar(250)",
                maxLength: 250,
                nullable: true);

            // The same pair goes on sample measurements, which Sample owns as a collection, so
            // each individual measurement can hold its own values.
            migrationBuilder.AddColumn<string>(
                name: "MeasurementDeviceParams",
                schema: "eval",
                table: "SampleMeasurements",
                type: "nvarchar(500)",
                maxLength: 500,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Viewing",
                schema: "eval",
                table: "SampleMeasurements",
                type: "nvarchar(250)",
                maxLength: 250,
                nullable: true);

            // The history table gets identical columns and lengths so that archived job targets
            // keep the same shape as the live TargetMeasurement rows.
            migrationBuilder.AddColumn<string>(
                name: "MeasurementDeviceParams",
                schema: "eval",
                table: "JobTargetsHistory",
                type: "nvarchar(500)",
                maxLength: 500,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Viewing",
                schema: "eval",
                table: "JobTargetsHistory",
                type: "nvarchar(250)",
                maxLength: 250,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down drops all six columns, so any values stored in them are lost on rollback.
            migrationBuilder.DropColumn(
                name: "MeasurementDeviceParams",
                schema: "eval",
                table: "TargetMeasurements");

            migrationBuilder.DropColumn(
                name: "Viewing",
                schema: "eval",
                table: "TargetMeasurements");

            migrationBuilder.DropColumn(
                name: "MeasurementDeviceParams",
                schema: "eval",
                table: "SampleMeasurements");

            migrationBuilder.DropColumn(
                name: "Viewing",
                schema: "eval",
                table: "SampleMeasurements");

            migrationBuilder.DropColumn(
                name: "MeasurementDeviceParams",
                schema: "eval",
                table: "JobTargetsHistory");

            migrationBuilder.DropColumn(
                name: "Viewing",
                schema: "eval",
                table: "JobTargetsHistory");
        }
    }
}
