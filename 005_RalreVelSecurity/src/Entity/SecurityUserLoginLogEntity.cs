/*
 * Maps a row of the security_user_login_log table, keyed by LoginLogId, which the database
 * generates as an identity value, and builds select, count and paged SQL text for that table. The
 * provider name given to GetInstance decides whether MySQL or SQL Server text is returned, and any
 * other name raises NotSupportedException. DB_NAME_FIELDS supplies the select list for paging and
 * the allowed sort columns, with login_log_id as the default sort column. CopyFrom and Clone copy
 * values between instances, and the created/updated audit fields are optional.
 */
using RalreVel.Core.Authorization;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;

namespace RalreVel.Security.Entity
{
    /// <summary>
    /// 用户登录日志 实体映射类。
    /// </summary>
    [TypeScript]
    [Table("security_user_login_log")]
public class SecurityUserLoginLogEntity : RalreVel.Core.DatabaseAccessor.Entity.ViewEntityBase   
{

	

        #region 字段名定义
        
        public const string CREATED_DATETIME = "CreatedDatetime";
                
        public const string CREATED_BY = "CreatedBy";
                
        public const string UPDATED_DATETIME = "UpdatedDatetime";
                
        public const string UPDATED_BY = "UpdatedBy";
                
        public const string LOGIN_LOG_ID = "LoginLogId";
                
        public const string USER_NAME = "UserName";
                
        public const string AGENT_USER_NAME = "AgentUserName";
                
        public const string IP_ADDRESS = "IpAddress";
                
        #endregion


		#region 数据库字段名定义

        public const string DB_NAME_SECURITY_USER_LOGIN_LOG = "security_user_login_log";

        /// <summary>
        /// The paged builders split this string on ',' to check orderby, so it has to list exactly
        /// the column names, without spaces, in the same order as the literal select strings.
        /// </summary>
        public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,login_log_id,user_name,agent_user_name,ip_address";
        
        public const string DB_CREATED_DATETIME = "created_datetime";
                
        public const string DB_CREATED_BY = "created_by";
                
        public const string DB_UPDATED_DATETIME = "updated_datetime";
                
        public const string DB_UPDATED_BY = "updated_by";
                
        public const string DB_LOGIN_LOG_ID = "login_log_id";
                
        public const string DB_USER_NAME = "user_name";
                
        public const string DB_AGENT_USER_NAME = "agent_user_name";
                
        public const string DB_IP_ADDRESS = "ip_address";
                
        #endregion


		#region 构造方法
        /// <summary>
        /// ProviderName stays unset here; only GetInstance assigns it, and the Get* dispatchers
        /// need it.
        /// </summary>
        public SecurityUserLoginLogEntity(){	}
		#endregion
		
		#region 属性
        /// <summary>
        /// 创建时间
        /// </summary>
        [Column("created_datetime")]  
        public DateTime CreatedDatetime { get; set; }
                
        /// <summary>
        /// 创建者
        /// </summary>
        [Column("created_by")]  
        public string CreatedBy { get; set; }
                
        /// <summary>
        /// 更新时间
        /// </summary>
        [Column("updated_datetime")]  
        public DateTime UpdatedDatetime { get; set; }
                
        /// <summary>
        /// 更新者
        /// </summary>
        [Column("updated_by")]  
        public string UpdatedBy { get; set; }
                
        /// <summary>
        /// 日志ID
        /// </summary>
        [Key]  
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Column("login_log_id")]  
        public long LoginLogId { get; set; }
                
        /// <summary>
        /// USER_NAME
        /// </summary>
        [Column("user_name")]  
        public string UserName { get; set; }
                
        /// <summary>
        /// AGENT_USER_NAME
        /// </summary>
        [Column("agent_user_name")]  
        public string AgentUserName { get; set; }
                
        /// <summary>
        /// IP_ADDRESS
        /// </summary>
        [Column("ip_address")]  
        public string IpAddress { get; set; }
                
