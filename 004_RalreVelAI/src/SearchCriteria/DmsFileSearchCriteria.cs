/*
 * Search criteria for DMS files, adding nothing to AbstractSearchCriteria's members.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.Service;

namespace RalreVel.AI.SearchCriteria
{
    [TypeScriptAttribute]
    public class DmsFileSearchCriteria : AbstractSearchCriteria
    {
        public DmsFileSearchCriteria() { }
    }
}
