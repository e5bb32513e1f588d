/*
 * Search criteria for security users that filter by an optional user name, which is null when
 * unset, with the inherited limit set to 30.
 */
using RalreVel.Core.Service;
using RalreVel.Core.Authorization;

namespace RalreVel.Security.SearchCriteria
{
    /// <summary>
    /// SecurityUserSearchCriteria搜索类
    /// </summary>
    [TypeScript]
    public class SecurityUserSearchCriteria : AbstractSearchCriteria
    {
        public SecurityUserSearchCriteria()
        {
            limit = 30;
        }
        /// <summary>
        /// 用户名
        /// </summary>
        public string? UserName { get; set; }
    }
}
