/*
 * Extends a book file view row with unmapped screen state: a nullable selection flag, play and
 * pause values held as strings, and a formatted picture string; the entity constructor copies the
 * row through CopyFrom and leaves these null.
 */
using RalreVel.AI.Entity;
using RalreVel.Core.Authorization;
using RalreVel.Core.Service;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalreVel.AI.Data
{
	[TypeScript]
	[NotMapped]
	public class BookDmsFileViewDisplayData : BookDmsFileViewEntity
	{
		#region Field Member Variables
		public const string IS_SELECTED = "IsSelected";
		public const string IS_PLAY = "IsPlay";
		public const string IS_PAUSE = "IsPause";
		#endregion

		public BookDmsFileViewDisplayData() { }
		public BookDmsFileViewDisplayData(BookDmsFileViewEntity entity) { CopyFrom(entity); }

		public bool? IsSelected { get; set; }
		public string? IsPlay { get; set; }
		public string? IsPause { get; set; }
		public string? FormattedPic { get; set; }
	}
}
