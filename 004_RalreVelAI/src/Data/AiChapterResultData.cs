/*
 * Chapter search result: the inherited search-result fields plus the matching chapter rows in
 * Datas, which may be null.
 */
using RalreVel.AI.Entity;
using RalreVel.Core.Authorization;
using RalreVel.Core.Service;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalreVel.AI.Data
{
	[TypeScript]
	public class AiChapterResultData : SearchCriteriaResultData
	{
		#region Methods

		public AiChapterEntity[]? Datas { get; set; }
		#endregion
	}
}
