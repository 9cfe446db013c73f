using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Migrations.SqlServer.Data;
using SqlServerStandIn;
using Xunit;

namespace Migrations.Tests
{
    /// <summary>
    /// An in-memory SQLite database with the four tables and a few rows, migrated through the stand-in.
    /// </summary>
    public sealed class MigratedDatabase : IDisposable
    {
        /// <summary>
        /// Naming the memory database and sharing its cache lets the context opened in Migrate
        /// reach the same database, which lasts only while this connection stays open.
        /// </summary>
        private const string ConnectionString = "Data Source=MigrationTests;Mode=Memory;Cache=Shared";
        public const string PlannedDate = "2025-09-01 00:00:00";

        private readonly SqliteConnection connection = new(ConnectionString);

        public MigratedDatabase()
        {
            connection.Open();
            // The tables must exist before migrating, because the migrations alter them; Documents
            // gets one row without a planned date and one with it.
            using (var command = new SqliteCommand(
                "CREATE TABLE UOM (Id TEXT); CREATE TABLE ProductionRunProducts (Id TEXT);"
                + " CREATE TABLE Documents (Id TEXT, PlannedProductionDate TEXT); CREATE TABLE HandlingUnits (Id TEXT);"
                + " INSERT INTO UOM VALUES (@baseUnit), (@other); INSERT INTO ProductionRunProducts VALUES (@other);"
                + " INSERT INTO Documents VALUES (@other, NULL), (@planned, @date); INSERT INTO HandlingUnits VALUES (@other);",
                connection))
            {
                // Ordered by Id, this value sorts before "other" because '4' comes before 'o',
                // which gives the base-unit test its [1, 0] order.
                command.Parameters.AddWithValue("@baseUnit", "4F36F3FE-F2B6-4E92-8E3F-CCE7C21C05D1");
                command.Parameters.AddWithValue("@other", "other");
                command.Parameters.AddWithValue("@planned", "planned");
                command.Parameters.AddWithValue("@date", PlannedDate);
                command.ExecuteNonQuery();
            }
            Migrate();
        }

        public static void Migrate()
        {
            // The factory reads the connection string from args[0].
            using var context = new SqliteAppDbContextFactory().CreateDbContext([ConnectionString]);
            context.Database.Migrate();
        }

        /// <summary>
        /// Returns the first column of every row in order, with database nulls turned into null.
        /// </summary>
        public List<object?> Column(string sql)
        {
            using var command = new SqliteCommand(sql, connection);
            using var reader = command.ExecuteReader();
            var values = new List<object?>();
            while (reader.Read())
            {
                values.Add(reader.IsDBNull(0) ? null : reader.GetValue(0));
            }
            return values;
        }

        public void Dispose() => connection.Dispose();
    }

    /// <summary>
    /// The fixture is created once for this class, so every test reads the same migrated database.
    /// </summary>
    public class MigrationTests(MigratedDatabase database) : IClassFixture<MigratedDatabase>
    {
        [Fact]
        public void AddIsSystemBaseUnitToUOM_MarksOnlyTheBaseUnit()
        {
            // SQLite reads integers back as long, so the expected values are 1L and 0L.
            Assert.Equal([1L, 0L], database.Column("SELECT IsSystemBaseUnit FROM UOM ORDER BY Id"));
        }

        [Fact]
        public void AddPlannedQuantityToProductionRunProduct_StartsExistingRowsAtZero()
        {
            Assert.Equal([0.0], database.Column("SELECT PlannedQuantity FROM ProductionRunProducts"));
        }

        [Fact]
        public void AddPromisedDeliveryDateToDocument_CopiesOnlySetPlannedDates()
        {
            Assert.Equal([null, MigratedDatabase.PlannedDate], database.Column("SELECT PromisedDeliveryDate FROM Documents ORDER BY Id"));
        }

        [Fact]
        public void AddHandlingUnitIdentifierSchemeToHandlingUnit_GivesExistingRowsLpn()
        {
            Assert.Equal(["lpn"], database.Column("SELECT HandlingUnitIdentifierScheme FROM HandlingUnits"));
        }

        [Fact]
        public void AddUomTypeToUOM_GivesEveryUnitGlobal()
        {
            Assert.Equal(["global", "global"], database.Column("SELECT UomType FROM UOM"));
        }

        [Fact]
        public void MigratingAgain_AppliesNone()
        {
            MigratedDatabase.Migrate();
            // One history row per migration; a second Migrate on the same database adds none, so
            // the count stays at five.
            Assert.Equal([5L], database.Column("SELECT COUNT(*) FROM __EFMigrationsHistory"));
        }

        [Fact]
        public void SqlServerStart_ListsAndScriptsTheFiveWithNoServer()
        {
            // With no arguments, the connection string is null.
            using var context = new AppDbContextFactory().CreateDbContext([]);
            Assert.Equal(
                [
                    "20250513144201_AddIsSystemBaseUnitToUOM",
                    "20250730145214_AddPlannedQuantityToProductionRunProduct",
                    "20250919100018_AddPromisedDeliveryDateToDocument",
                    "20251016145344_AddHandlingUnitIdentifierSchemeToHandlingUnit",
                    "20251209154023_AddUomTypeToUOM",
                ],
                context.Database.GetMigrations());

            var script = context.GetService<IMigrator>().GenerateScript();
            // A lower bound of 0 makes the ADD required, since a missing one gives -1. It must
            // also come before the update that sets 'global'.
            Assert.InRange(script.IndexOf("ALTER TABLE [UOM] ADD [UomType] nvarchar(max)"), 0, script.IndexOf("SET UomType = 'global'"));
        }
    }
}
