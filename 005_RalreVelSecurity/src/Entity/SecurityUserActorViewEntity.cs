/*
 * Maps one row of security_user_actor_view, which adds local names and a mobile number to a
 * user/actor pair, and builds the SQL text used to read the view. It follows the same pattern as
 * the table entities. GetInstance stores a provider name, and each SQL override sends the request
 * to a MySQL or SQL Server builder based on that name. CopyFrom and Clone move the five column
 * values between instances. The class derives from ViewEntityBase, not a keyed EntityBase, and has
 * no audit columns.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Authorization;

namespace RalreVel.Security.Entity
{
	/// <summary>
	/// 安全用户角色视图
	/// </summary>
	[TypeScript]
	[Table("security_user_actor_view")]
	public class SecurityUserActorViewEntity : ViewEntityBase
	{
		#region 构造函数

		/// <summary>
		/// 构造函数
		/// </summary>
		public SecurityUserActorViewEntity()
			: base()
		{
		}

		#endregion 构造函数

		/// <summary>
		/// Property names of the view's columns, kept apart from the DB_ column names below.
		/// </summary>
		public const string USER_NAME="UserName";
		public const string USER_LOCAL_NAME="UserLocalName";
		public const string USER_MOBILE="UserMobile";
		public const string ACTOR_NAME="ActorName";
		public const string ACTOR_LOCAL_NAME="ActorLocalName";
		
		/// <summary>
		/// SecurityUserActorView
		/// </summary>
		public const string DB_NAME_SECURITY_USER_ACTOR_VIEW="security_user_actor_view";
		
		/// <summary>
		/// Column list used in the paging SQL and in the sort-column check. It must list the same
		/// columns, in the same order, as the literal selects in GetSelectFromByMySql and
		/// GetSelectFromByBySqlServer.
		/// </summary>
		public const string DB_NAME_FIELDS = "user_name,user_local_name,user_mobile,actor_name,actor_local_name";
		/// <summary>
		/// UserName
		/// </summary>
		public const string DB_USER_NAME="user_name";
		/// <summary>
		/// UserLocalName
		/// </summary>
		public const string DB_USER_LOCAL_NAME="user_local_name";
		/// <summary>
		/// UserMobile
		/// </summary>
		public const string DB_USER_MOBILE="user_mobile";
		/// <summary>
		/// ActorName
		/// </summary>
		public const string DB_ACTOR_NAME="actor_name";
		/// <summary>
		/// ActorLocalName
		/// </summary>
		public const string DB_ACTOR_LOCAL_NAME="actor_local_name";
		

		
		#region 属性定义
		/// <summary>
		/// UserName
		/// </summary>
		[Column("user_name")]
		public string UserName {get;set;}
		/// <summary>
		/// UserLocalName
		/// </summary>
		[Column("user_local_name")]
		public string UserLocalName {get;set;}
		/// <summary>
		/// UserMobile
		/// </summary>
		[Column("user_mobile")]
		public string UserMobile {get;set;}
		/// <summary>
		/// ActorName
		/// </summary>
		[Column("actor_name")]
		public string ActorName {get;set;}
		/// <summary>
		/// ActorLocalName
		/// </summary>
		[Column("actor_local_name")]
		public string ActorLocalName {get;set;}
		
/// <summary>
/// Set only through GetInstance. An instance built with the parameterless constructor has null
/// here, and the SQL overrides then fail at Contains with NullReferenceException.
/// </summary>
private string ProviderName { get; set; }
		
		#endregion
		
		/// <summary>
		/// Records which dialect the SQL builders will produce; Clone calls it to keep that choice.
		/// </summary>
		public static  SecurityUserActorViewEntity GetInstance(string providerName)
		{
		    var x=new SecurityUserActorViewEntity();
			x.ProviderName=providerName;
			return x;
		}

		#region 复制数据

		/// <summary>
		/// 复制数据
		/// </summary>
		/// <param name="source">源数据</param>
		public virtual void CopyFrom(SecurityUserActorViewEntity source)
		{
			this.CopyFrom(source, true);
		}

		/// <summary>
		/// 复制数据
		/// </summary>
		/// <param name="source">源数据</param>
		/// <param name="includeSystemFields">是否包含系统字段数据</param>
		public virtual void CopyFrom(SecurityUserActorViewEntity source, bool includeSystemFields)
		{
		    // A null source throws before any assignment, so the target is never partly
		    // overwritten.
		    if(source == null)
            {
                throw new System.NullReferenceException("Source entity is null.");
            }

			this.UserName=source.UserName;
			this.UserLocalName=source.UserLocalName;
			this.UserMobile=source.UserMobile;
			this.ActorName=source.ActorName;
			this.ActorLocalName=source.ActorLocalName;

			// The view has no audit columns, so this branch is empty and includeSystemFields has
			// no effect. Both overloads copy the same five values.
			if (includeSystemFields)
			{
			}
		}

		#endregion
		
		#region 获取SQL SELECT FROM
		
		public override string GetSelectFrom()
        {
			 // The match is case-sensitive, and "MySql" wins when both markers appear. Any other
			 // provider name throws NotSupportedException.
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
            return @" select user_name,user_local_name,user_mobile,actor_name,actor_local_name from security_user_actor_view   ";
        }

        public string GetSelectFromByBySqlServer()
        {
            // Only the with(nolock) hint differs from the MySQL text.
            return @" select user_name,user_local_name,user_mobile,actor_name,actor_local_name from security_user_actor_view  with(nolock) ";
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
            // where 1=1 keeps the statement valid for an empty or null sqlWhere, so any filter
            // passed in needs a leading "and".
            return @" select count(*) from security_user_actor_view  where 1=1 " + sqlWhere;
        }

        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return @" select count(*) from security_user_actor_view  with(nolock) where 1=1 " + sqlWhere;
        }
		#endregion
		
		#region 获取分页SQL FROM

		/// <summary>
		/// limit is the page size and start is the 1-based page number. sqlWhere reaches the inner
		/// query of both builders unchanged.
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
            // Any value other than a trimmed, lower-case "desc" becomes asc, including null and
            // "DESC".
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc")
                orderbytag = "asc";
            // The sort column passes when it occurs as a substring of DB_NAME_FIELDS, as
            // "actor_local_name" does; null or unmatched values sort by user_name.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby))
                orderby = DB_USER_NAME;

            // Number of rows on earlier pages. For example, limit 5 and start 1 give 0, so the
            // page holds num 1 to 5 and LIMIT 5 stops there.
            int skip = limit * (start - 1);

            return $@" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_USER_ACTOR_VIEW}  where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }

        public string GetSelectTopFromBySqlServer(int limit,int start,string orderby,string orderbytag,string sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc")
                orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby))
                orderby = DB_USER_NAME;

            // A limit of 0 or less omits top, and num > 0 then lets every filtered row through
            // when start is 1 or more.
            string top= (limit > 0) ? $"top {limit}" : "";

            return $@" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_USER_ACTOR_VIEW}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }
		#endregion
		#region 克隆

		public SecurityUserActorViewEntity Clone()
		{
			// The copy gets its ProviderName from GetInstance, because CopyFrom copies only column
			// values.
			var x=GetInstance(ProviderName);
			x.CopyFrom(this);
			return x;
		}
		#endregion
	}
}
