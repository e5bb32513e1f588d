/*
 * Sentence search result that IAiSentenceService.FindBySearchCriteria returns, with sentence view
 * rows in Datas beside the inherited search-result fields.
 */
using RalreVel.AI.Entity;
using RalreVel.Core.Authorization;
using RalreVel.Core.Service;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalreVel.AI.Data
{
	[TypeScript]
	public class AiSentenceViewResultData : SearchCriteriaResultData
	{
		#region Methods

		public AiSentenceViewEntity[]? Datas { get; set; }
		#endregion
	}
}
