/*
 * Security group search criteria that add no fields; limit and every other setting come from the
 * base class.
 */
using RalreVel.Core.Service;
using RalreVel.Core.Authorization;

namespace RalreVel.Security.SearchCriteria
{
    /// <summary>
    /// SecurityGroupSearchCriteria搜索类
    /// </summary>
    [TypeScript]
    public class SecurityGroupSearchCriteria : AbstractSearchCriteria
    {
        public SecurityGroupSearchCriteria()
        {

        }
    }
}
