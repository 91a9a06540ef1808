/*
 * Up creates six tables in the eval schema that all hang off an existing eval.Templates table:
 * illuminant limits (many per template), their nested limit configurations, and four settings
 * tables that each hold at most one row per template. Every foreign key cascades on delete, so
 * removing a template row removes its settings and limits, and through the limits, their
 * configurations. Up creates TemplateIlluminantLimits before TemplateIlluminantLimitConfigurations
 * because the second table's foreign key points at the first. Down drops the tables in dependency
 * order. Neither method creates or drops Templates or Jobs, so Templates must already exist when
 * Up runs.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class AddTemplateEntities : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Illuminant limits get their own Guid Id so one template can own many rows. The
            // column has no identity or default value, so every insert must supply the Guid.
            migrationBuilder.CreateTable(
                name: "TemplateIlluminantLimits",
                schema: "eval",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    IlluminantObserver = table.Column<int>(type: "int", nullable: false),
                    TemplateId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CreationDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    ModificationDate = table.Column<DateTime>(type: "datetime2", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TemplateIlluminantLimits", x => x.Id);
                    // Deleting a template deletes its illuminant limit rows. Through the cascade
                    // on the configurations table, it also deletes their configurations.
                    table.ForeignKey(
                        name: "FK_TemplateIlluminantLimits_Templates_TemplateId",
                        column: x => x.TemplateId,
                        principalSchema: "eval",
                        principalTable: "Templates",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // The four settings tables use one shape: TemplateId is both the primary key and the
            // foreign key. The two gloss subtraction values are nullable floats, so either one may
            // be absent.
            migrationBuilder.CreateTable(
                name: "TemplateMeasurementControls",
                schema: "eval",
                columns: table => new
                {
                    TemplateId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    GeometryType = table.Column<int>(type: "int", nullable: false),
                    Aperture = table.Column<int>(type: "int", nullable: false),
                    MeasuringMode = table.Column<int>(type: "int", nullable: false),
                    GlossSubtractionSample = table.Column<double>(type: "float", nullable: true),
                    GlossSubtractionTarget = table.Column<double>(type: "float", nullable: true)
                },
                constraints: table =>
                {
                    // Making the foreign key column the primary key allows at most one control row
                    // per template. A second insert with the same TemplateId fails on the key.
                    table.PrimaryKey("PK_TemplateMeasurementControls", x => x.TemplateId);
                    table.ForeignKey(
                        name: "FK_TemplateMeasurementControls_Templates_TemplateId",
                        column: x => x.TemplateId,
                        principalSchema: "eval",
                        principalTable: "Templates",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Same one-to-one shape. RequiredAverageNumber is the only nullable column, so a row
            // can store no count while the three flags stay non-null.
            migrationBuilder.CreateTable(
                name: "TemplateMeasurementSettings",
                schema: "eval",
                columns: table => new
                {
                    TemplateId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Averaging = table.Column<bool>(type: "bit", nullable: false),
                    OverBlackAndWhite = table.Column<bool>(type: "bit", nullable: false),
                    RequiredAverageNumber = table.Column<int>(type: "int", nullable: true),
                    SkipMeasurementPropertyWindow = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TemplateMeasurementSettings", x => x.TemplateId);
                    table.ForeignKey(
                        name: "FK_TemplateMeasurementSettings_Templates_TemplateId",
                        column: x => x.TemplateId,
                        principalSchema: "eval",
                        principalTable: "Templates",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // PassFailStrategy is stored as a plain int column, and the database places no range
            // check on it.
            migrationBuilder.CreateTable(
                name: "TemplatePassFailSettings",
                schema: "eval",
                columns: table => new
                {
                    TemplateId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    PassFailStrategy = table.Column<int>(type: "int", nullable: false),
                    JobLimitsOverrideTargetLimits = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TemplatePassFailSettings", x => x.TemplateId);
                    table.ForeignKey(
                        name: "FK_TemplatePassFailSettings_Templates_TemplateId",
                        column: x => x.TemplateId,
                        principalSchema: "eval",
                        principalTable: "Templates",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // The path columns hold up to 2048 characters and the naming schema columns up to 255.
            // All four are non-null, so each stored template needs every value set.
            migrationBuilder.CreateTable(
                name: "TemplateSavingSettings",
                schema: "eval",
                columns: table => new
                {
                    TemplateId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    JobPath = table.Column<string>(type: "nvarchar(2048)", maxLength: 2048, nullable: false),
                    SubPathSchema = table.Column<string>(type: "nvarchar(2048)", maxLength: 2048, nullable: false),
                    JobNameSchema = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: false),
                    MeasurementNameSchema = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TemplateSavingSettings", x => x.TemplateId);
                    table.ForeignKey(
                        name: "FK_TemplateSavingSettings_Templates_TemplateId",
                        column: x => x.TemplateId,
                        principalSchema: "eval",
                        principalTable: "Templates",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // This table must come after TemplateIlluminantLimits, since its foreign key names
            // that table as principal and would fail if the table were missing. LimitValue and
            // InnerLimitPercentOfLimit are nullable ints, while LimitAttributeType is a Guid and
            // not an int.
            migrationBuilder.CreateTable(
                name: "TemplateIlluminantLimitConfigurations",
                schema: "eval",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    LimitAttributeType = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ManualEditedInnerLimitValues = table.Column<bool>(type: "bit", nullable: false),
                    PassFailedDecision = table.Column<bool>(type: "bit", nullable: false),
                    LimitValue = table.Column<int>(type: "int", nullable: true),
                    InnerLimitPercentOfLimit = table.Column<int>(type: "int", nullable: true),
                    TemplateIlluminantLimitId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CreationDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    ModificationDate = table.Column<DateTime>(type: "datetime2", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TemplateIlluminantLimitConfigurations", x => x.Id);
                    // The second level of the cascade: deleting a limit row removes its
                    // configurations. Together with the cascade from Templates, deleting one
                    // template clears both levels.
                    table.ForeignKey(
                        name: "FK_TemplateIlluminantLimitConfigurations_TemplateIlluminantLimits_TemplateIlluminantLimitId",
                        column: x => x.TemplateIlluminantLimitId,
                        principalSchema: "eval",
                        principalTable: "TemplateIlluminantLimits",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // A non-unique index on the foreign key, so one limit can have many configurations.
            // The index also serves lookups by parent and cascade deletes. The one-to-one tables
            // need no extra index because their foreign key is already their primary key.
            migrationBuilder.CreateIndex(
                name: "IX_TemplateIlluminantLimitConfigurations_TemplateIlluminantLimitId",
                schema: "eval",
                table: "TemplateIlluminantLimitConfigurations",
                column: "TemplateIlluminantLimitId");

            // Non-unique for the same reason: many limit rows may share one TemplateId.
            migrationBuilder.CreateIndex(
                name: "IX_TemplateIlluminantLimits_TemplateId",
                schema: "eval",
                table: "TemplateIlluminantLimits",
                column: "TemplateId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Configurations are dropped first because their foreign key references
            // TemplateIlluminantLimits. Dropping the parent table while this table still exists
            // would fail.
            migrationBuilder.DropTable(
                name: "TemplateIlluminantLimitConfigurations",
                schema: "eval");

            // The four settings tables depend only on Templates, so their order among themselves
            // does not matter.
            migrationBuilder.DropTable(
                name: "TemplateMeasurementControls",
                schema: "eval");

            migrationBuilder.DropTable(
                name: "TemplateMeasurementSettings",
                schema: "eval");

            migrationBuilder.DropTable(
                name: "TemplatePassFailSettings",
                schema: "eval");

            migrationBuilder.DropTable(
                name: "TemplateSavingSettings",
                schema: "eval");

            // Dropped last, once nothing references it. Dropping a table also removes its indexes,
            // so Down needs no separate DropIndex calls, and Templates is left in place.
            migrationBuilder.DropTable(
                name: "TemplateIlluminantLimits",
                schema: "eval");
        }
    }
}
