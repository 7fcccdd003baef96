using Volo.Abp.Modularity;

namespace Oblalix.Shared.Hosting.AspNetCore;

// The tenant module depends on it; nothing calls a member of it.
public class MurrowstoreSharedHostingAspNetCoreModule : AbpModule;
