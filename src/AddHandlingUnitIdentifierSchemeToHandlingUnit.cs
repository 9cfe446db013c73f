/*
 * Adds a required text column to the HandlingUnits table, then fills it for existing rows, so
 * every row ends up with 'lpn' in place of the empty placeholder.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;
using Shared.Data.DbContexts;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    [DbContext(typeof(AppDbContext))]
    [Migration("20251016145344_AddHandlingUnitIdentifierSchemeToHandlingUnit")]
    public partial class AddHandlingUnitIdentifierSchemeToHandlingUnit : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Since the column is non-nullable, existing rows need a value; the empty default
            // satisfies that until the update below runs.
            migrationBuilder.AddColumn<string>(
                name: "HandlingUnitIdentifierScheme",
                table: "HandlingUnits",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");

            // This must run after AddColumn because it names the new column; it replaces the empty
            // placeholder on existing rows with 'lpn'.
            migrationBuilder.Sql(
                sql: "UPDATE HandlingUnits SET HandlingUnitIdentifierScheme = 'lpn' WHERE HandlingUnitIdentifierScheme = '' OR HandlingUnitIdentifierScheme IS NULL;");
        }
    }
}
