/*
 * File search result: display rows in Datas plus a separate Previews string array, both nullable,
 * beside the inherited search-result fields.
 */
using RalreVel.AI.Entity;
using RalreVel.Core.Authorization;
using RalreVel.Core.Service;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalreVel.AI.Data
{
	[TypeScript]
	public class DmsFileResultData : SearchCriteriaResultData
	{
		#region Methods

		public BookDmsFileViewDisplayData[]? Datas { get; set; }
		public string[]? Previews { get; set; }
		#endregion
	}
}