		#endregion
		
		#region 方法

        /// <summary>
        /// Only GetInstance sets this, and CopyFrom leaves it alone, so a copy target keeps its own
        /// provider name.
        /// </summary>
        private String ProviderName { get; set; }

        public static SecurityUserLoginLogEntity GetInstance(String providerName)
        {
            return new SecurityUserLoginLogEntity { ProviderName = providerName };
        }
        public virtual void CopyFrom(SecurityUserLoginLogEntity source)
        {
            // true includes the created/updated audit fields; Clone goes through this overload.
            CopyFrom(source, true);
        }
        /// <summary>
        /// Copies every other column, LoginLogId included, before the optional block of audit
        /// fields.
        /// </summary>
        public virtual void CopyFrom(SecurityUserLoginLogEntity source, bool includeSystemFields)
        {
            // Thrown before any assignment, so a null source leaves the target unchanged.
            if (source == null)
            {
                throw new System.NullReferenceException("Source entity is null.");
            }
                
            // The identity key is copied too, so the target ends up holding the source's generated
            // id instead of its own.
            LoginLogId = source.LoginLogId;
            UserName = source.UserName;
            AgentUserName = source.AgentUserName;
            IpAddress = source.IpAddress;
            // With false, the target keeps its own audit values and takes only the id, user, agent
            // user and IP address.
            if (includeSystemFields)
            {
                CreatedDatetime = source.CreatedDatetime;
                CreatedBy = source.CreatedBy;
                UpdatedDatetime = source.UpdatedDatetime;
                UpdatedBy = source.UpdatedBy;
            }
        }
        public override string GetSelectFrom()
        {
            // The test is case-sensitive and checks "MySql" before "SqlServer", so a name
            // containing both words produces MySQL text.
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
            return @" select created_datetime,created_by,updated_datetime,updated_by,login_log_id,user_name,agent_user_name,ip_address from security_user_login_log   ";
        }

        public string GetSelectFromByBySqlServer()
        {
            // The only difference from the MySQL text is the with(nolock) table hint.
            return @" select created_datetime,created_by,updated_datetime,updated_by,login_log_id,user_name,agent_user_name,ip_address from security_user_login_log  with(nolock) ";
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
            // sqlWhere is appended after "where 1=1", so it should be empty or start with a
            // connector such as " and ".
            return $" select count(*) from security_user_login_log   where 1=1 {sqlWhere}";
        }

        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return $" select count(*) from security_user_login_log  with(nolock) where 1=1 {sqlWhere}";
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
            // Any sort direction other than the exact text "desc" after trimming becomes "asc".
            if (String.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // An orderby that is not an exact listed column name, for example "LoginLogId", falls
            // back to login_log_id.
            if (String.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0) orderby = DB_LOGIN_LOG_ID;
            // With limit 50 and start 2, skip is 50, so the query returns rows numbered 51 to 100.
            int skip = limit * (start - 1);
            // Rows are numbered after filtering and in the requested order, then the outer query
            // keeps those past skip, sorted by that number; num itself is not returned.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_USER_LOGIN_LOG}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }

        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (String.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if (String.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0) orderby = DB_LOGIN_LOG_ID;
            // With limit 0, TOP is dropped and the offset is 0, so all matching rows are returned.
            string top = limit > 0 ? $"top {limit}" : "";
            // The offset is computed inline as limit*(start-1), the same value the MySQL variant
            // stores in skip.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_USER_LOGIN_LOG}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit*(start-1)} order by num";
        }
        /// <summary>
        /// The clone keeps ProviderName, so it can dispatch the Get* select builders.
        /// </summary>
        public SecurityUserLoginLogEntity Clone()
        {
            // The clone keeps the provider name, and the one-argument CopyFrom then copies every
            // mapped column, the identity id and the audit fields included.
            SecurityUserLoginLogEntity x = GetInstance(ProviderName);
            x.CopyFrom(this);
            return x;
        }
        #endregion
    }
}
