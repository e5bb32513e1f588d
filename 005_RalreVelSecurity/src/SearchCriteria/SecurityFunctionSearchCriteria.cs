/*
 * Search criteria for security functions with four optional filters, each null until a caller sets
 * it, and the inherited limit set to 30.
 */
using RalreVel.Core.Service;
using RalreVel.Core.Authorization;

namespace RalreVel.Security.SearchCriteria
{
    /// <summary>
    /// SecurityFunctionSearchCriteria搜索类
    /// </summary>
    [TypeScript]
    public class SecurityFunctionSearchCriteria : AbstractSearchCriteria
    {
        public SecurityFunctionSearchCriteria()
        {
            // Runs after the base constructor, so this value replaces the base default.
            limit = 30;
        }
        /// <summary>
        /// 主函数
        /// </summary>
        public string? FunctionLocalName { get; set; }
        /// <summary>
        /// 功能函数
        /// </summary>
        public string? FunctionName { get; set; }
        /// <summary>
        /// 函数指示
        /// </summary>
        public string? FunctionIndc { get; set; }
        /// <summary>
        /// 活动指示
        /// </summary>
        public bool? FunctionIndcEnable { get; set; }
    }
}
