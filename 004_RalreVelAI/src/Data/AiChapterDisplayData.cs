/*
 * Adds an unmapped Content string to a chapter entity; the entity constructor copies an
 * AiChapterEntity through CopyFrom and leaves Content null.
 */
using RalreVel.AI.Entity;
using RalreVel.Core.Authorization;
using RalreVel.Core.Service;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalreVel.AI.Data
{
	[TypeScript]
	[NotMapped]
	public class AiChapterDisplayData : AiChapterEntity
	{
		#region Field Member Variables
		public const string CONTENT = "Content";
		#endregion

		public AiChapterDisplayData() { }
		public AiChapterDisplayData(AiChapterEntity entity) { CopyFrom(entity); }

		public string? Content { get; set; }
	}
}
