/*
 * Registers a tenant management database context on the AdministrationService connection and picks
 * its EF Core provider from the Database configuration section. ConfigureServices first rejects a
 * missing connection string, then binds and validates the Database options. It then registers the
 * context in place of ITenantManagementDbContext, and finally chooses the provider each time the
 * context is configured.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Oblalix.Net.Core;
using Oblalix.Shared.Hosting.AspNetCore;
using Volo.Abp.EntityFrameworkCore.DependencyInjection;
using Volo.Abp.Modularity;
using Volo.Abp.TenantManagement.EntityFrameworkCore;

namespace Oblalix.Shared.TenantManagement;

[DependsOn(typeof(MurrowstoreSharedHostingAspNetCoreModule), typeof(AbpTenantManagementEntityFrameworkCoreModule))]
public class OblalixSharedTenantManagementModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        var configuration = context.Services.GetConfiguration();
        var connectionString = configuration.GetConnectionString("AdministrationService");
        // A null, empty or whitespace value throws here, before any service is registered.
        if (string.IsNullOrWhiteSpace(connectionString))
            throw new InvalidOperationException("ConnectionStrings:AdministrationService is required by the shared tenant management module.");

        // The check on Type runs when the options value is first read, at the first context
        // configuration, so an Unknown type throws an options validation error there rather than
        // at startup.
        context.Services.AddOptions<DatabaseOptions>()
            .Bind(configuration.GetSection("Database"))
            .Validate(options => options.Type != DatabaseProvider.Unknown, "缺少或无法识别的配置项 Database:Type（应为 PGSQL / MYSQL / SQLITE）。");

        context.Services.AddAbpDbContext<SharedTenantManagementDbContext>(options =>
        {
            options.AddDefaultRepositories(includeAllEntities: true);
            // Both host-side and tenant-side tenant management repositories resolve to this
            // context.
            options.ReplaceDbContext<ITenantManagementDbContext>(Volo.Abp.MultiTenancy.MultiTenancySides.Both);
        });

        Configure<Volo.Abp.EntityFrameworkCore.AbpDbContextOptions>(options =>
        {
            options.Configure<SharedTenantManagementDbContext>(contextOptions =>
            {
                // Options are read from the service provider at configuration time, after binding
                // has taken effect.
                var database = contextOptions.ServiceProvider.GetRequiredService<IOptions<DatabaseOptions>>().Value;
                switch (database.Type)
                {
                    case DatabaseProvider.PGSQL:
                        contextOptions.UseNpgsql();
                        break;
                    case DatabaseProvider.MYSQL:
                        contextOptions.UseMySQL();
                        break;
                    case DatabaseProvider.SQLITE:
                        // Unlike PostgreSQL and MySQL, SQLite passes the connection string
                        // captured at startup through the helper together with the configured data
                        // directory; split queries load each included collection with its own SQL
                        // statement.
                        contextOptions.DbContextOptions.UseSqlite(SqliteConnectionStringHelper.Resolve(connectionString, database.SqliteDataDirectory), sqliteOptions =>
                            sqliteOptions.UseQuerySplittingBehavior(QuerySplittingBehavior.SplitQuery));
                        break;
                    default:
                        throw new InvalidOperationException($"无法识别的配置项 Database:Type：{database.Type}。");
                }
            });
        });
    }
}
