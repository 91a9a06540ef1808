/*
 * Up drops the eval.TemplatePreviewColumnDefinitions table, and Down rebuilds it with the same
 * columns, primary key, foreign key to eval.Templates and TemplateId index. Down restores only the
 * schema, so rows removed by Up come back as an empty table.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class RemoveTemplatePreviewColumnDefinition : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also drops its primary key, foreign key and index, so Up needs no
            // separate calls for them.
            migrationBuilder.DropTable(
                name: "TemplatePreviewColumnDefinitions",
                schema: "eval");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The type arguments are SQL Server store types; Guid ids map to uniqueidentifier and
            // dates to datetime2.
            migrationBuilder.CreateTable(
                name: "TemplatePreviewColumnDefinitions",
                schema: "eval",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CreationDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    DecimalPlaces = table.Column<int>(type: "int", nullable: true),
                    Settings = table.Column<int>(type: "int", nullable: false),
                    ModificationDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    TemplateId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    PreviewColumnType = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TemplatePreviewColumnDefinitions", x => x.Id);
                    // With cascade delete, deleting a row in eval.Templates also deletes every
                    // definition row that references it.
                    table.ForeignKey(
                        name: "FK_TemplatePreviewColumnDefinitions_Templates_TemplateId",
                        column: x => x.TemplateId,
                        principalSchema: "eval",
                        principalTable: "Templates",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // This gives the foreign key column TemplateId a non-unique index.
            migrationBuilder.CreateIndex(
                name: "IX_TemplatePreviewColumnDefinitions_TemplateId",
                schema: "eval",
                table: "TemplatePreviewColumnDefinitions",
                column: "TemplateId");
        }
    }
}
