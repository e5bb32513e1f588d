/*
 * Represents one row of the security_permission table, keyed by permission name, and produces
 * provider-specific SQL for reading it. A provider name given to GetInstance decides whether the
 * SQL methods return MySQL or SQL Server text; any other name makes them throw. The paged query
 * numbers rows with row_number() over a caller-chosen or default sort and then takes one page.
 * CopyFrom and Clone move the four data fields and, optionally, the four audit fields between
 * instances.
 */
using System;
using System.Data.Common;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Authorization;
namespace RalreVel.Security.Entity 
{
#pragma warning disable
    [TypeScript]
    [Table("security_permission")]
    public class SecurityPermissionEntity : ViewEntityBase
    {
        public SecurityPermissionEntity() 
        {

        }

        #region Property，filed

        public const string CREATED_DATETIME = "CreatedDatetime";
        public const string CREATED_BY = "CreatedBy";
        public const string UPDATED_DATETIME = "UpdatedDatetime";
        public const string UPDATED_BY = "UpdatedBy";
        public const string PERMISSION_NAME = "PermissionName";
        public const string DEPENDENT = "Dependent";
        public const string DESCRIPTION = "Description";
        public const string DELEGATE_INDC = "DelegateIndc";

        public const string DB_NAME_SECURITY_PERMISSION = "security_permission";
        public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,permission_name,dependent,description,delegate_indc";

        public const string DB_CREATED_DATETIME = "created_datetime";
        public const string DB_CREATED_BY = "created_by";
        public const string DB_UPDATED_DATETIME = "updated_datetime";
        public const string DB_UPDATED_BY = "updated_by";
        public const string DB_PERMISSION_NAME = "permission_name";
        public const string DB_DEPENDENT = "dependent";
        public const string DB_DESCRIPTION = "description";
        public const string DB_DELEGATE_INDC = "delegate_indc";

        [Column("created_datetime")]
		public DateTime CreatedDatetime { get; set; }
	
        [Column("created_by")]
		public string CreatedBy { get; set; }
	
        [Column("updated_datetime")]
		public DateTime UpdatedDatetime { get; set; }
	
        [Column("updated_by")]
		public string UpdatedBy { get; set; }
	
        /// <summary>
        /// PermissionName is the key column, and permission_name is also the fallback sort column
        /// in both paging methods.
        /// </summary>
        [Key]
        [Column("permission_name")]
		public string PermissionName { get; set; }
	
        [Column("dependent")]
		public string Dependent { get; set; }
	
        [Column("description")]
		public string Description { get; set; }
	
        [Column("delegate_indc")]
		public string DelegateIndc { get; set; }
		#endregion
	
		/// <summary>
		/// Only GetInstance sets this, and Clone passes it on. On an instance made with new it
		/// stays null, so the Contains tests in the SQL methods throw NullReferenceException.
		/// </summary>
		private string ProviderName { get; set; }

		public static SecurityPermissionEntity GetInstance(string providerName)
		{
			 return new SecurityPermissionEntity() { ProviderName = providerName };
		}

		#region IDbFactory 实体基本方法, 提供DataRow转实体对象方法
		
		public virtual void CopyFrom(SecurityPermissionEntity source)
		{
			// Performs a full copy, the same as passing includeSystemFields as true.
			CopyFrom(source, true);
		}
		/// <summary>
		/// 根据参数指定复制指定对象所有或部分属性
		/// </summary>
		/// <param name="source">源实体</param>
		/// <param name="includeSystemFields">是否包含属性CreatedDatetime, CreatedBay</param>
		public virtual void CopyFrom(SecurityPermissionEntity source, bool includeSystemFields)
		{
			if (source == null)
			{
				throw new NullReferenceException("Source entity is null.");
			}
		        this.PermissionName = source.PermissionName;
		        this.Dependent = source.Dependent;
		        this.Description = source.Description;
		        this.DelegateIndc = source.DelegateIndc;
			// Passing false copies only permission_name, dependent, description and delegate_indc,
			// and leaves this instance's audit stamps unchanged.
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
			// Dispatches on a case-sensitive substring of the provider name. MySql wins when both
			// words appear, and a name with neither word raises NotSupportedException.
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
            return " select created_datetime,created_by,updated_datetime,updated_by,permission_name,dependent,description,delegate_indc from security_permission   ";
		}

		public string GetSelectFromByBySqlServer()
		{
            return " select created_datetime,created_by,updated_datetime,updated_by,permission_name,dependent,description,delegate_indc from security_permission  with(nolock) ";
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
            // Because 1=1 is always true, an empty sqlWhere counts the whole table. A non-empty
            // sqlWhere is joined straight after it and so needs a leading and.
            return " select count(*) from security_permission   where 1=1 " + sqlWhere;
		}

		public string GetSelectCountFromBySqlServer(string sqlWhere)
		{
            return " select count(*) from security_permission  with(nolock) where 1=1 " + sqlWhere;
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
			// The sort direction becomes asc unless the trimmed tag is exactly desc; the check is
			// case-sensitive.
			if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
			// An unknown or empty sort column becomes permission_name. The lookup is a substring
			// match against the column list.
			if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_PERMISSION_NAME;
			// Pages start at 1. With limit 25 and start 2, skip is 25 and the query returns rows
			// 26 to 50.
			int skip = limit * (start - 1);
			return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_PERMISSION}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";  
		}

		public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
		{
			if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
			if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_PERMISSION_NAME;
			// A limit of 0 or less leaves out top, and num > 0 then lets every matching row
			// through.
			string top = limit > 0 ? $"top {limit}" : "";
			// Page size comes from top rather than LIMIT. With limit 25 and start 2, this selects
			// the top 25 rows with num above 25.
			return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_PERMISSION}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";  
		}
		#endregion

		public SecurityPermissionEntity Clone()
		{
			// The new instance gets the same provider, then a full copy that includes the audit
			// columns.
			SecurityPermissionEntity _entity = GetInstance(ProviderName);
			_entity.CopyFrom(this);
			return _entity;
		}


		
	}
#pragma warning restore
}
