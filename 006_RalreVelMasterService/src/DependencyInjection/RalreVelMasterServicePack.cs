/*
 * Declares a pack for the master service layer that reports a level and an order of 2 among packs,
 * and whose registration step adds no services.
 */
using RalreVel.Core.Application.Builders;
using RalreVel.Core.Application.Packs;
using RalreVel.Master.Service;
using RalreVel.Master.Service.FamilyTreeUtility;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace RalreVel.Master.Service.DependencyInjection
{
    [PackLevel(PackLevel.Service)]
    public class RalreVelMasterServicePack:RalreVelPack
   {
      public override PackLevel Level => PackLevel.Business;

      public override int Order => 2;

      public override Microsoft.Extensions.DependencyInjection.IServiceCollection AddServices(IServiceCollection services, RalreVelBuilder builder)
      {
          // The collection is handed back unchanged, so loading this pack registers nothing.
          return services;
      }
   }
}
