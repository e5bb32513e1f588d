using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;

namespace RalreVel.Master.Entity
{
	// <summary>
	// family_tree
	// Database Table: family_tree
	// Created by Entity v8.0
	// </summary>
	[TypeScript]
	[Table("family_tree")]
	public class FamilyTreeEntity : ViewEntityBase
	{
		/// <summary>
		/// Property-name constants for the family_tree columns, in table order.
		/// </summary>
		public const string CREATED_DATETIME = "CreatedDatetime";
		public const string CREATED_BY = "CreatedBy";
		public const string UPDATED_DATETIME = "UpdatedDatetime";
		public const string UPDATED_BY = "UpdatedBy";
		public const string TREE_ID = "TreeId";
		public const string TREE_NAME = "TreeName";
		public const string BRIEF = "Brief";
		public const string ANCESTOR_PERSON_ID = "AncestorPersonId";
		public const string TREE_COVER_FILENAME = "TreeCoverFilename";
		public const string PUBLIC_INDC = "PublicIndc";

		public const string DB_NAME_FAMILY_TREE = "family_tree";
		/// <summary>
		/// Column list shared by the full select and the paging queries. It is also the whitelist
		/// for sort columns, so a new column must be added here to become sortable.
		/// </summary>
		public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,tree_id,tree_name,brief,ancestor_person_id,tree_cover_filename,public_indc";
		public const string DB_CREATED_DATETIME  = "created_datetime";
		public const string DB_CREATED_BY  = "created_by";
		public const string DB_UPDATED_DATETIME  = "updated_datetime";
		public const string DB_UPDATED_BY  = "updated_by";
		public const string DB_TREE_ID  = "tree_id";
		public const string DB_TREE_NAME  = "tree_name";
		public const string DB_BRIEF  = "brief";
		public const string DB_ANCESTOR_PERSON_ID  = "ancestor_person_id";
		public const string DB_TREE_COVER_FILENAME  = "tree_cover_filename";
		public const string DB_PUBLIC_INDC  = "public_indc";

		/// <summary>
		/// Constructor
		/// </summary>
		public FamilyTreeEntity()
		{
		}

		/// <summary>
		/// 
		/// This field corresponds to the VIEW field "created_datetime"
		/// Nullable: NO, Unsigned: False, Far: False, AutoInc: False
		/// </summary>
		[Column("created_datetime")]
		public DateTime CreatedDatetime { get; set; }

		/// <summary>
		/// 
		/// This field corresponds to the VIEW field "created_by"
		/// Nullable: NO, Unsigned: False, PrimaryKey: False, AutoInc: False
		/// </summary>
		[Column("created_by")]
		public string CreatedBy { get; set; }

		/// <summary>
		/// 
		/// This field corresponds to the VIEW field "updated_datetime"
		/// Nullable: NO, Unsigned: False, Far: False, AutoInc: False
		/// </summary>
		[Column("updated_datetime")]
		public DateTime UpdatedDatetime { get; set; }

		/// <summary>
		/// 
		/// This field corresponds to the VIEW field "updated_by"
		/// Nullable: YES, Unsigned: False, PrimaryKey: False, AutoInc: False
		/// </summary>
		[Column("updated_by")]
		public string UpdatedBy { get; set; }

		/// <summary>
		/// 
		/// This field corresponds to the VIEW field "tree_id"
		/// Nullable: NO, Unsigned: False, PrimaryKey: True, AutoInc: False
		/// </summary>
		[Key]
		[Column("tree_id")]
		public string TreeId { get; set; }

		/// <summary>
		/// 
		/// This field corresponds to the VIEW field "tree_name"
		/// Nullable: YES, Unsigned: False, PrimaryKey: False, AutoInc: False
		/// </summary>
		[Column("tree_name")]
		public string TreeName { get; set; }

		/// <summary>
		/// 
		/// This field corresponds to the VIEW field "brief"
		/// Nullable: YES, Unsigned: False, PrimaryKey: False, AutoInc: False
		/// </summary>
		[Column("brief")]
		public string Brief { get; set; }

		/// <summary>
		/// 
		/// This field corresponds to the VIEW field "ancestor_person_id"
		/// Nullable: YES, Unsigned: False, PrimaryKey: False, AutoInc: False
		/// </summary>
		[Column("ancestor_person_id")]
		public string AncestorPersonId { get; set; }

