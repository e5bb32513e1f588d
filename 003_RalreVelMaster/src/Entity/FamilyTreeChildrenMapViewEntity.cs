using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;

namespace RalreVel.Master.Entity
{
	// <summary>
	// family_tree_children_map_view
	// Database Table: family_tree_children_map_view
	// Created by Entity v8.0
	// </summary>
	[TypeScript]
	[Table("family_tree_children_map_view")]
	public class FamilyTreeChildrenMapViewEntity : ViewEntityBase
	{
		/// <summary>
		/// Property-name constants in view column order. Each matches a property below, so callers
		/// can name a field without a string literal.
		/// </summary>
		public const string CHILDREN_COMMON_NAME = "ChildrenCommonName";
		public const string CHILDREN_GENEALOGY_NAME = "ChildrenGenealogyName";
		public const string CHILDREN_ID = "ChildrenId";
		public const string CHILDREN_SURNAME = "ChildrenSurname";
		public const string COMMON_NAME = "CommonName";
		public const string GENDER = "Gender";
		public const string GENEALOGY_NAME = "GenealogyName";
		public const string ORDERBY = "Orderby";
		public const string PERSON_ID = "PersonId";
		public const string RELATION_TYPE = "RelationType";
		public const string REMARK = "Remark";
		public const string SPOUSE_ID = "SpouseId";
		public const string SURNAME = "Surname";
		public const string TREE_ID = "TreeId";

		/// <summary>
		/// Table and column names as used in the generated SQL. DB_NAME_FIELDS is also the
		/// whitelist that paging checks sort columns against, so it must list every column exactly
		/// once, comma-separated with no spaces.
		/// </summary>
		public const string DB_NAME_FAMILY_TREE_CHILDREN_MAP_VIEW = "family_tree_children_map_view";
		public const string DB_NAME_FIELDS = "children_common_name,children_genealogy_name,children_id,children_surname,common_name,gender,genealogy_name,orderby,person_id,relation_type,remark,spouse_id,surname,tree_id";
		public const string DB_CHILDREN_COMMON_NAME  = "children_common_name";
		public const string DB_CHILDREN_GENEALOGY_NAME = "children_genealogy_name";
		public const string DB_CHILDREN_ID  = "children_id";
		public const string DB_CHILDREN_SURNAME  = "children_surname";
		public const string DB_COMMON_NAME  = "common_name";
		public const string DB_GENDER  = "gender";
		public const string DB_GENEALOGY_NAME  = "genealogy_name";
		public const string DB_ORDERBY  = "orderby";
		public const string DB_PERSON_ID  = "person_id";
		public const string DB_RELATION_TYPE  = "relation_type";
		public const string DB_REMARK  = "remark";
		public const string DB_SPOUSE_ID  = "spouse_id";
		public const string DB_SURNAME  = "surname";
		public const string DB_TREE_ID  = "tree_id";

		/// <summary>
		/// Constructor
		/// </summary>
		public FamilyTreeChildrenMapViewEntity()
		{
		}

		/// <summary>
		/// 
		/// This field corresponds to the VIEW field "children_common_name"
		/// Nullable: NO, Unsigned: False, Far: False, AutoInc: False
		/// </summary>
		[Column("children_common_name")]
		public string ChildrenCommonName { get; set; }

		/// <summary>
		/// 
		/// This field corresponds to the VIEW field "children_genealogy_name"
		/// Nullable: YES, Unsigned: False, Far: False, AutoInc: False
		/// </summary>
		[Column("children_genealogy_name")]
		public string ChildrenGenealogyName { get; set; }

		/// <summary>
		/// 
		/// This field corresponds to the VIEW field "children_id"
		/// Nullable: NO, Unsigned: False, Far: False, AutoInc: False
		/// </summary>
		[Column("children_id")]
		public string ChildrenId { get; set; }

		/// <summary>
		/// 
		/// This field corresponds to the VIEW field "children_surname"
		/// Nullable: YES, Unsigned: False, Far: False, AutoInc: False
		/// </summary>
		[Column("children_surname")]
		public string ChildrenSurname { get; set; }

		/// <summary>
		/// 
		/// This field corresponds to the VIEW field "common_name"
		/// Nullable: NO, Unsigned: False, Far: False, AutoInc: False
		/// </summary>
		[Column("common_name")]
		public string CommonName { get; set; }

