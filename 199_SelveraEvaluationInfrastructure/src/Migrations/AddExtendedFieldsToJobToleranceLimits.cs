/*
 * Adds the same five columns to three tolerance-limit tables in the eval schema, and Down removes
 * them again. Up handles TargetColorToleranceLimits, then JobToleranceLimitsHistory, then
 * JobToleranceLimits, and Down drops the fifteen columns in that same table order. The target
 * model in the companion partial class gives these columns the same types and nullability on the
 * three owned tolerance collections, so a change to a column here has to be made there as well.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class AddExtendedFieldsToJobToleranceLimits : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable columns need no default, so rows already in the table get NULL; the model
            // maps this column to int?, which keeps a missing percentage distinct from zero.
            migrationBuilder.AddColumn<int>(
                name: "InnerLimitPercentOfLimit",
                schema: "eval",
                table: "TargetColorToleranceLimits",
                type: "int",
                nullable: true);

            // A non-nullable bit column can only be added to a table that already has rows if a
            // default is supplied, so every existing row gets false, matching the plain bool
            // property in the model.
            migrationBuilder.AddColumn<bool>(
                name: "KeyAttributeForJobResult",
                schema: "eval",
                table: "TargetColorToleranceLimits",
                type: "bit",
                nullable: false,
                defaultValue: false);

            // LimitValue follows the same nullable int pattern as the percentage column and is
            // mapped to int? in the model.
            migrationBuilder.AddColumn<int>(
                name: "LimitValue",
                schema: "eval",
                table: "TargetColorToleranceLimits",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<bool>(
                name: "ManualEditInnerLimitValues",
                schema: "eval",
                table: "TargetColorToleranceLimits",
                type: "bit",
                nullable: false,
                defaultValue: false);

            // Like the bit columns, this one is non-nullable, so existing rows receive the
            // supplied default Guid; because the model maps it to a non-nullable Guid, reads never
            // see NULL here.
            migrationBuilder.AddColumn<Guid>(
                name: "ParentAttributeTypeOid",
                schema: "eval",
                table: "TargetColorToleranceLimits",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // The history table gets the identical five columns, so archived rows, which a
            // JobHistory owns through JobHistoryId, carry the same fields as the live job
            // tolerances.
            migrationBuilder.AddColumn<int>(
                name: "InnerLimitPercentOfLimit",
                schema: "eval",
                table: "JobToleranceLimitsHistory",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<bool>(
                name: "KeyAttributeForJobResult",
                schema: "eval",
                table: "JobToleranceLimitsHistory",
                type: "bit",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<int>(
                name: "LimitValue",
                schema: "eval",
                table: "JobToleranceLimitsHistory",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<bool>(
                name: "ManualEditInnerLimitValues",
                schema: "eval",
                table: "JobToleranceLimitsHistory",
                type: "bit",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<Guid>(
                name: "ParentAttributeTypeOid",
                schema: "eval",
                table: "JobToleranceLimitsHistory",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // The live job tolerance table gets the same set; Job owns its rows through JobId, and
            // the only index on that table is on that key.
            migrationBuilder.AddColumn<int>(
                name: "InnerLimitPercentOfLimit",
                schema: "eval",
                table: "JobToleranceLimits",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<bool>(
                name: "KeyAttributeForJobResult",
                schema: "eval",
                table: "JobToleranceLimits",
                type: "bit",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<int>(
                name: "LimitValue",
                schema: "eval",
                table: "JobToleranceLimits",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<bool>(
                name: "ManualEditInnerLimitValues",
                schema: "eval",
                table: "JobToleranceLimits",
                type: "bit",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<Guid>(
                name: "ParentAttributeTypeOid",
                schema: "eval",
                table: "JobToleranceLimits",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down has one drop call for each column added in Up, and any values written into
            // these columns after Up ran are lost on rollback.
            migrationBuilder.DropColumn(
                name: "InnerLimitPercentOfLimit",
                schema: "eval",
                table: "TargetColorToleranceLimits");

            migrationBuilder.DropColumn(
                name: "KeyAttributeForJobResult",
                schema: "eval",
                table: "TargetColorToleranceLimits");

            migrationBuilder.DropColumn(
                name: "LimitValue",
                schema: "eval",
                table: "TargetColorToleranceLimits");

            migrationBuilder.DropColumn(
                name: "ManualEditInnerLimitValues",
                schema: "eval",
                table: "TargetColorToleranceLimits");

            migrationBuilder.DropColumn(
                name: "ParentAttributeTypeOid",
                schema: "eval",
                table: "TargetColorToleranceLimits");

            // The history table's five columns are dropped next; no key or index in the model uses
            // them, so they can go without touching other schema objects.
            migrationBuilder.DropColumn(
                name: "InnerLimitPercentOfLimit",
                schema: "eval",
                table: "JobToleranceLimitsHistory");

            migrationBuilder.DropColumn(
                name: "KeyAttributeForJobResult",
                schema: "eval",
                table: "JobToleranceLimitsHistory");

            migrationBuilder.DropColumn(
                name: "LimitValue",
                schema: "eval",
                table: "JobToleranceLimitsHistory");

            migrationBuilder.DropColumn(
                name: "ManualEditInnerLimitValues",
                schema: "eval",
                table: "JobToleranceLimitsHistory");

            migrationBuilder.DropColumn(
                name: "ParentAttributeTypeOid",
                schema: "eval",
                table: "JobToleranceLimitsHistory");

            migrationBuilder.DropColumn(
                name: "InnerLimitPercentOfLimit",
                schema: "eval",
                table: "JobToleranceLimits");

            migrationBuilder.DropColumn(
                name: "KeyAttributeForJobResult",
                schema: "eval",
                table: "JobToleranceLimits");

            migrationBuilder.DropColumn(
                name: "LimitValue",
                schema: "eval",
                table: "JobToleranceLimits");

            migrationBuilder.DropColumn(
                name: "ManualEditInnerLimitValues",
                schema: "eval",
                table: "JobToleranceLimits");

            // This is the last of the fifteen drops, after which all three tables are back to the
            // shape they had before Up ran.
            migrationBuilder.DropColumn(
                name: "ParentAttributeTypeOid",
                schema: "eval",
                table: "JobToleranceLimits");
        }
    }
}
