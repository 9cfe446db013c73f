/*
 * Migration for the UOM table: Up adds a required boolean column, then flags one existing row by
 * its fixed Id, so the column must exist before the update runs.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Shared.Data.DbContexts;

namespace Migrations.SqlServer.Data.Migrations
{
    [DbContext(typeof(AppDbContext))]
    [Migration("20250513144201_AddIsSystemBaseUnitToUOM")]
    public partial class AddIsSystemBaseUnitToUOM : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Not nullable with a default of false, so every existing row gets 0 when the column
            // is added.
            migrationBuilder.AddColumn<bool>(
                name: "IsSystemBaseUnit",
                table: "UOM",
                type: "bit",
                nullable: false,
                defaultValue: false);

            // Sets the flag only on the row with this Id; if no row matches, nothing changes.
            migrationBuilder.Sql(@"
                UPDATE UOM
                SET IsSystemBaseUnit = 1
                WHERE Id = '4F36F3FE-F2B6-4E92-8E3F-CCE7C21C05D1'
            ");
        }
    }
}
