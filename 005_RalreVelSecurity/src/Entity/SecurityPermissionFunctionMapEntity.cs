/*
 * Holds one row of security_permission_function_map, which pairs a permission name with a function
 * name, and builds the SQL to read such rows. GetInstance stores a provider name, and every public
 * SQL method checks it to pick a MySQL or SQL Server variant of the same query. The paged variants
 * number the filtered rows in the requested order and return one page of them. CopyFrom copies the
 * pair and optionally the four audit columns, and Clone uses both to make a copy with the same
 * provider.
 */
using System;
using System.Data.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Authorization;
namespace RalreVel.Security.Entity 
{
#pragma warning disable
    [TypeScript]
    [Table("security_permission_function_map")]
    public class SecurityPermissionFunctionMapEntity : EntityBase<SecurityPermissionFunctionMapEntityKey>
    {
        public SecurityPermissionFunctionMapEntity() 
        {

        }

        #region Property，filed

        public const string CREATED_DATETIME = "CreatedDatetime";
        public const string CREATED_BY = "CreatedBy";
        public const string UPDATED_DATETIME = "UpdatedDatetime";
        public const string UPDATED_BY = "UpdatedBy";
        public const string PERMISSION_NAME = "PermissionName";
        public const string FUNCTION_NAME = "FunctionName";

        public const string DB_NAME_SECURITY_PERMISSION_FUNCTION_MAP = "security_permission_function_map";
        public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,permission_name,function_name";

        public const string DB_CREATED_DATETIME = "created_datetime";
        public const string DB_CREATED_BY = "created_by";
        public const string DB_UPDATED_DATETIME = "updated_datetime";
        public const string DB_UPDATED_BY = "updated_by";
        public const string DB_PERMISSION_NAME = "permission_name";
        public const string DB_FUNCTION_NAME = "function_name";

        [Column("created_datetime")]
		public DateTime CreatedDatetime { get; set; }
	
        [Column("created_by")]
		public string CreatedBy { get; set; }
	
        [Column("updated_datetime")]
		public DateTime UpdatedDatetime { get; set; }
	
        [Column("updated_by")]
		public string UpdatedBy { get; set; }
	
        [Column("permission_name")]
		public string PermissionName { get; set; }
	
        [Column("function_name")]
		public string FunctionName { get; set; }
		#endregion
	
		/// <summary>
		/// This is assigned only in GetInstance and copied by Clone. Left null by new, it makes
		/// every SQL method throw NullReferenceException at the Contains check.
		/// </summary>
		private string ProviderName { get; set; }

		public static SecurityPermissionFunctionMapEntity GetInstance(string providerName)
		{
			 return new SecurityPermissionFunctionMapEntity() { ProviderName = providerName };
		}

		#region IDbFactory 实体基本方法, 提供DataRow转实体对象方法
		/// <summary>
		/// 复制指定对象所有属性
		/// </summary>
		/// <param name="source">源实体</param>
		public virtual void CopyFrom(SecurityPermissionFunctionMapEntity source)
		{
			CopyFrom(source, true);
		}
		/// <summary>
		/// 根据参数指定复制指定对象所有或部分属性
		/// </summary>
		/// <param name="source">源实体</param>
		/// <param name="includeSystemFields">是否包含属性CreatedDatetime, CreatedBay</param>
		public virtual void CopyFrom(SecurityPermissionFunctionMapEntity source, bool includeSystemFields)
		{
			if (source == null)
			{
				throw new NullReferenceException("Source entity is null.");
			}
		        this.PermissionName = source.PermissionName;
		        this.FunctionName = source.FunctionName;
			// When includeSystemFields is false, only the permission and function names are
			// copied, and the target keeps its own created and updated values.
			if (includeSystemFields)
			{
	                this.CreatedDatetime = source.CreatedDatetime;
	                this.CreatedBy = source.CreatedBy;
	                this.UpdatedDatetime = source.UpdatedDatetime;
	                this.UpdatedBy = source.UpdatedBy;
			}
		}
		#endregion

		#region IDbFactory 生成Sql方法
		public override string GetSelectFrom()
		{
			// The provider is chosen by case-sensitive substring: MySql is tested before
			// SqlServer, and any other name ends in NotSupportedException.
			if (ProviderName.Contains("MySql"))
			{
				return GetSelectFromByMySql();
			}
			else if (ProviderName.Contains("SqlServer"))
			{
				return GetSelectFromByBySqlServer();
			}
			else
			{
				throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
			}
		}

		public string GetSelectFromByMySql()
		{
            return " select created_datetime,created_by,updated_datetime,updated_by,permission_name,function_name from security_permission_function_map   ";
		}

		public string GetSelectFromByBySqlServer()
		{
            return " select created_datetime,created_by,updated_datetime,updated_by,permission_name,function_name from security_permission_function_map  with(nolock) ";
		}

		public override string GetSelectCountFrom(string sqlWhere)
		{
			if (ProviderName.Contains("MySql"))
			{
				return GetSelectCountFromByMySql(sqlWhere);
			}
			else if (ProviderName.Contains("SqlServer"))
			{
				return GetSelectCountFromBySqlServer(sqlWhere);
			}
			else
			{
				throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
			}
		}

		public string GetSelectCountFromByMySql(string sqlWhere)
		{
            // sqlWhere is appended directly after where 1=1, so an empty string counts all
            // mappings and a condition needs a leading and.
            return " select count(*) from security_permission_function_map   where 1=1 " + sqlWhere;
		}

		public string GetSelectCountFromBySqlServer(string sqlWhere)
		{
            return " select count(*) from security_permission_function_map  with(nolock) where 1=1 " + sqlWhere;
		}

		public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere)
		{
			if (ProviderName.Contains("MySql"))
			{
				return GetSelectTopFromByMySql(limit, start, orderby, orderbytag, sqlWhere);
			}
			else if (ProviderName.Contains("SqlServer"))
			{
				return GetSelectTopFromBySqlServer(limit, start, orderby, orderbytag, sqlWhere);
			}
			else
			{
				throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
			}
		}

		public string GetSelectTopFromByMySql(int limit, int start, string orderby, string orderbytag, string sqlWhere)
		{
			// The direction stays desc only for that exact lower-case word, optionally padded with
			// spaces; anything else, including null, gives asc.
			if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
			// The sort column defaults to permission_name when it is empty or does not appear
			// anywhere inside DB_NAME_FIELDS.
			if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_PERMISSION_NAME;
			// Pages are 1-based. For example, limit 20 and start 4 give skip 60, and the result
			// holds rows numbered 61 to 80.
			int skip = limit * (start - 1);
			// Rows are numbered in the subquery, those past skip are kept, and LIMIT returns the
			// page; a limit of 0 yields an empty result.
			return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_PERMISSION_FUNCTION_MAP}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";  
		}

		public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
		{
			if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
			if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_PERMISSION_NAME;
			// Without a positive limit no top is written, and num > 0 returns all filtered rows.
			string top = limit > 0 ? $"top {limit}" : "";
			// The page is cut by top. For example, limit 20 and start 4 select 20 rows with num
			// above 60, ordered by num.
			return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_PERMISSION_FUNCTION_MAP}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";  
		}
		#endregion

		/// <summary>
        /// 复制当前对象到一个新对象
        /// </summary>
		public SecurityPermissionFunctionMapEntity Clone()
		{
			// Copies the provider through GetInstance, then copies both names and all audit
			// fields.
			SecurityPermissionFunctionMapEntity _entity = GetInstance(ProviderName);
			_entity.CopyFrom(this);
			return _entity;
		}


		
	}
#pragma warning restore
}
