/*
 * Maps one row of security_user_delegated_permission and builds the SQL text used to read it. Each
 * row holds a user name, a delegating user, a permission name, start and end datetimes, and four
 * audit columns. GetInstance stores a provider name, which GetSelectFrom, GetSelectCountFrom and
 * GetSelectTopFrom test for "MySql" and then "SqlServer" to choose a dialect builder; other names
 * throw NotSupportedException. The builders share one pattern: a fixed where 1=1 followed by a
 * caller-supplied filter, and paging through row_number() with LIMIT or top. CopyFrom copies the
 * business columns and, optionally, the audit columns; Clone builds a full copy that keeps the
 * provider name.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Authorization;

namespace RalreVel.Security.Entity
{
	/// <summary>
	/// securityuserdelegatedpermission表的实体类
	/// </summary>
	[TypeScript]
	[Table("security_user_delegated_permission")]
	public class SecurityUserDelegatedPermissionEntity : EntityBase<SecurityUserDelegatedPermissionEntityKey>
	{
		#region 构造函数

		/// <summary>
		/// 构造函数
		/// </summary>
		public SecurityUserDelegatedPermissionEntity()
			: base()
		{
		}

		#endregion 构造函数

		/// <summary>
		/// Property-name constants; the DB_ constants below give the column names.
		/// </summary>
		public const string CREATED_DATETIME="CreatedDatetime";
		public const string CREATED_BY="CreatedBy";
		public const string UPDATED_DATETIME="UpdatedDatetime";
		public const string UPDATED_BY="UpdatedBy";
		public const string USER_NAME="UserName";
		public const string DELEGATED_BY_USER="DelegatedByUser";
		public const string PERMISSION_NAME="PermissionName";
		public const string START_DATETIME="StartDatetime";
		public const string END_DATETIME="EndDatetime";
		
		/// <summary>
		/// SecurityUserDelegatedPermission
		/// </summary>
		public const string DB_NAME_SECURITY_USER_DELEGATED_PERMISSION="security_user_delegated_permission";
		
		/// <summary>
		/// Nine columns in the same order as the literal select lists in GetSelectFromByMySql and
		/// GetSelectFromByBySqlServer; the sort-column check and the paging SQL read from this
		/// string.
		/// </summary>
		public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,user_name,delegated_by_user,permission_name,start_datetime,end_datetime";
		/// <summary>
		/// CreatedDatetime
		/// </summary>
		public const string DB_CREATED_DATETIME="created_datetime";
		/// <summary>
		/// CreatedBy
		/// </summary>
		public const string DB_CREATED_BY="created_by";
		/// <summary>
		/// UpdatedDatetime
		/// </summary>
		public const string DB_UPDATED_DATETIME="updated_datetime";
		/// <summary>
		/// UpdatedBy
		/// </summary>
		public const string DB_UPDATED_BY="updated_by";
		/// <summary>
		/// UserName
		/// </summary>
		public const string DB_USER_NAME="user_name";
		/// <summary>
		/// DelegatedByUser
		/// </summary>
		public const string DB_DELEGATED_BY_USER="delegated_by_user";
		/// <summary>
		/// PermissionName
		/// </summary>
		public const string DB_PERMISSION_NAME="permission_name";
		/// <summary>
		/// StartDatetime
		/// </summary>
		public const string DB_START_DATETIME="start_datetime";
		/// <summary>
		/// EndDatetime
		/// </summary>
		public const string DB_END_DATETIME="end_datetime";
		

		
		#region 属性定义
		/// <summary>
		/// CreatedDatetime
		/// </summary>
		[Column("created_datetime")]
		public DateTime CreatedDatetime {get;set;}
		/// <summary>
		/// CreatedBy
		/// </summary>
		[Column("created_by")]
		public string CreatedBy {get;set;}
		/// <summary>
		/// UpdatedDatetime
		/// </summary>
		[Column("updated_datetime")]
		public DateTime UpdatedDatetime {get;set;}
		/// <summary>
		/// UpdatedBy
		/// </summary>
		[Column("updated_by")]
		public string UpdatedBy {get;set;}
		/// <summary>
		/// UserName
		/// </summary>
		[Column("user_name")]
		public string UserName {get;set;}
		/// <summary>
		/// DelegatedByUser
		/// </summary>
		[Column("delegated_by_user")]
		public string DelegatedByUser {get;set;}
		/// <summary>
		/// PermissionName
		/// </summary>
		[Column("permission_name")]
		public string PermissionName {get;set;}
		/// <summary>
		/// StartDatetime
		/// </summary>
		[Column("start_datetime")]
		public DateTime StartDatetime {get;set;}
		/// <summary>
		/// EndDatetime
		/// </summary>
		[Column("end_datetime")]
		public DateTime EndDatetime {get;set;}
		
/// <summary>
/// Null unless the instance came from GetInstance, in which case every SQL override throws
/// NullReferenceException when it calls Contains.
/// </summary>
private string ProviderName { get; set; }
		
		#endregion
		
		/// <summary>
		/// The SQL builders need the provider name stored here, so instances used for SQL must be
		/// created through this method.
		/// </summary>
		public static  SecurityUserDelegatedPermissionEntity GetInstance(string providerName)
		{
		    var x=new SecurityUserDelegatedPermissionEntity();
			x.ProviderName=providerName;
			return x;
		}

		#region 复制数据

		/// <summary>
		/// 复制数据
		/// </summary>
		/// <param name="source">源数据</param>
		public virtual void CopyFrom(SecurityUserDelegatedPermissionEntity source)
		{
			// Passes true, so audit fields are copied along with the business fields.
			this.CopyFrom(source, true);
		}

		/// <summary>
		/// 复制数据
		/// </summary>
		/// <param name="source">源数据</param>
		/// <param name="includeSystemFields">是否包含系统字段数据</param>
		public virtual void CopyFrom(SecurityUserDelegatedPermissionEntity source, bool includeSystemFields)
		{
		    // A null source throws NullReferenceException before any field changes.
		    if(source == null)
            {
                throw new System.NullReferenceException("Source entity is null.");
            }

			this.UserName=source.UserName;
			this.DelegatedByUser=source.DelegatedByUser;
			this.PermissionName=source.PermissionName;
			this.StartDatetime=source.StartDatetime;
			this.EndDatetime=source.EndDatetime;

			// The five business fields, including both datetimes, are always copied. The audit
			// fields are copied only when this flag is true, and ProviderName never is.
			// StartDatetime and EndDatetime are non-nullable DateTime, so an unset source value
			// copies as DateTime.MinValue.
			if (includeSystemFields)
			{
				this.CreatedDatetime=source.CreatedDatetime;
				this.CreatedBy=source.CreatedBy;
				this.UpdatedDatetime=source.UpdatedDatetime;
				this.UpdatedBy=source.UpdatedBy;
			}
		}

		#endregion
		
		#region 获取SQL SELECT FROM
		
		public override string GetSelectFrom()
        {
			 // Ordinal, case-sensitive matching with MySql tested first. For example, "SqlServer"
			 // selects the with(nolock) builders, while "sqlserver" throws.
			 if(ProviderName.Contains("MySql"))
			        {
			            return this.GetSelectFromByMySql();
			        }
			else if(ProviderName.Contains("SqlServer"))
			        {
			            return this.GetSelectFromByBySqlServer();
			        }
			else 
			{
			    throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
			}
        }

public string GetSelectFromByMySql()
        {
            return @" select created_datetime,created_by,updated_datetime,updated_by,user_name,delegated_by_user,permission_name,start_datetime,end_datetime from security_user_delegated_permission   ";
        }

        public string GetSelectFromByBySqlServer()
        {
            // Same nine columns with SQL Server's with(nolock) hint added.
            return @" select created_datetime,created_by,updated_datetime,updated_by,user_name,delegated_by_user,permission_name,start_datetime,end_datetime from security_user_delegated_permission  with(nolock) ";
        }
		#endregion
		
		#region 获取SQL Count FROM

		public override string GetSelectCountFrom(string sqlWhere)
		{
		    if(ProviderName.Contains("MySql"))
		    {
		        return this.GetSelectCountFromByMySql(sqlWhere);
		    }
			else if(ProviderName.Contains("SqlServer"))
			        {
			            return this.GetSelectCountFromBySqlServer(sqlWhere);
			        }
			else 
			{
			    throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
			}
		}


		public string GetSelectCountFromByMySql(string sqlWhere)
        {
            // where 1=1 lets sqlWhere be empty or null, because null adds nothing when
            // concatenated. A real filter must begin with "and".
            return @" select count(*) from security_user_delegated_permission  where 1=1 " + sqlWhere;
        }

        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return @" select count(*) from security_user_delegated_permission  with(nolock) where 1=1 " + sqlWhere;
        }
		#endregion
		
		#region 获取分页SQL FROM

		/// <summary>
		/// limit is the page size and start is the 1-based page number; both are passed unchanged,
		/// along with the sort and filter strings.
		/// </summary>
		public override string GetSelectTopFrom(int limit,int start,string orderby,string orderbytag,string sqlWhere)
		{
		    if(ProviderName.Contains("MySql"))
		    {
		        return this.GetSelectTopFromByMySql(limit,start,orderby,orderbytag,sqlWhere);
		    }
			else if(ProviderName.Contains("SqlServer"))
			        {
			            return this.GetSelectTopFromBySqlServer(limit,start,orderby,orderbytag,sqlWhere);
			        }
			else 
			{
			    throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
			}
		}

		public string GetSelectTopFromByMySql(int limit,int start,string orderby,string orderbytag,string sqlWhere)
        {
            // Only a value that trims to lower-case "desc" gives a descending sort; anything else,
            // null included, becomes asc.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc")
                orderbytag = "asc";
            // Even for this table, the fallback sort is user_name. A requested column is kept only
            // if it occurs as a substring of DB_NAME_FIELDS, as "end_datetime" does.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby))
                orderby = DB_USER_NAME;

            // For example, limit 10 and start 1 give skip 0, so the first ten rows are returned;
            // start 4 gives 30, so num 31 to 40 are returned.
            int skip = limit * (start - 1);

            // The outer order by num keeps the window order, and LIMIT cuts the page after the
            // skipped rows.
            return $@" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_USER_DELEGATED_PERMISSION}  where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }

        public string GetSelectTopFromBySqlServer(int limit,int start,string orderby,string orderbytag,string sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc")
                orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby))
                orderby = DB_USER_NAME;

            // With limit 0 or less, top is left out and the num filter becomes num > 0, returning
            // all filtered rows when start is 1 or more.
            string top= (limit > 0) ? $"top {limit}" : "";

            // The inline product matches skip in the MySQL builder. For example, limit 25 and
            // start 2 keep num above 25, and top 25 ends the page at 50.
            return $@" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_USER_DELEGATED_PERMISSION} with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }
		#endregion
		#region 克隆

		public SecurityUserDelegatedPermissionEntity Clone()
		{
			// Creating the copy through GetInstance keeps ProviderName, and the one-argument
			// CopyFrom copies all nine mapped columns.
			var x=GetInstance(ProviderName);
			x.CopyFrom(this);
			return x;
		}
		#endregion
	}
}