		/// <summary>
		/// 
		/// This field corresponds to the VIEW field "tree_cover_filename"
		/// Nullable: YES, Unsigned: False, PrimaryKey: False, AutoInc: False
		/// </summary>
		[Column("tree_cover_filename")]
		public string TreeCoverFilename { get; set; }

		/// <summary>
		/// 
		/// This field corresponds to the VIEW field "public_indc"
		/// Nullable: NO, Unsigned: False, PrimaryKey: False, AutoInc: False
		/// </summary>
		[Column("public_indc")]
		public string PublicIndc { get; set; }

		/// <summary>
		/// 数据库类型
		/// </summary>
		private string ProviderName { get; set; }

		/// <summary>
		/// 创建FamilyTreeEntity实例
		/// </summary>
		/// <parantparam name="providerName">数据库类型</parantparam>
		/// <returns>FamilyTreeEntity</returns>
		public static FamilyTreeEntity GetInstance(string providerName)
		{
			// Factory that records the provider name used to pick the SQL dialect. Instances made
			// with new have none, and their query methods then throw.
			return new FamilyTreeEntity { ProviderName = providerName};
		}
	
		/// <summary>
		/// 拷贝实体
		/// </summary>
		/// <paramref name="source">来源实体</paramref>
		public virtual void CopyFrom(FamilyTreeEntity source)
		{
			this.CopyFrom(source, true);
		}

		/// <summary>
		/// 拷贝实体
		/// </summary>
		/// <paramref name="source">来源实体</paramref>
		/// <paramref name="includeSystemFields">包含系统字段</paramref>
		public virtual void CopyFrom(FamilyTreeEntity source, bool includeSystemFields)
		{
			// A null source throws before any assignment, leaving this entity untouched.
			if (source == null)
			{
				throw new System.NullReferenceException("Source entity is null.");
			}
			this.TreeId = source.TreeId;
			this.TreeName = source.TreeName;
			this.Brief = source.Brief;
			this.AncestorPersonId = source.AncestorPersonId;
			this.TreeCoverFilename = source.TreeCoverFilename;
			this.PublicIndc = source.PublicIndc;
						if (includeSystemFields)
			{
				this.CreatedDatetime = source.CreatedDatetime;
				this.CreatedBy = source.CreatedBy;
				this.UpdatedDatetime = source.UpdatedDatetime;
				this.UpdatedBy = source.UpdatedBy;
			}
		}

		/// <summary>
		/// 获取查询所有字段的脚本语句
		/// </summary>
		/// <returns>A string - 获取查询所有字段的脚本语句</returns>
		public override string GetSelectFrom()
		{
 
			// Case-sensitive substring test. MySql wins over SqlServer when both appear. An
			// unknown name throws NotSupportedException.
			if (this.ProviderName.Contains("MySql")) { return GetSelectFromByMySql(); }

			if (this.ProviderName.Contains("SqlServer")) { return GetSelectFromByBySqlServer(); }
 
			throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
		}

		/// <summary>
		/// 获取查询所有字段的脚本语句
		/// </summary>
		/// <returns>A string - 获取查询所有字段的脚本语句</returns>
		public string GetSelectFromByMySql()
		{
			return @" select created_datetime,created_by,updated_datetime,updated_by,tree_id,tree_name,brief,ancestor_person_id,tree_cover_filename,public_indc from family_tree   ";
		}

		/// <summary>
		/// 获取查询所有字段的脚本语句
		/// </summary>
		/// <returns>A string - 获取查询所有字段的脚本语句</returns>
		public string GetSelectFromByBySqlServer()
		{
			// with(nolock) lets this read run without shared locks, so it may return uncommitted
			// rows.
			return @" select created_datetime,created_by,updated_datetime,updated_by,tree_id,tree_name,brief,ancestor_person_id,tree_cover_filename,public_indc from family_tree  with(nolock) ";
		}

		/// <summary>
		/// 获取总记录数的脚本语句
		/// </summary>
		/// <paramref name="sqlWhere">sql条件</paramref>
		/// <returns>A string - 获取总记录数的脚本语句</returns>
		public override string GetSelectCountFrom(string sqlWhere)
		{
 
			if (this.ProviderName.Contains("MySql")) { return GetSelectCountFromByMySql(sqlWhere); }

			if (this.ProviderName.Contains("SqlServer")) { return GetSelectCountFromBySqlServer(sqlWhere); }
 
			throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
		}

