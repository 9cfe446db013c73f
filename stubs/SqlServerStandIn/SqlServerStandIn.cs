// Stands in for SQL Server, which does not run on these machines: the migrations are applied to a
// SQLite database instead, through a SQL generator that accepts SQL Server's "(max)" column sizes.
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Shared.Data.DbContexts;

namespace SqlServerStandIn
{
    /// <summary>
    /// Opens AppDbContext on SQLite; the connection string is the first argument given after "--".
    /// </summary>
    public class SqliteAppDbContextFactory : IDesignTimeDbContextFactory<AppDbContext>
    {
        public AppDbContext CreateDbContext(string[] args)
        {
            var options = new DbContextOptionsBuilder<AppDbContext>()
                .UseSqlite(args.Length > 0 ? args[0] : null)
                .ReplaceService<IMigrationsSqlGenerator, SqlServerTypesMigrationsSqlGenerator>()
                .Options;
            return new AppDbContext(options);
        }
    }

    /// <summary>
    /// SQLite rejects "nvarchar(max)", so "(max)" is dropped from a column type that a migration gives.
    /// </summary>
    public class SqlServerTypesMigrationsSqlGenerator : SqliteMigrationsSqlGenerator
    {
        public SqlServerTypesMigrationsSqlGenerator(
            MigrationsSqlGeneratorDependencies dependencies,
            IRelationalAnnotationProvider migrationsAnnotations)
            : base(dependencies, migrationsAnnotations)
        {
        }

        protected override void ColumnDefinition(
            string? schema,
            string table,
            string name,
            ColumnOperation operation,
            IModel? model,
            MigrationCommandListBuilder builder)
        {
            operation.ColumnType = operation.ColumnType?.Replace("(max)", "");
            base.ColumnDefinition(schema, table, name, operation, model, builder);
        }
    }
}
