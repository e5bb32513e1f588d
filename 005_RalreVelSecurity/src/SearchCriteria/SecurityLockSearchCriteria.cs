/*
 * Search criteria for security locks that add nothing to the base class, so its limit and settings
 * apply unchanged.
 */
using RalreVel.Core.Service;
using RalreVel.Core.Authorization;

namespace RalreVel.Security.SearchCriteria
{
    /// <summary>
    /// SecurityLockSearchCriteria搜索类
    /// </summary>
    [TypeScript]
    public class SecurityLockSearchCriteria : AbstractSearchCriteria
    {
        public SecurityLockSearchCriteria()
        {

        }
    }
}
