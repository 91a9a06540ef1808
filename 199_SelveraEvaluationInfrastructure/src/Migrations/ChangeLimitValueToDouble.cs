/*
 * Widens the nullable LimitValue column from int to float in the four tables holding limit
 * configurations for templates, target colors, jobs and job history, and narrows it back on
 * rollback. Up and Down touch the same four tables in the same order, and the target model built
 * alongside this migration maps LimitValue as double? in each of them, so the schema matches the
 * model after Up.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class ChangeLimitValueToDouble : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every 32-bit int fits exactly in a float, so existing limits keep their value (7
            // becomes 7.0), and nullable stays true so stored nulls survive.
            migrationBuilder.AlterColumn<double>(
                name: "LimitValue",
                schema: "eval",
                table: "TemplateIlluminantLimitConfigurations",
                type: "float",
                nullable: true,
                oldClrType: typeof(int),
                oldType: "int",
                oldNullable: true);

            // Target color limits use a separate table from job limits even though both map the
            // same configuration type, so each needs its own change.
            migrationBuilder.AlterColumn<double>(
                name: "LimitValue",
                schema: "eval",
                table: "TargetColorToleranceIlluminantLimitConfigurations",
                type: "float",
                nullable: true,
                oldClrType: typeof(int),
                oldType: "int",
                oldNullable: true);

            // History rows are altered too, so archived job versions read back with the same type
            // as live jobs.
            migrationBuilder.AlterColumn<double>(
                name: "LimitValue",
                schema: "eval",
                table: "JobToleranceIlluminantLimitConfigurationsHistory",
                type: "float",
                nullable: true,
                oldClrType: typeof(int),
                oldType: "int",
                oldNullable: true);

            // Live job limits.
            migrationBuilder.AlterColumn<double>(
                name: "LimitValue",
                schema: "eval",
                table: "JobToleranceIlluminantLimitConfigurations",
                type: "float",
                nullable: true,
                oldClrType: typeof(int),
                oldType: "int",
                oldNullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Narrowing back to int loses any fractional part stored after Up, so a limit of 1.5
            // cannot be restored exactly.
            migrationBuilder.AlterColumn<int>(
                name: "LimitValue",
                schema: "eval",
                table: "TemplateIlluminantLimitConfigurations",
                type: "int",
                nullable: true,
                oldClrType: typeof(double),
                oldType: "float",
                oldNullable: true);

            // Same reverse conversion for target color limits.
            migrationBuilder.AlterColumn<int>(
                name: "LimitValue",
                schema: "eval",
                table: "TargetColorToleranceIlluminantLimitConfigurations",
                type: "int",
                nullable: true,
                oldClrType: typeof(double),
                oldType: "float",
                oldNullable: true);

            // Same reverse conversion for job history limits.
            migrationBuilder.AlterColumn<int>(
                name: "LimitValue",
                schema: "eval",
                table: "JobToleranceIlluminantLimitConfigurationsHistory",
                type: "int",
                nullable: true,
                oldClrType: typeof(double),
                oldType: "float",
                oldNullable: true);

            // Same reverse conversion for live job limits.
            migrationBuilder.AlterColumn<int>(
                name: "LimitValue",
                schema: "eval",
                table: "JobToleranceIlluminantLimitConfigurations",
                type: "int",
                nullable: true,
                oldClrType: typeof(double),
                oldType: "float",
                oldNullable: true);
        }
    }
}
