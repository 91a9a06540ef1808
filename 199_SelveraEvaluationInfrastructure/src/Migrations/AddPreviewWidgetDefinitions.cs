/*
 * Adds a table holding each template's preview widget definitions, one row per widget linked to
 * its owning template, and drops it again on rollback.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class AddPreviewWidgetDefinitions : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every column is non-nullable, so each insert must supply the widget type, display
            // index, settings text and both timestamps; Settings has no length limit because it is
            // nvarchar(max).
            migrationBuilder.CreateTable(
                name: "TemplatePreviewWidgetDefinitions",
                schema: "eval",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    WidgetType = table.Column<int>(type: "int", nullable: false),
                    DisplayIndex = table.Column<int>(type: "int", nullable: false),
                    TemplateId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Settings = table.Column<string>(type: "nvarchar(max)", nullable: false),
                    CreationDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    ModificationDate = table.Column<DateTime>(type: "datetime2", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TemplatePreviewWidgetDefinitions", x => x.Id);
                    // Cascade delete means that deleting a template row also deletes all of its
                    // widget rows, as the owned-collection mapping expects.
                    table.ForeignKey(
                        name: "FK_TemplatePreviewWidgetDefinitions_Templates_TemplateId",
                        column: x => x.TemplateId,
                        principalSchema: "eval",
                        principalTable: "Templates",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // The index on TemplateId is not unique, so several widgets can share one template
            // while loading a template's widgets stays fast.
            migrationBuilder.CreateIndex(
                name: "IX_TemplatePreviewWidgetDefinitions_TemplateId",
                schema: "eval",
                table: "TemplatePreviewWidgetDefinitions",
                column: "TemplateId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table discards every stored widget definition, and its foreign key and
            // index go with it.
            migrationBuilder.DropTable(
                name: "TemplatePreviewWidgetDefinitions",
                schema: "eval");
        }
    }
}
