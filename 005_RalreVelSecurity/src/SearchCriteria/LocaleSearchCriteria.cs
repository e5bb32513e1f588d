/*
 * Locale search criteria that add no fields; limit and the other base settings stay as the base
 * class sets them.
 */
using RalreVel.Core.Service;
using RalreVel.Core.Authorization;

namespace RalreVel.Security.SearchCriteria
{
    /// <summary>
    /// LocaleSearchCriteria搜索类
    /// </summary>
    [TypeScript]
    public class LocaleSearchCriteria : AbstractSearchCriteria
    {
        public LocaleSearchCriteria()
        {

        }
    }
}
