/*
 * Folder rows and parent-child folder map rows, which IDmsFileService.FindDmsFolderTreeData
 * returns together in one object.
 */
using RalreVel.AI.Entity;
using RalreVel.Core.Authorization;
using RalreVel.Core.Service;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalreVel.AI.Data
{
	[TypeScript]
	public class DmsFolderTreeData
	{
		#region Methods

		public DmsFolderEntity[]? DmsFolders { get; set; }
		public DmsFolderMapEntity[]? DmsFoldersMaps { get; set; }
		#endregion
	}
}
