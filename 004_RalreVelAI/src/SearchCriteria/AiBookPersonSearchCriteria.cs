/*
 * Search criteria for AI book persons, adding nothing to AbstractSearchCriteria's inherited
 * members.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.Service;

namespace RalreVel.AI.SearchCriteria
{
    [TypeScriptAttribute]
    public class AiBookPersonSearchCriteria : AbstractSearchCriteria
    {
        public AiBookPersonSearchCriteria() { }
    }
}
