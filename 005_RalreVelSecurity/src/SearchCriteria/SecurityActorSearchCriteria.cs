/*
 * Search criteria for security actors with no extra fields; the constructor only sets the
 * inherited limit to 30.
 */
using RalreVel.Core.Service;
using RalreVel.Core.Authorization;

namespace RalreVel.Security.SearchCriteria
{
    /// <summary>
    /// SecurityActorSearchCriteria搜索类
    /// </summary>
    [TypeScript]
    public class SecurityActorSearchCriteria : AbstractSearchCriteria
    {
        public SecurityActorSearchCriteria()
        {
            limit = 30;
        }
    }
}
