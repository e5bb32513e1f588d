/*
 * Search criteria for security user preferences; no fields are added, and the base limit and
 * settings stay untouched.
 */
using RalreVel.Core.Service;
using RalreVel.Core.Authorization;

namespace RalreVel.Security.SearchCriteria
{
    /// <summary>
    /// SecurityUserPreferenceSearchCriteria搜索类
    /// </summary>
    [TypeScript]
    public class SecurityUserPreferenceSearchCriteria : AbstractSearchCriteria
    {
        public SecurityUserPreferenceSearchCriteria()
        {

        }
    }
}