		/// <summary>
		/// 
		/// This field corresponds to the VIEW field "gender"
		/// Nullable: YES, Unsigned: False, Far: False, AutoInc: False
		/// </summary>
		[Column("gender")]
		public string Gender { get; set; }

		/// <summary>
		/// 
		/// This field corresponds to the VIEW field "genealogy_name"
		/// Nullable: YES, Unsigned: False, Far: False, AutoInc: False
		/// </summary>
		[Column("genealogy_name")]
		public string GenealogyName { get; set; }

		/// <summary>
		/// 
		/// This field corresponds to the VIEW field "orderby"
		/// Nullable: NO, Unsigned: False, Far: False, AutoInc: False
		/// </summary>
		[Column("orderby")]
		public int Orderby { get; set; }

		/// <summary>
		/// 
		/// This field corresponds to the VIEW field "person_id"
		/// Nullable: NO, Unsigned: False, Far: False, AutoInc: False
		/// </summary>
		[Column("person_id")]
		public string PersonId { get; set; }

		/// <summary>
		/// 
		/// This field corresponds to the VIEW field "relation_type"
		/// Nullable: NO, Unsigned: False, Far: False, AutoInc: False
		/// </summary>
		[Column("relation_type")]
		public string RelationType { get; set; }

		/// <summary>
		/// 
		/// This field corresponds to the VIEW field "remark"
		/// Nullable: YES, Unsigned: False, Far: False, AutoInc: False
		/// </summary>
		[Column("remark")]
		public string Remark { get; set; }

		/// <summary>
		/// 
		/// This field corresponds to the VIEW field "spouse_id"
		/// Nullable: YES, Unsigned: False, Far: False, AutoInc: False
		/// </summary>
		[Column("spouse_id")]
		public string SpouseId { get; set; }

		/// <summary>
		/// 
		/// This field corresponds to the VIEW field "surname"
		/// Nullable: YES, Unsigned: False, Far: False, AutoInc: False
		/// </summary>
		[Column("surname")]
		public string Surname { get; set; }

		/// <summary>
		/// 
		/// This field corresponds to the VIEW field "tree_id"
		/// Nullable: NO, Unsigned: False, Far: False, AutoInc: False
		/// </summary>
		[Column("tree_id")]
		public string TreeId { get; set; }

		/// <summary>
		/// 数据库类型
		/// </summary>
		private string ProviderName { get; set; }

		/// <summary>
		/// 创建FamilyTreeChildrenMapViewEntity实例
		/// </summary>
		/// <parantparam name="providerName">数据库类型</parantparam>
		/// <returns>FamilyTreeChildrenMapViewEntity</returns>
		public static FamilyTreeChildrenMapViewEntity GetInstance(string providerName)
		{
			// The only way to set ProviderName. Instances made with the public constructor have it
			// null, so their GetSelect... methods throw on the Contains call.
			return new FamilyTreeChildrenMapViewEntity { ProviderName = providerName};
		}
	
		/// <summary>
		/// 拷贝实体
		/// </summary>
		/// <paramref name="source">来源实体</paramref>
		public virtual void CopyFrom(FamilyTreeChildrenMapViewEntity source)
		{
			// A single-argument copy always includes system fields.
			this.CopyFrom(source, true);
		}

		/// <summary>
		/// 拷贝实体
		/// </summary>
		/// <paramref name="source">来源实体</paramref>
		/// <paramref name="includeSystemFields">包含系统字段</paramref>
		public virtual void CopyFrom(FamilyTreeChildrenMapViewEntity source, bool includeSystemFields)
		{
			// Rejects a null source before any field is touched, so a failed call leaves this
			// entity unchanged.
			if (source == null)
			{
				throw new System.NullReferenceException("Source entity is null.");
			}
						// Copies all fourteen view columns by plain assignment. String values end
						// up shared between source and target.
						this.ChildrenCommonName = source.ChildrenCommonName;
			this.ChildrenGenealogyName = source.ChildrenGenealogyName;
			this.ChildrenId = source.ChildrenId;
			this.ChildrenSurname = source.ChildrenSurname;
			this.CommonName = source.CommonName;
			this.Gender = source.Gender;
			this.GenealogyName = source.GenealogyName;
			this.Orderby = source.Orderby;
			this.PersonId = source.PersonId;
			this.RelationType = source.RelationType;
			this.Remark = source.Remark;
			this.SpouseId = source.SpouseId;
			this.Surname = source.Surname;
			this.TreeId = source.TreeId;
						if (includeSystemFields)
			{
			}
		}

