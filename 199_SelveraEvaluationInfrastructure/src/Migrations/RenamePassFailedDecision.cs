/*
 * Renames the pass/fail decision column of the limit-configuration table in the eval schema. Up
 * applies the new name and Down restores the old one, so the step can be rolled back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Selvera.Evaluation.Infrastructure.DbContext;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class RenamePassFailedDecision : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Renaming in place, rather than dropping and re-adding the column, keeps each row's
            // stored bit value.
            migrationBuilder.RenameColumn(
                name: "PassFailedDecision",
                schema: "eval",
                table: "TemplateIlluminantLimitConfigurations",
                newName: "PassFailDecision");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Mirrors Up with the names swapped, so rolling back finds the column under its
            // current name.
            migrationBuilder.RenameColumn(
                name: "PassFailDecision",
                schema: "eval",
                table: "TemplateIlluminantLimitConfigurations",
                newName: "PassFailedDecision");
        }
    }
}
