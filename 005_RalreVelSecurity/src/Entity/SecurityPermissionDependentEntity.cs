/*
 * Maps rows of the security_permission_dependent table to objects and builds the plain SELECT, the
 * COUNT and the paged SELECT text for that table on MySQL or SQL Server. An instance must come
 * from GetInstance so that it carries a provider name. Each public SQL method tests that name and
 * hands off to a ByMySql or BySqlServer variant. The variants differ only in the SQL Server
 * with(nolock) hint and in how a page is cut. CopyFrom copies the four data columns and, by
 * default, the four audit columns. Clone pairs GetInstance with a full CopyFrom, so the copy keeps
 * the same provider.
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
    [Table("security_permission_dependent")]
    public class SecurityPermissionDependentEntity : EntityBase<SecurityPermissionDependentEntityKey>
    {
        public SecurityPermissionDependentEntity() 
        {

        }

        #region Property，filed

        /// <summary>
        /// These constants hold C# property names. The DB_ constants below hold the matching column
        /// names used in the Column attributes.
        /// </summary>
        public const string CREATED_DATETIME = "CreatedDatetime";
        public const string CREATED_BY = "CreatedBy";
        public const string UPDATED_DATETIME = "UpdatedDatetime";
        public const string UPDATED_BY = "UpdatedBy";
        public const string PERMISSION_NAME = "PermissionName";
        public const string DEPENDENT = "Dependent";
        public const string DEPENDENT_DETAIL_NAME = "DependentDetailName";
        public const string DEPENDENT_DETAIL_DESCRIPTION = "DependentDetailDescription";

        public const string DB_NAME_SECURITY_PERMISSION_DEPENDENT = "security_permission_dependent";
        /// <summary>
        /// Lists the columns in the same order as the hard-coded SELECT text. The paging methods
        /// use it both as the selected columns and as the text a sort column is looked up in.
        /// </summary>
        public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,permission_name,dependent,dependent_detail_name,dependent_detail_description";

        public const string DB_CREATED_DATETIME = "created_datetime";
        public const string DB_CREATED_BY = "created_by";
        public const string DB_UPDATED_DATETIME = "updated_datetime";
        public const string DB_UPDATED_BY = "updated_by";
        public const string DB_PERMISSION_NAME = "permission_name";
        public const string DB_DEPENDENT = "dependent";
        public const string DB_DEPENDENT_DETAIL_NAME = "dependent_detail_name";
        public const string DB_DEPENDENT_DETAIL_DESCRIPTION = "dependent_detail_description";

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
	
        [Column("dependent")]
		public string Dependent { get; set; }
	
        [Column("dependent_detail_name")]
		public string DependentDetailName { get; set; }
	
        [Column("dependent_detail_description")]
		public string DependentDetailDescription { get; set; }
		#endregion
	
		/// <summary>
		/// Set by GetInstance and kept by Clone. Instances built with new leave it null, and then
		/// every provider switch below throws on the Contains call.
		/// </summary>
		private string ProviderName { get; set; }

		public static SecurityPermissionDependentEntity GetInstance(string providerName)
		{
			 // The object initializer sets the private ProviderName, which the constructor leaves
			 // null.
			 return new SecurityPermissionDependentEntity() { ProviderName = providerName };
		}

		#region IDbFactory 实体基本方法, 提供DataRow转实体对象方法
		/// <summary>
		/// 复制指定对象所有属性
		/// </summary>
		/// <param name="source">源实体</param>
		public virtual void CopyFrom(SecurityPermissionDependentEntity source)
		{
			CopyFrom(source, true);
		}
		/// <summary>
		/// 根据参数指定复制指定对象所有或部分属性
		/// </summary>
		/// <param name="source">源实体</param>
		/// <param name="includeSystemFields">是否包含属性CreatedDatetime, CreatedBay</param>
		public virtual void CopyFrom(SecurityPermissionDependentEntity source, bool includeSystemFields)
		{
			if (source == null)
			{
				throw new NullReferenceException("Source entity is null.");
			}
		        this.PermissionName = source.PermissionName;
		        this.Dependent = source.Dependent;
		        this.DependentDetailName = source.DependentDetailName;
		        this.DependentDetailDescription = source.DependentDetailDescription;
			// With false, the created and updated stamps already on this instance stay as they
			// are, and only the permission and dependent data change.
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
			// This is a case-sensitive substring test. MySql is checked first, so a name that
			// contains both words gets the MySQL text. A name that contains neither throws
			// NotSupportedException.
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
            return " select created_datetime,created_by,updated_datetime,updated_by,permission_name,dependent,dependent_detail_name,dependent_detail_description from security_permission_dependent   ";
		}

		public string GetSelectFromByBySqlServer()
		{
            // Uses the same column list as the MySQL variant, plus the SQL Server with(nolock)
            // table hint.
            return " select created_datetime,created_by,updated_datetime,updated_by,permission_name,dependent,dependent_detail_name,dependent_detail_description from security_permission_dependent  with(nolock) ";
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
            // The always-true 1=1 lets sqlWhere be appended as it is. An empty value counts every
            // row; any other value must start with a connective such as and.
            return " select count(*) from security_permission_dependent   where 1=1 " + sqlWhere;
		}

		public string GetSelectCountFromBySqlServer(string sqlWhere)
		{
            return " select count(*) from security_permission_dependent  with(nolock) where 1=1 " + sqlWhere;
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
			// Only the exact word desc, in lower case and with or without surrounding spaces,
			// keeps a descending sort. Null, empty, DESC or any other value becomes asc.
			if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
			// A sort column that is empty, or that is not found as a substring of DB_NAME_FIELDS,
			// falls back to permission_name.
			if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_PERMISSION_NAME;
			// start is a 1-based page number. For example, limit 10 and start 3 give skip 20, so
			// rows numbered 21 to 30 come back; start 1 gives skip 0.
			int skip = limit * (start - 1);
			// The subquery numbers the rows in the requested order, the outer query keeps rows
			// past skip, and LIMIT cuts the page; a limit of 0 returns no rows.
			return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_PERMISSION_DEPENDENT}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";  
		}

		public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
		{
			if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
			if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_PERMISSION_NAME;
			// When limit is 0 or less, no top clause is written. The filter num > 0 then returns
			// every matching row.
			string top = limit > 0 ? $"top {limit}" : "";
			// Here top ends the page instead of LIMIT. For example, limit 10 and start 3 take the
			// first 10 rows whose num is above 20.
			return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_PERMISSION_DEPENDENT}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";  
		}
		#endregion

		/// <summary>
        /// 复制当前对象到一个新对象
        /// </summary>
		public SecurityPermissionDependentEntity Clone()
		{
			// GetInstance carries the provider over, and CopyFrom(this) then copies all eight
			// columns, including the audit fields.
			SecurityPermissionDependentEntity _entity = GetInstance(ProviderName);
			_entity.CopyFrom(this);
			return _entity;
		}
	}
#pragma warning restore
}
