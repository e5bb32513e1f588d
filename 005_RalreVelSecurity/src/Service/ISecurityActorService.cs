/*
 * Declares actor operations over SecurityActorData keyed by string: listing every entity or those
 * from FindAllByNoPermission, criteria search, a print variant returning an untyped object, and
 * bulk delete by key array.
 */
using RalreVel.Core.Service;
using RalreVel.Security.Data;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;


namespace RalreVel.Security.Service
{
    public interface ISecurityActorService : IServiceBase<SecurityActorData, string, SecurityActorSearchCriteria>
    {
        SecurityActorEntity[] FindAll();
        SecurityActorEntity[] FindAllByNoPermission();
        SecurityActorResultData FindBySearchCriteria(SecurityActorSearchCriteria criteria);
        object PrintBySearchCriteria(SecurityActorSearchCriteria criteria);
        void Deletes(string[] keys);
    }
}
