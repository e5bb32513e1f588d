/*
 * Search criteria for security permissions that filter by name, dependent and a tri-state
 * dependent flag, with the inherited limit set to 30.
 */
using RalreVel.Core.Service;
using RalreVel.Core.Authorization;

namespace RalreVel.Security.SearchCriteria
{
    /// <summary>
    /// SecurityPermissionSearchCriteria搜索类
    /// </summary>
    [TypeScript]
    public class SecurityPermissionSearchCriteria : AbstractSearchCriteria
    {
        public SecurityPermissionSearchCriteria()
        {
            // Runs after the base constructor, so 30 replaces any base default limit.
            limit = 30;
        }
        /// <summary>
        /// 允许名称
        /// </summary>
        public string PermissionName { get; set; }
        /// <summary>
        /// 受抚养者
        /// </summary>
        public string Dependent { get; set; }
        /// <summary>
        /// 抚养者指示
        /// </summary>
        public bool? DependentEnable { get; set; }
    }
}
