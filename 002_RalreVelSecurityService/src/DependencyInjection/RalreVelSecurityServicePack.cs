/*
 * Registers this module's scoped locale-message manager and security-master manager with the
 * dependency-injection container, at the business data access pack level with an order value of 2.
 */
using RalreVel.Core.Application.Builders;
using RalreVel.Core.Application.Packs;
using RalreVel.Core.Policy;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace RalreVel.Security.Service.DependencyInjection
{
    [PackLevel(PackLevel.BusinessDataAccess)]
    public class RalreVelSecurityServicePack : RalreVelPack
    {
        public override PackLevel Level => PackLevel.BusinessDataAccess;
        public override int Order => 2;
        public override IServiceCollection AddServices(IServiceCollection services, RalreVelBuilder builder)
        {
            // TryAddScoped leaves any earlier registration of the same interface in place, so a
            // replacement registered before this pack takes precedence over these classes.
            services.TryAddScoped<ILocaleMessageManager, ServiceMessageManager>();
            services.TryAddScoped<ISecurityMasterManager, SecurityMasterManager>();
            return services;
        }
    }
}
