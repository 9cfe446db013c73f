/*
 * Adds a nullable datetime2 PromisedDeliveryDate column to the Documents table and fills it for
 * existing rows from PlannedProductionDate, as one Entity Framework Core migration.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Shared.Data.DbContexts;

namespace Migrations.SqlServer.Data.Migrations
{
    [DbContext(typeof(AppDbContext))]
    [Migration("20250919100018_AddPromisedDeliveryDateToDocument")]
    public partial class AddPromisedDeliveryDateToDocument : Migration
    {
        /// <summary>
        /// The column is added before the UPDATE because the SQL refers to it. The WHERE clause
        /// copies only into empty cells, so rows with no PlannedProductionDate stay NULL and
        /// running the UPDATE again changes nothing.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Add new column PromisedDeliveryDate to Documents
            migrationBuilder.AddColumn<DateTime>(
                name: "PromisedDeliveryDate",
                table: "Documents",
                type: "datetime2",
                nullable: true,
                defaultValue: null,
                unicode: null,
                comment: null,
                maxLength: null
            );

            // Copy PlannedProductionDate into PromisedDeliveryDate for existing rows
            migrationBuilder.Sql(@"
                UPDATE Documents
                SET PromisedDeliveryDate = PlannedProductionDate
                WHERE PromisedDeliveryDate IS NULL
                  AND PlannedProductionDate IS NOT NULL;
            ");
        }
    }
}
