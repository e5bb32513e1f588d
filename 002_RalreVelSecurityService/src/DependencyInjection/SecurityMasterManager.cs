/*
 * Reads and writes security master values addressed by a category, subcategory and code item
 * triple. Each call resolves the master data service from the application's service provider and
 * builds a key or an entity from the triple. The lookup or insert is then delegated to that
 * service. GetValue wraps the lookup and unwraps the stored value.
 */
using RalreVel.Core;
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.DependencyInjection.Request;
using RalreVel.Core.Policy;
using RalreVel.Core.Service;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;
using Microsoft.Extensions.DependencyInjection;

namespace RalreVel.Security.Service.DependencyInjection
{
    public class SecurityMasterManager : ISecurityMasterManager
    {
        private readonly IApplicationService service;
        private readonly IContext context;

        public SecurityMasterManager(IApplicationService service, IContext context)
        {
            this.service = service;
            this.context = context;
        }

        public void InitSecurityMaster()
        {
        }

        public string? GetValue(string category, string subcategory, string codeItem)
        {
            var masterEntity = GetSecurityMaster(category, subcategory, codeItem);

            // FindByKey is typed as object, so a miss, or any result that is not a master entity,
            // yields null here rather than an exception.
            if (masterEntity is SecurityMasterEntity master)
            {
                return master.Value;
            }

            return null;
        }

        public object GetSecurityMaster(string category, string subcategory, string codeItem)
        {
            var keyMaster = new SecurityMasterEntityKey();
            keyMaster.MasterSubcategory = subcategory;
            keyMaster.MasterCategory = category;
            keyMaster.MasterCodeItem = codeItem;
            // The service is resolved on every call instead of in the constructor. If none is
            // registered, GetService returns null and the next line throws.
            var masterService = service.ServiceProvider.GetService<ISecurityMasterService>();
            return masterService.FindByKey(keyMaster);
        }

        public void SetSecurityMaster(string category, string subcategory, string codeItem, string value)
        {
            var insertMaster = new SecurityMasterEntity();
            insertMaster.MasterSubcategory = subcategory;
            insertMaster.MasterCodeItem = codeItem;
            insertMaster.MasterCategory = category;
            insertMaster.Value = value;
            // Every row written through this method is marked valid with "Y". The row is handed
            // straight to Insert, so how an existing key is treated is up to the master service.
            insertMaster.ValidIndc = "Y";
            var masterService = service.ServiceProvider.GetService<ISecurityMasterService>();
            masterService.Insert(insertMaster);
        }
    }
}
