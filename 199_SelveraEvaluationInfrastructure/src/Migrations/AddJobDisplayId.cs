/*
 * Adds a database-numbered int column, JobDisplayId, to the eval.Jobs table when the migration
 * runs up, and drops it again on rollback.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class AddJobDisplayId : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The identity annotation (seed 1, step 1) makes SQL Server assign each row's number
            // itself, so the application never supplies it.
            migrationBuilder.AddColumn<int>(
                name: "JobDisplayId",
                schema: "eval",
                table: "Jobs",
                type: "int",
                nullable: false,
                defaultValue: 0)
                .Annotation("SqlServer:Identity", "1, 1");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column loses every assigned display number, and reapplying Up assigns
            // new ones.
            migrationBuilder.DropColumn(
                name: "JobDisplayId",
                schema: "eval",
                table: "Jobs");
        }
    }
}
