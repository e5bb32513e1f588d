/*
 * Chapter service contract keyed by AiChapterEntityKey; its search returns chapter rows together
 * with the inherited search-result fields.
 */
using RalreVel.AI.Data;
using RalreVel.AI.Entity;
using RalreVel.AI.SearchCriteria;
using RalreVel.Core.Service;

namespace RalreVel.AI.Service
{
	public interface IAiChapterService : IServiceBase<AiChapterEntity, AiChapterEntityKey, AiChapterSearchCriteria>, IService
	{
		#region Base

		AiChapterResultData FindBySearchCriteria(AiChapterSearchCriteria criteria);

		#endregion
	}
}
