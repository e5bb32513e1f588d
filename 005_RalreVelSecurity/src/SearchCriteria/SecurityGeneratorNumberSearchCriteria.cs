/*
 * Search criteria for security generator numbers; it adds no fields and leaves limit and the other
 * base settings untouched.
 */
using RalreVel.Core.Service;
using RalreVel.Core.Authorization;

namespace RalreVel.Security.SearchCriteria
{
    /// <summary>
    /// SecurityGeneratorNumberSearchCriteria搜索类
    /// </summary>
    [TypeScript]
    public class SecurityGeneratorNumberSearchCriteria : AbstractSearchCriteria
    {
        public SecurityGeneratorNumberSearchCriteria()
        {

        }
    }
}
