/*
 * Declares maintenance of SecurityMasterEntity with the composite SecurityMasterEntityKey: listing
 * every entity, criteria search, an untyped print result, and bulk delete.
 */
using RalreVel.Core.Service;
using RalreVel.Security.Data;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;

namespace RalreVel.Security.Service
{
    public interface ISecurityMasterService : IServiceBase<SecurityMasterEntity, SecurityMasterEntityKey, SecurityMasterSearchCriteria>
    {
        SecurityMasterEntity[] FindAll();
        SecurityMasterResultData FindBySearchCriteria(SecurityMasterSearchCriteria criteria);
        object PrintBySearchCriteria(SecurityMasterSearchCriteria criteria);
        /// <summary>
        /// Takes whole entities rather than keys, since the key type here is composite.
        /// </summary>
        void Deletes(SecurityMasterEntity[] datas);
    }
}
