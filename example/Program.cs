#:project ../src/Oblalix.Shared.TenantManagement.csproj
#:property PublishAot=false
// The ABP host's part: --Key=value arguments are settings, others are tenants to add.
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Oblalix.Shared.TenantManagement;
using Volo.Abp;
using Volo.Abp.TenantManagement.EntityFrameworkCore;

using var application = await AbpApplicationFactory.CreateAsync<OblalixSharedTenantManagementModule>(options => options.Configuration.CommandLineArgs = args);
await application.InitializeAsync();
// As ABP's tenant repositories resolve it.
var tenants = application.ServiceProvider.GetRequiredService<ITenantManagementDbContext>();
var context = (DbContext)tenants;
// The administration database's owner does this in a full system.
context.Database.EnsureCreated();
var names = tenants.Tenants.Select(tenant => tenant.Name).ToList();
foreach (var name in args.Where(arg => !arg.StartsWith("--")).Except(names))
    tenants.Tenants.Add(new() { Name = name });
context.SaveChanges();
tenants.Tenants.Select(tenant => tenant.Name).ToList().ForEach(Console.WriteLine);
