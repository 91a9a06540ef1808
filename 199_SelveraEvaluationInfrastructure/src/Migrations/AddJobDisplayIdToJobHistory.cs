/*
 * Adds a NOT NULL int JobDisplayId column to eval.JobsHistory, then copies each row's value from
 * the eval.Jobs row with the same JobId; Down drops the column again.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class AddJobDisplayIdToJobHistory : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Default 0 fills existing rows so NOT NULL holds; the UPDATE then overwrites matched
            // rows, and history rows with no matching Jobs row keep 0.
            migrationBuilder.AddColumn<int>(
                name: "JobDisplayId",
                schema: "eval",
                table: "JobsHistory",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Backfill existing history rows with the current JobDisplayId from the Jobs table
            migrationBuilder.Sql(@"
                UPDATE h
                SET h.[JobDisplayId] = j.[JobDisplayId]
                FROM [eval].[JobsHistory] h
                JOIN [eval].[Jobs] j ON j.[Id] = h.[JobId];
            ");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // This discards the backfilled values; running Up again recopies them from Jobs.
            migrationBuilder.DropColumn(
                name: "JobDisplayId",
                schema: "eval",
                table: "JobsHistory");
        }
    }
}
