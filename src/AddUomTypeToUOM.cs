/*
 * Schema migration that adds a required text column UomType to the UOM table, then sets it to
 * 'global' on every row already there.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Shared.Data.DbContexts;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20251209154023_AddUomTypeToUOM")]
    public partial class AddUomTypeToUOM : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so the empty-string default fills it in for existing
            // rows when it is added.
            migrationBuilder.AddColumn<string>(
                name: "UomType",
                table: "UOM",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");

            // Runs after the column exists and replaces the empty default with 'global' on every
            // row present when this migration runs.
            migrationBuilder.Sql(@"
                UPDATE UOM
                SET UomType = 'global'
            ");
        }
    }
}
