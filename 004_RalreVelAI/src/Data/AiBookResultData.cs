/*
 * Book search result: the inherited search-result fields plus the matching book rows in Datas,
 * which may be null.
 */
using RalreVel.AI.Entity;
using RalreVel.Core.Authorization;
using RalreVel.Core.Service;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalreVel.AI.Data
{
	[TypeScript]
	public class AiBookResultData : SearchCriteriaResultData
	{
		#region Methods

		public AiBookEntity[]? Datas { get; set; }
		#endregion
	}
}
