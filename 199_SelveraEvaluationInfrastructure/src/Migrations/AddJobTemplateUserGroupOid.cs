/*
 * Adds a required UserGroupOid uniqueidentifier column to the eval Templates and Jobs tables in Up
 * and drops both in Down, so the schema matches a model where Job and Template each carry that
 * property.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    public partial class AddJobTemplateUserGroupOid : global::Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so rows already in Templates need a value when it is
            // added; the supplied default fills them.
            migrationBuilder.AddColumn<Guid>(
                name: "UserGroupOid",
                schema: "eval",
                table: "Templates",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.AddColumn<Guid>(
                name: "UserGroupOid",
                schema: "eval",
                table: "Jobs",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back drops both columns, so any UserGroupOid values stored since Up ran are
            // lost.
            migrationBuilder.DropColumn(
                name: "UserGroupOid",
                schema: "eval",
                table: "Templates");

            migrationBuilder.DropColumn(
                name: "UserGroupOid",
                schema: "eval",
                table: "Jobs");
        }
    }
}
