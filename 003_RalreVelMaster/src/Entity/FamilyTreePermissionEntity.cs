using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;

namespace RalreVel.Master.Entity
{
	// <summary>
	// family_tree_permission
	// 家族树的权限表
	// Database Table: family_tree_permission
	// Created by Entity v8.0
	// </summary>
	[TypeScript]
	[Table("family_tree_permission")]
	public class FamilyTreePermissionEntity : EntityBase<FamilyTreePermissionEntityKey>
	{
		/// <summary>
		/// Property-name constants for the per-user permission rows of a tree.
		/// </summary>
		public const string CREATED_BY = "CreatedBy";
		public const string CREATED_DATETIME = "CreatedDatetime";
		public const string MANAGER_INDC = "ManagerIndc";
		public const string PERSON_ID = "PersonId";
		public const string TREE_ID = "TreeId";
		public const string UPDATED_BY = "UpdatedBy";
		public const string UPDATED_DATETIME = "UpdatedDatetime";
		public const string USER_NAME = "UserName";
		public const string VALID_INDC = "ValidIndc";

		public const string DB_NAME_FAMILY_TREE_PERMISSION = "family_tree_permission";
		/// <summary>
		/// Sort-column whitelist and select list in one. Keep it comma-separated with exact column
		/// names.
		/// </summary>
		public const string DB_NAME_FIELDS = "created_by,created_datetime,manager_indc,person_id,tree_id,updated_by,updated_datetime,user_name,valid_indc";
		public const string DB_CREATED_BY  = "created_by";
		public const string DB_CREATED_DATETIME  = "created_datetime";
		public const string DB_MANAGER_INDC  = "manager_indc";
		public const string DB_PERSON_ID  = "person_id";
		public const string DB_TREE_ID  = "tree_id";
		public const string DB_UPDATED_BY  = "updated_by";
		public const string DB_UPDATED_DATETIME  = "updated_datetime";
		public const string DB_USER_NAME  = "user_name";
		public const string DB_VALID_INDC  = "valid_indc";

		/// <summary>
		/// Constructor
		/// </summary>
		public FamilyTreePermissionEntity()
		{
		}

		/// <summary>
		/// 创建人
		/// This field corresponds to the VIEW field "created_by"
		/// Nullable: NO, Unsigned: False, PrimaryKey: True, AutoInc: False
		/// </summary>
		[Column("created_by")]
		public string CreatedBy { get; set; }

		/// <summary>
		/// 创建时间
		/// This field corresponds to the VIEW field "created_datetime"
		/// Nullable: NO, Unsigned: False, Far: False, AutoInc: False
		/// </summary>
		[Column("created_datetime")]
		public DateTime CreatedDatetime { get; set; }

		/// <summary>
		/// 
		/// This field corresponds to the VIEW field "manager_indc"
		/// Nullable: NO, Unsigned: False, Far: False, AutoInc: False
		/// </summary>
		[Column("manager_indc")]
		public string ManagerIndc { get; set; }

		/// <summary>
		/// 用户本人的个人编号
		/// This field corresponds to the VIEW field "person_id"
		/// Nullable: NO, Unsigned: False, PrimaryKey: False, AutoInc: False
		/// </summary>
		[Column("person_id")]
		public string PersonId { get; set; }

		/// <summary>
		/// 家族树编号
		/// This field corresponds to the VIEW field "tree_id"
		/// Nullable: NO, Unsigned: False, PrimaryKey: False, AutoInc: False
		/// </summary>
		[Column("tree_id")]
		public string TreeId { get; set; }

		/// <summary>
		/// 更新人
		/// This field corresponds to the VIEW field "updated_by"
		/// Nullable: NO, Unsigned: False, PrimaryKey: False, AutoInc: False
		/// </summary>
		[Column("updated_by")]
		public string UpdatedBy { get; set; }

		/// <summary>
		/// 更新时间
		/// This field corresponds to the VIEW field "updated_datetime"
		/// Nullable: NO, Unsigned: False, Far: False, AutoInc: False
		/// </summary>
		[Column("updated_datetime")]
		public DateTime UpdatedDatetime { get; set; }

		/// <summary>
		/// 认证用户的微信ID
		/// This field corresponds to the VIEW field "user_name"
		/// Nullable: NO, Unsigned: False, Far: False, AutoInc: False
		/// </summary>
		[Column("user_name")]
		public string UserName { get; set; }

		/// <summary>
		/// 
		/// This field corresponds to the VIEW field "valid_indc"
		/// Nullable: NO, Unsigned: False, Far: False, AutoInc: False
		/// </summary>
		[Column("valid_indc")]
		public string ValidIndc { get; set; }

