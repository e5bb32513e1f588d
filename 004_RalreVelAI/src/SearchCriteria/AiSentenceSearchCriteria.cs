/*
 * Search criteria for AI sentences, adding nothing to AbstractSearchCriteria's inherited members.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.Service;

namespace RalreVel.AI.SearchCriteria
{
    [TypeScriptAttribute]
    public class AiSentenceSearchCriteria : AbstractSearchCriteria
    {
        public AiSentenceSearchCriteria() { }
    }
}
