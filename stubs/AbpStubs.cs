// Stands in for ABP's Data, MultiTenancy, EntityFrameworkCore and TenantManagement packages, not
// served here, on EF Core; it has no repository layer, so AddDefaultRepositories does nothing.
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.Data;
using Volo.Abp.MultiTenancy;
using Volo.Abp.TenantManagement;

namespace Volo.Abp.Data
{
    public class ConnectionStringNameAttribute(string name) : Attribute { public string Name => name; }
}

namespace Volo.Abp.MultiTenancy
{
    /// <summary>
    /// Only Both is defined in this stub; ABP's flags enum also has Tenant and Host.
    /// </summary>
    public enum MultiTenancySides { Both }
}

namespace Volo.Abp.EntityFrameworkCore
{
    public abstract class AbpDbContext<TDbContext>(DbContextOptions<TDbContext> options) : DbContext(options)
        where TDbContext : DbContext;

    public class AbpDbContextOptions
    {
        internal Dictionary<Type, Action<AbpDbContextConfigurationContext>> Actions { get; } = new();

        public void Configure<TDbContext>(Action<AbpDbContextConfigurationContext> action) => Actions[typeof(TDbContext)] = action;
    }

    public class AbpDbContextConfigurationContext(string connectionString, IServiceProvider serviceProvider, DbContextOptionsBuilder dbContextOptions)
    {
        public IServiceProvider ServiceProvider => serviceProvider;
        public DbContextOptionsBuilder DbContextOptions => dbContextOptions;
        public void UseNpgsql() => dbContextOptions.UseNpgsql(connectionString);
        public void UseMySQL() => dbContextOptions.UseMySQL(connectionString);
    }
}

namespace Volo.Abp.EntityFrameworkCore.DependencyInjection
{
    public class AbpDbContextRegistrationOptions(IServiceCollection services, Type dbContextType)
    {
        public void AddDefaultRepositories(bool includeAllEntities) { }

        // Those asking for TOther, as ABP's tenant repositories do, get the registered context.
        public void ReplaceDbContext<TOther>(MultiTenancySides sides)
            => services.AddTransient(typeof(TOther), provider => provider.GetRequiredService(dbContextType));
    }

    public static class AbpDbContextServiceCollectionExtensions
    {
        public static void AddAbpDbContext<TDbContext>(this IServiceCollection services, Action<AbpDbContextRegistrationOptions> options)
            where TDbContext : DbContext
        {
            options(new AbpDbContextRegistrationOptions(services, typeof(TDbContext)));
            // Runs when the context is first built: settings are read and checked there.
            services.AddDbContext<TDbContext>((provider, builder) =>
            {
                var name = typeof(TDbContext).GetCustomAttribute<ConnectionStringNameAttribute>().Name;
                var context = new AbpDbContextConfigurationContext(provider.GetRequiredService<IConfiguration>().GetConnectionString(name), provider, builder);
                provider.GetRequiredService<IOptions<AbpDbContextOptions>>().Value.Actions[typeof(TDbContext)](context);
            });
        }
    }
}

namespace Volo.Abp.TenantManagement
{
    public class Tenant { public Guid Id { get; set; } public string Name { get; set; } }

    public class TenantConnectionString { public Guid TenantId { get; set; } public string Name { get; set; } }
}

namespace Volo.Abp.TenantManagement.EntityFrameworkCore
{
    public interface ITenantManagementDbContext { DbSet<Tenant> Tenants { get; } }

    /// <summary>
    /// This module is empty in this stub, whereas ABP's module registers its own tenant-management
    /// context and repositories.
    /// </summary>
    public class AbpTenantManagementEntityFrameworkCoreModule : Modularity.AbpModule;

    public static class TenantManagementModelBuilderExtensions
    {
        /// <summary>
        /// This stub only gives TenantConnectionString its composite key; ABP's version also maps
        /// Tenant and sets table names and column limits.
        /// </summary>
        public static void ConfigureTenantManagement(this ModelBuilder builder)
            => builder.Entity<TenantConnectionString>().HasKey(x => new { x.TenantId, x.Name });
    }
}
