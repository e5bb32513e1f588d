/*
 * Declares user maintenance over SecurityUserData keyed by string: lookup by staff id, listing
 * every entity, criteria search, an untyped print result and bulk delete by key array.
 */
using RalreVel.Core.Service;
using RalreVel.Security.Data;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;

namespace RalreVel.Security.Service
{
    public interface ISecurityUserService : IServiceBase<SecurityUserData, string, SecurityUserSearchCriteria>
    {
        SecurityUserEntity FindByStaffId(string staffid);
        SecurityUserEntity[] FindAll();
        SecurityUserResultData FindBySearchCriteria(SecurityUserSearchCriteria criteria);
        object PrintBySearchCriteria(SecurityUserSearchCriteria criteria);

        /// <summary>
        /// Neither this nor UpdateLocalName takes a username, so the user they act on is not passed
        /// through these parameters.
        /// </summary>
        SecurityFunctionResultData FindMenuByUsername();
        void Deletes(string[] keys);

        void UpdateLocalName(string localName);
    }
}
