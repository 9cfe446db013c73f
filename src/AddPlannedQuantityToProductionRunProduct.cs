/*
 * Entity Framework Core migration for AppDbContext that adds a required PlannedQuantity column, of
 * SQL Server type float, to the ProductionRunProducts table.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Shared.Data.DbContexts;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20250730145214_AddPlannedQuantityToProductionRunProduct")]
    public partial class AddPlannedQuantityToProductionRunProduct : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows get 0.0 from the default value, which lets a NOT NULL column be added
            // to a table that already holds data.
            migrationBuilder.AddColumn<double>(
                name: "PlannedQuantity",
                table: "ProductionRunProducts",
                type: "float",
                nullable: false,
                defaultValue: 0.0);
        }
    }
}