		/// <summary>
		/// 获取查询所有字段的脚本语句
		/// </summary>
		/// <returns>A string - 获取查询所有字段的脚本语句</returns>
		public override string GetSelectFrom()
		{
 
			// Matching is by substring and case-sensitive. MySql is tested first, so a provider
			// name containing both words gets MySQL syntax. Any other name throws
			// NotSupportedException.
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
			return @" select children_common_name,children_genealogy_name,children_id,children_surname,common_name,gender,genealogy_name,orderby,person_id,relation_type,remark,spouse_id,surname,tree_id from family_tree_children_map_view   ";
		}

		/// <summary>
		/// 获取查询所有字段的脚本语句
		/// </summary>
		/// <returns>A string - 获取查询所有字段的脚本语句</returns>
		public string GetSelectFromByBySqlServer()
		{
			// SQL Server form adds with(nolock), so the read takes no shared locks and can see
			// uncommitted rows.
			return @" select children_common_name,children_genealogy_name,children_id,children_surname,common_name,gender,genealogy_name,orderby,person_id,relation_type,remark,spouse_id,surname,tree_id from family_tree_children_map_view  with(nolock) ";
		}

		/// <summary>
		/// 获取总记录数的脚本语句
		/// </summary>
		/// <paramref name="sqlWhere">sql条件</paramref>
		/// <returns>A string - 获取总记录数的脚本语句</returns>
		public override string GetSelectCountFrom(string sqlWhere)
		{
 
			// Same provider dispatch as GetSelectFrom. sqlWhere is passed through unchanged.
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
			// sqlWhere goes straight after "where 1=1". It must be empty or start with a connector
			// such as " and ...". An empty string counts every row of the view.
			return $" select count(*) from family_tree_children_map_view   where 1=1 {sqlWhere}";
		}

		/// <summary>
		/// 获取总记录数的脚本语句
		/// </summary>
		/// <paramref name="sqlWhere">sql条件</paramref>
		/// <returns>A string - 获取总记录数的脚本语句</returns>
		public string GetSelectCountFromBySqlServer(string sqlWhere)
		{
			return $" select count(*) from family_tree_children_map_view  with(nolock) where 1=1 {sqlWhere}";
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
			// Only "desc", after trimming and in lower case, keeps a descending sort. Null, empty,
			// "DESC" and anything else become "asc".
			if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
			// orderby must exactly match a column name in DB_NAME_FIELDS, with the same case and
			// no spaces. Otherwise it falls back to children_common_name. This keeps arbitrary
			// text out of the ORDER BY clause.
			if (string.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0) orderby = DB_CHILDREN_COMMON_NAME ;

			// start is a 1-based page number. With limit 20 and start 3 this is 40, so rows
			// numbered 41 to 60 are returned. With start 1 it is 0.
			var skip = limit * (start - 1);			
			// row_number() numbers the filtered rows in the requested order. The outer query skips
			// the first skip of them, and LIMIT caps the page. With limit 0 MySQL returns
			// no rows.
			return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_FAMILY_TREE_CHILDREN_MAP_VIEW}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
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
			if (string.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0) orderby = DB_CHILDREN_COMMON_NAME ;

			// When limit is 0 or negative, no TOP is emitted and every row after the offset is
			// returned. With limit 0 the offset is also 0, so that means all matching rows.
			var top = limit > 0 ? $"top {limit}" : "";
			// Same paging as the MySQL form, with TOP in place of LIMIT. The offset is computed
			// inline: limit 10 and start 2 gives num > 10, so rows 11 to 20.
			return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_FAMILY_TREE_CHILDREN_MAP_VIEW}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
		}
		
		/// <summary>
		/// 创建当前对象副本
		/// </summary>
		/// <returns>A FamilyTreeChildrenMapViewEntity object.</returns>
		public FamilyTreeChildrenMapViewEntity Clone()
		{
			FamilyTreeChildrenMapViewEntity entity = GetInstance(ProviderName);
			entity.CopyFrom(this);

			return entity;
		}
	
	}
}