		/// <summary>
		/// 数据库类型
		/// </summary>
		private string ProviderName { get; set; }

		/// <summary>
		/// 创建FamilyTreePermissionEntity实例
		/// </summary>
		/// <parantparam name="providerName">数据库类型</parantparam>
		/// <returns>FamilyTreePermissionEntity</returns>
		public static FamilyTreePermissionEntity GetInstance(string providerName)
		{
			// Only this factory sets ProviderName. The query builders depend on it being non-null.
			return new FamilyTreePermissionEntity { ProviderName = providerName};
		}
	
		/// <summary>
		/// 拷贝实体
		/// </summary>
		/// <paramref name="source">来源实体</paramref>
		public virtual void CopyFrom(FamilyTreePermissionEntity source)
		{
			this.CopyFrom(source, true);
		}

		/// <summary>
		/// 拷贝实体
		/// </summary>
		/// <paramref name="source">来源实体</paramref>
		/// <paramref name="includeSystemFields">包含系统字段</paramref>
		public virtual void CopyFrom(FamilyTreePermissionEntity source, bool includeSystemFields)
		{
			// Throws on a null source before copying, so this entity is left as it was.
			if (source == null)
			{
				throw new System.NullReferenceException("Source entity is null.");
			}
			this.ManagerIndc = source.ManagerIndc;
			this.PersonId = source.PersonId;
			this.TreeId = source.TreeId;
			this.UserName = source.UserName;
			this.ValidIndc = source.ValidIndc;
						if (includeSystemFields)
			{
				// With includeSystemFields true, the created and updated fields are assigned a
				// second time from the same source values.
				this.CreatedBy = source.CreatedBy;
				this.CreatedDatetime = source.CreatedDatetime;
				this.UpdatedBy = source.UpdatedBy;
				this.UpdatedDatetime = source.UpdatedDatetime;
			}
		}

		/// <summary>
		/// 获取查询所有字段的脚本语句
		/// </summary>
		/// <returns>A string - 获取查询所有字段的脚本语句</returns>
		public override string GetSelectFrom()
		{
 
			// MySql is checked before SqlServer by case-sensitive substring. Other providers
			// throw.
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
			return @" select created_by,created_datetime,manager_indc,person_id,tree_id,updated_by,updated_datetime,user_name,valid_indc from family_tree_permission   ";
		}

		/// <summary>
		/// 获取查询所有字段的脚本语句
		/// </summary>
		/// <returns>A string - 获取查询所有字段的脚本语句</returns>
		public string GetSelectFromByBySqlServer()
		{
			// with(nolock) means the read can include uncommitted permission rows.
			return @" select created_by,created_datetime,manager_indc,person_id,tree_id,updated_by,updated_datetime,user_name,valid_indc from family_tree_permission  with(nolock) ";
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
			// "where 1=1" lets sqlWhere be empty, which counts all rows, or start with " and ".
			return $" select count(*) from family_tree_permission   where 1=1 {sqlWhere}";
		}

		/// <summary>
		/// 获取总记录数的脚本语句
		/// </summary>
		/// <paramref name="sqlWhere">sql条件</paramref>
		/// <returns>A string - 获取总记录数的脚本语句</returns>
		public string GetSelectCountFromBySqlServer(string sqlWhere)
		{
			return $" select count(*) from family_tree_permission  with(nolock) where 1=1 {sqlWhere}";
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
			// Any orderbytag other than a trimmed lower-case "desc" is replaced by "asc".
			if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
			// A sort column not found verbatim in DB_NAME_FIELDS is replaced by person_id.
			if (string.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0) orderby = DB_PERSON_ID ;

			// Example: limit 50, start 2 gives 50, so this page holds rows 51 to 100.
			var skip = limit * (start - 1);			
			// Numbering happens over the filtered rows. LIMIT then caps the page, and limit 0
			// yields an empty result.
			return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_FAMILY_TREE_PERMISSION}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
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
			if (string.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0) orderby = DB_PERSON_ID ;

			// With a non-positive limit there is no TOP, so all rows after the offset are
			// returned.
			var top = limit > 0 ? $"top {limit}" : "";
			// Offset is limit * (start - 1). For limit 50 and start 1 it is 0, so paging starts at
			// row 1.
			return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_FAMILY_TREE_PERMISSION}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
		}
		
		/// <summary>
		/// 创建当前对象副本
		/// </summary>
		/// <returns>A FamilyTreePermissionEntity object.</returns>
		public FamilyTreePermissionEntity Clone()
		{
			FamilyTreePermissionEntity entity = GetInstance(ProviderName);
			entity.CopyFrom(this);

			return entity;
		}
	
	}
}
