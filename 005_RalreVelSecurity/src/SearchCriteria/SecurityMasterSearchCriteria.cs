/*
 * Search criteria for security masters with no extra fields; its constructor only sets the
 * inherited limit to 30.
 */
using RalreVel.Core.Service;
using RalreVel.Core.Authorization;

namespace RalreVel.Security.SearchCriteria
{
    /// <summary>
    /// SecurityMasterSearchCriteria搜索类
    /// </summary>
    [TypeScript]
    public class SecurityMasterSearchCriteria : AbstractSearchCriteria
    {
        public SecurityMasterSearchCriteria()
        {
            limit = 30;
        }
    }
}
