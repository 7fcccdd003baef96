/*
 * EF Core context for ABP's tenant and tenant connection string tables, resolved through the
 * AdministrationService connection string name and standing in for ITenantManagementDbContext.
 */
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Data;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.TenantManagement;
using Volo.Abp.TenantManagement.EntityFrameworkCore;

namespace Oblalix.Shared.TenantManagement;

[ConnectionStringName("AdministrationService")]
public class SharedTenantManagementDbContext : AbpDbContext<SharedTenantManagementDbContext>, ITenantManagementDbContext
{
    public DbSet<Tenant> Tenants { get; set; }
    public DbSet<TenantConnectionString> TenantConnectionStrings { get; set; }

    public SharedTenantManagementDbContext(DbContextOptions<SharedTenantManagementDbContext> options) : base(options)
    {
    }

    protected override void OnModelCreating(ModelBuilder builder)
    {
        base.OnModelCreating(builder);
        // Runs after the base ABP model setup so the tenant entity mappings are added on top of
        // it.
        builder.ConfigureTenantManagement();
    }
}
