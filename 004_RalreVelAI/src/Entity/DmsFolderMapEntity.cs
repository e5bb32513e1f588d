/*
 * Maps a dms_folder_map row, which links a parent folder name to a child folder name with a sort
 * number and audit fields, and builds the SQL Server select, count and paged select text for that
 * table. The property name constants, the column name constants and the Column attributes must
 * stay in step. DB_NAME_FIELDS is both the select list and the list the sort column is checked
 * against. Callers supply their own filter text, which is appended after "where 1=1".
 */
using RalreVel.Core;
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;
using System;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalreVel.AI.Entity
{
	[TypeScript]
	[Table("dms_folder_map")]
	public class DmsFolderMapEntity : EntityBase<DmsFolderMapEntityKey>
	{
		public DmsFolderMapEntity() { }

		#region Field Member Variables
		public const string CREATED_DATETIME = "CreatedDatetime";
		public const string CREATED_BY = "CreatedBy";
		public const string UPDATED_DATETIME = "UpdatedDatetime";
		public const string UPDATED_BY = "UpdatedBy";
		public const string FOLDER_NAME_PARENT = "FolderNameParent";
		public const string FOLDER_NAME_SON = "FolderNameSon";
		public const string ORDERBY = "Orderby";

		[Column(DB_CREATED_DATETIME)]
		public DateTime CreatedDatetime { get; set; }

		[Column(DB_CREATED_BY)]
		public string CreatedBy { get; set; }

		[Column(DB_UPDATED_DATETIME)]
		public DateTime UpdatedDatetime { get; set; }

		[Column(DB_UPDATED_BY)]
		public string UpdatedBy { get; set; }

		[Column(DB_FOLDER_NAME_PARENT)]
		public string FolderNameParent { get; set; }

		[Column(DB_FOLDER_NAME_SON)]
		public string FolderNameSon { get; set; }

		[Column(DB_ORDERBY)]
		public int Orderby { get; set; }

		#endregion

		#region Database Parameter Member Variables
		public const string DB_NAME_DMS_FOLDER_MAP = "dms_folder_map";
		/// <summary>
		/// Comma-separated columns in select order; GetSelectTopFrom uses this list for both query
		/// levels and accepts a sort column only if its text occurs inside this string.
		/// </summary>
		public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,folder_name_parent,folder_name_son,orderby";
		public const string DB_CREATED_DATETIME = "created_datetime";
		public const string DB_CREATED_BY = "created_by";
		public const string DB_UPDATED_DATETIME = "updated_datetime";
		public const string DB_UPDATED_BY = "updated_by";
		public const string DB_FOLDER_NAME_PARENT = "folder_name_parent";
		public const string DB_FOLDER_NAME_SON = "folder_name_son";
		public const string DB_ORDERBY = "orderby";
		#endregion

		#region Methods

		#region GetInstance
		public static DmsFolderMapEntity GetInstance()
		{
			return new DmsFolderMapEntity();
		}
		#endregion

		#region CopyFrom
		public virtual void CopyFrom(DmsFolderMapEntity source)
		{
			// Passes true, so system fields are copied too and Clone gets all seven columns.
			this.CopyFrom(source, true);
		}
		/// <summary>
		/// Copies every field; the system fields only when includeSystemFields is true.
		/// </summary>
		public virtual void CopyFrom(DmsFolderMapEntity source, bool includeSystemFields)
		{
			// A null source raises an exception before any field is assigned, so this entity is
			// left unchanged.
			if (source == null)
			{
				throw new NullReferenceException("Source entity is null.");
			}

			this.FolderNameParent = source.FolderNameParent;
			this.FolderNameSon = source.FolderNameSon;
			this.Orderby = source.Orderby;
			// With false only the folder names and Orderby change, and this entity keeps its own
			// created and updated values.
			if (includeSystemFields)
			{
				this.CreatedDatetime = source.CreatedDatetime;
				this.CreatedBy = source.CreatedBy;
				this.UpdatedDatetime = source.UpdatedDatetime;
				this.UpdatedBy = source.UpdatedBy;
			}
		}
		#endregion

		#region GetSelectFrom
		public override string GetSelectFrom()
		{
			string strSql = " select created_datetime,created_by,updated_datetime,updated_by,folder_name_parent,folder_name_son,orderby";
			strSql = strSql + " from dms_folder_map ";
			// The nolock hint lets SQL Server read without shared locks, so results can include
			// uncommitted rows and do not wait for writers.
			strSql = strSql + " with(nolock) ";
			return strSql;
		}
		#endregion

		#region GetSelectCountFrom
		public override string GetSelectCountFrom(string sqlWhere)
		{
			string strSql = " select count(*) from dms_folder_map ";
			strSql = strSql + " with(nolock) ";
			// sqlWhere is appended as raw text after "where 1=1", so it must be empty or begin
			// with a connective such as "and".
			strSql = strSql + "where 1=1 " + sqlWhere;
			return strSql;
		}
		#endregion

		#region GetSelectTopFrom
		public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere)
		{
			string strSql, strTop;
			// Only a value that trims to "desc" keeps descending order; null, empty or any other
			// text becomes asc.
			if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
			// An empty sort column, or one not found in DB_NAME_FIELDS, falls back to
			// folder_name_parent, so row_number always has a column to order by.
			if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_FOLDER_NAME_PARENT;
			// A limit of 0 or less drops the top clause, so every row past the offset is returned.
			strTop = limit > 0 ? ($"top {limit}") : "";
			strSql = $" select {strTop} {DB_NAME_FIELDS} from (";
			strSql = strSql + $"select {DB_NAME_FIELDS} ";
			strSql = strSql + $" ,row_number() over(order by {orderby} {orderbytag}) as num";
			strSql = strSql + $" from {DB_NAME_DMS_FOLDER_MAP} ";
			strSql = strSql + " with(nolock)";
			strSql = strSql + " where 1=1 " + sqlWhere;
			strSql = strSql + " ) a ";
			// start is a 1-based page number. With limit 20 and start 3, the query keeps rows
			// where num > 40, and top 20 returns rows 41 to 60. With limit 0 the filter becomes
			// num > 0, so all rows come back.
			strSql = strSql + $"where num> {limit * (start - 1)} order by num";
			return strSql;
		}
		#endregion

		public DmsFolderMapEntity Clone()
		{
			var newEntity = new DmsFolderMapEntity();
			newEntity.CopyFrom(this);
			return newEntity;
		}
		#endregion
	}
}
