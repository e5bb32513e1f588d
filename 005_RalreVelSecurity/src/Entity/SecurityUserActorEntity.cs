/*
 * Maps one row of security_user_actor, which pairs a user name with an actor name and carries four
 * audit columns, and builds the SQL text used to read that table. GetInstance records a provider
 * name. GetSelectFrom, GetSelectCountFrom and GetSelectTopFrom test that name for "MySql" and then
 * "SqlServer", call the matching dialect method, and throw NotSupportedException for anything
 * else. The two dialects differ only in SQL Server's with(nolock) hint and in how a page is cut:
 * LIMIT for MySQL, top for SQL Server. CopyFrom and Clone move column values between instances,
 * and Clone keeps the provider name.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Authorization;

namespace RalreVel.Security.Entity
{
	/// <summary>
	/// securityuseractor表的实体类
	/// </summary>
	[TypeScript]
	[Table("security_user_actor")]
	public class SecurityUserActorEntity : EntityBase<SecurityUserActorEntityKey>
	{
		#region 构造函数

		/// <summary>
		/// 构造函数
		/// </summary>
		public SecurityUserActorEntity()
			: base()
		{
		}

		#endregion 构造函数

		/// <summary>
		/// Property names of the mapped columns, kept apart from the DB_ column-name constants
		/// further down.
		/// </summary>
		public const string CREATED_DATETIME="CreatedDatetime";
		public const string CREATED_BY="CreatedBy";
		public const string UPDATED_DATETIME="UpdatedDatetime";
		public const string UPDATED_BY="UpdatedBy";
		public const string USER_NAME="UserName";
		public const string ACTOR_NAME="ActorName";
		
		/// <summary>
		/// SecurityUserActor
		/// </summary>
		public const string DB_NAME_SECURITY_USER_ACTOR="security_user_actor";
		
		/// <summary>
		/// Column list used in the paging SQL and to check the sort column. Its order matches the
		/// literal select lists in GetSelectFromByMySql and GetSelectFromByBySqlServer, so adding a
		/// column means editing all three.
		/// </summary>
		public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,user_name,actor_name";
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
		/// ActorName
		/// </summary>
		public const string DB_ACTOR_NAME="actor_name";
		

		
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
		/// ActorName
		/// </summary>
		[Column("actor_name")]
		public string ActorName {get;set;}
		
/// <summary>
/// Dialect selector, set only by GetInstance. With the parameterless constructor it stays null, and
/// each Get...From override then throws NullReferenceException at its Contains call.
/// </summary>
private string ProviderName { get; set; }
		
		#endregion
		
		/// <summary>
		/// Instances meant to build SQL must come from here, so that the dispatch methods have a
		/// provider name to test.
		/// </summary>
		public static  SecurityUserActorEntity GetInstance(string providerName)
		{
		    var x=new SecurityUserActorEntity();
			x.ProviderName=providerName;
			return x;
		}

		#region 复制数据

		/// <summary>
		/// 复制数据
		/// </summary>
		/// <param name="source">源数据</param>
		public virtual void CopyFrom(SecurityUserActorEntity source)
		{
			this.CopyFrom(source, true);
		}

		/// <summary>
		/// 复制数据
		/// </summary>
		/// <param name="source">源数据</param>
		/// <param name="includeSystemFields">是否包含系统字段数据</param>
		public virtual void CopyFrom(SecurityUserActorEntity source, bool includeSystemFields)
		{
		    // A null source throws before any field is written, so the target is left untouched.
		    if(source == null)
            {
                throw new System.NullReferenceException("Source entity is null.");
            }

			this.UserName=source.UserName;
			this.ActorName=source.ActorName;

			// With false, only UserName and ActorName are copied and the target keeps its own
			// created/updated values. Neither path copies ProviderName.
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
			 // string.Contains is ordinal and case-sensitive, so a lower-case "mysql" reaches the
			 // exception. A name containing both markers goes to MySQL because it is tested first.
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
            return @" select created_datetime,created_by,updated_datetime,updated_by,user_name,actor_name from security_user_actor   ";
        }

        public string GetSelectFromByBySqlServer()
        {
            // Same statement plus the with(nolock) table hint, which only SQL Server accepts.
            return @" select created_datetime,created_by,updated_datetime,updated_by,user_name,actor_name from security_user_actor  with(nolock) ";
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
            // The fixed 1=1 keeps the SQL valid when sqlWhere is empty or null, because
            // concatenating null adds nothing. Any filter passed in must therefore start with its
            // own connector, such as "and ...".
            return @" select count(*) from security_user_actor  where 1=1 " + sqlWhere;
        }

        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return @" select count(*) from security_user_actor  with(nolock) where 1=1 " + sqlWhere;
        }
		#endregion
		
		#region 获取分页SQL FROM

		/// <summary>
		/// start is a 1-based page number and limit is the page size. Both builders number the
		/// filtered rows with row_number() in an inner query, then keep the rows after the skipped
		/// pages.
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
            // Only a value that trims to exactly "desc" in lower case sorts descending. Null,
            // empty, "DESC" and everything else become asc.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc")
                orderbytag = "asc";
            // The requested column is accepted when it appears anywhere in DB_NAME_FIELDS as a
            // substring; otherwise the sort falls back to user_name.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby))
                orderby = DB_USER_NAME;

            // Counts the rows on earlier pages. For example, limit 10 and start 3 give skip 20, so
            // the page holds num 21 to 30.
            int skip = limit * (start - 1);

            return $@" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_USER_ACTOR}  where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }

        public string GetSelectTopFromBySqlServer(int limit,int start,string orderby,string orderbytag,string sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc")
                orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby))
                orderby = DB_USER_NAME;

            string top= (limit > 0) ? $"top {limit}" : "";

            // When limit is 0 or below, top is dropped and the filter becomes num > 0 (for start
            // of 1 or more), so every matching row is returned.
            return $@" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_USER_ACTOR}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }
		#endregion
		#region 克隆

		public SecurityUserActorEntity Clone()
		{
			// GetInstance carries ProviderName over, since CopyFrom never copies it. The
			// one-argument CopyFrom includes the audit fields, so every mapped column is copied.
			var x=GetInstance(ProviderName);
			x.CopyFrom(this);
			return x;
		}
		#endregion
	}
}
