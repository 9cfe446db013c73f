using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using Shared.Data.DbContexts;

namespace Migrations.SqlServer.Data
{
    /// <summary>
    /// Opens AppDbContext for the EF Core tools; the connection string is the first argument given after "--".
    /// </summary>
    public class AppDbContextFactory : IDesignTimeDbContextFactory<AppDbContext>
    {
        public AppDbContext CreateDbContext(string[] args)
        {
            var options = new DbContextOptionsBuilder<AppDbContext>()
                .UseSqlServer(args.Length > 0 ? args[0] : null)
                .Options;
            return new AppDbContext(options);
        }
    }
}
