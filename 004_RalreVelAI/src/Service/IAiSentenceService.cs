/*
 * Sentence service keyed by long ids. Chapter lookup returns sentence view rows, search wraps them
 * in AiSentenceViewResultData, and Inserts takes a batch of sentence entities.
 */
using RalreVel.AI.Data;
using RalreVel.AI.Entity;
using RalreVel.AI.SearchCriteria;
using RalreVel.Core.Service;

namespace RalreVel.AI.Service
{
	public interface IAiSentenceService : IServiceBase<AiSentenceEntity, long, AiSentenceSearchCriteria>, IService
	{
		AiSentenceViewEntity[] FindByChapterId(long chapterId);
		#region Base

		AiSentenceViewResultData FindBySearchCriteria(AiSentenceSearchCriteria criteria);
		void Inserts(AiSentenceEntity[] datas);
		#endregion
	}
}
