/*
 * Declares function operations over SecurityFunctionData keyed by string: criteria search, an
 * untyped print result, lookup of one entity by function name, and bulk delete by key array.
 */
using RalreVel.Core.Service;
using RalreVel.Security.Data;
using RalreVel.Security.SearchCriteria;
using RalreVel.Security.Entity;

namespace RalreVel.Security.Service
{
    public interface ISecurityFunctionService : IServiceBase<SecurityFunctionData, string, SecurityFunctionSearchCriteria>
    {
        SecurityFunctionResultData FindBySearchCriteria(SecurityFunctionSearchCriteria criteria);
        object PrintBySearchCriteria(SecurityFunctionSearchCriteria criteria);
        SecurityFunctionEntity FindByFunctionName(string functionName);
        /// <summary>
        /// Takes no arguments and returns display records rather than entities.
        /// </summary>
        SecurityFunctionDisplayData[] FindMenus();
        void Deletes(string[] keys);
    }
}