		/// <summary>
		/// 获取总记录数的脚本语句
		/// </summary>
		/// <paramref name="sqlWhere">sql条件</paramref>
		/// <returns>A string - 获取总记录数的脚本语句</returns>
		public string GetSelectCountFromByMySql(string sqlWhere)
		{
			// sqlWhere is appended after "where 1=1". Pass an empty string or a clause starting
			// with " and ".
			return $" select count(*) from family_tree   where 1=1 {sqlWhere}";
		}

		/// <summary>
		/// 获取总记录数的脚本语句
		/// </summary>
		/// <paramref name="sqlWhere">sql条件</paramref>
		/// <returns>A string - 获取总记录数的脚本语句</returns>
		public string GetSelectCountFromBySqlServer(string sqlWhere)
		{
			return $" select count(*) from family_tree  with(nolock) where 1=1 {sqlWhere}";
		}

		/// <summary>
		/// 获取查询前N条记录的sql
		/// </summary>
		/// <paramref name="limit">前N条记录</paramref>
		/// <paramref name="start">起始行数</paramref>
		/// <paramref name="orderby">排序字段</paramref>
		/// <paramref name="orderbytag">排序方式</paramref>
		/// <paramref name="sqlWhere">条件sql</paramref>
		/// <returns>A string - 获取查询前N条记录的sql</returns>
		public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere)
		{
 
			if (this.ProviderName.Contains("MySql")) { return GetSelectTopFromByMySql(limit,start,orderby,orderbytag,sqlWhere); }

			if (this.ProviderName.Contains("SqlServer")) { return GetSelectTopFromBySqlServer(limit,start,orderby,orderbytag,sqlWhere); }
 
			throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
		}

		/// <summary>
		/// 获取查询前N条记录的sql
		/// </summary>
		/// <paramref name="limit">前N条记录</paramref>
		/// <paramref name="start">起始行数</paramref>
		/// <paramref name="orderby">排序字段</paramref>
		/// <paramref name="orderbytag">排序方式</paramref>
		/// <paramref name="sqlWhere">条件sql</paramref>
		/// <returns>A string - 获取查询前N条记录的sql</returns>
		public string GetSelectTopFromByMySql(int limit, int start, string orderby, string orderbytag, string sqlWhere)
		{
			// A descending sort needs exactly "desc" after trimming. Everything else, including
			// null or "DESC", sorts ascending.
			if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
			// An unknown or empty sort column falls back to tree_id, the primary key, so the page
			// order is still well defined.
			if (string.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0) orderby = DB_TREE_ID ;

			// start counts pages from 1. Example: limit 15, start 4 gives 45, so rows 46 to 60.
			var skip = limit * (start - 1);			
			// Rows are numbered after filtering by sqlWhere. num > skip skips earlier
			// pages, and LIMIT keeps one page.
			return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_FAMILY_TREE}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
		}

		/// <summary>
		/// 获取查询前N条记录的sql
		/// </summary>
		/// <paramref name="limit">前N条记录</paramref>
		/// <paramref name="start">起始行数</paramref>
		/// <paramref name="orderby">排序字段</paramref>
		/// <paramref name="orderbytag">排序方式</paramref>
		/// <paramref name="sqlWhere">条件sql</paramref>
		/// <returns>A string - 获取查询前N条记录的sql</returns>
		public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
		{
			if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
			if (string.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0) orderby = DB_TREE_ID ;

			// TOP is left out when limit is not positive. Then all rows past the offset come back.
			var top = limit > 0 ? $"top {limit}" : "";
			// Example: limit 25, start 2 gives num > 25, so rows 26 to 50 in the chosen order.
			return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_FAMILY_TREE}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
		}
		
		/// <summary>
		/// 创建当前对象副本
		/// </summary>
		/// <returns>A FamilyTreeEntity object.</returns>
		public FamilyTreeEntity Clone()
		{
			// The new copy gets every column through CopyFrom(this).
			FamilyTreeEntity entity = GetInstance(ProviderName);
			entity.CopyFrom(this);

			return entity;
		}
	
	}
}
