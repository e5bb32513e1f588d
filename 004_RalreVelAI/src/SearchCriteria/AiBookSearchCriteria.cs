/*
 * Search criteria for AI books, adding nothing to AbstractSearchCriteria's members.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.Service;

namespace RalreVel.AI.SearchCriteria
{
    [TypeScriptAttribute]
    public class AiBookSearchCriteria : AbstractSearchCriteria
    {
        public AiBookSearchCriteria() { }
    }
}
