/*
 * Search criteria for AI chapters, adding nothing to AbstractSearchCriteria's inherited members.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.Service;

namespace RalreVel.AI.SearchCriteria
{
    [TypeScriptAttribute]
    public class AiChapterSearchCriteria : AbstractSearchCriteria
    {
        public AiChapterSearchCriteria() { }
    }
}
