/*
 * Declares group operations over SecurityGroupData keyed by string: listing every entity, criteria
 * search, an untyped print result, and bulk delete by key array.
 */
using RalreVel.Core.Service;
using RalreVel.Security.Data;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;

namespace RalreVel.Security.Service
{
    public interface ISecurityGroupService : IServiceBase<SecurityGroupData, string, SecurityGroupSearchCriteria>
    {
        SecurityGroupEntity[] FindAll();
        SecurityGroupResultData FindBySearchCriteria(SecurityGroupSearchCriteria criteria);
        object PrintBySearchCriteria(SecurityGroupSearchCriteria criteria);
        void Deletes(string[] keys);
    }
}
