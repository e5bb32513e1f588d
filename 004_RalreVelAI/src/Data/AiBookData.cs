/*
 * Bundles one book with its chapter display rows, people and sentences; IAiBookService's Insert,
 * Update and ProcessBook take or return it, and FILE_NAME names the FileName property.
 */
using RalreVel.AI.Entity;
using RalreVel.Core.Authorization;
using RalreVel.Core.Service;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalreVel.AI.Data
{
	public class AiBookData
	{
		#region Field Member Variables
		public const string FILE_NAME = "FileName";

		public string FileName { get; set; } = string.Empty;
		#endregion

		#region Methods
		public AiBookEntity? AiBook { get; set; }
		public AiChapterDisplayData[]? AiChapters { get; set; }
		public AiBookPersonEntity[]? AiBookPersons { get; set; }
		public AiSentenceEntity[]? AiSentences { get; set; }
		#endregion
	}
}
