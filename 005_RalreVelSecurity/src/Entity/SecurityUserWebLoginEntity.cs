/*
 * Maps one row of security_user_web_login, which records a session id, user name, client IP and
 * user agent, login and logout times, and a refresh token with the time it was last refreshed. It
 * also produces SQL text to read that table. GetInstance fixes the provider name, and the three
 * public query methods branch on it to MySQL or SQL Server strings that share one column list.
 * CopyFrom and Clone move all eight values between instances. There are no created/updated audit
 * columns, and paging defaults to ordering by session_id.
 */
using System;
using System.Security.Principal;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;

namespace RalreVel.Security.Entity
{
    /// <summary>
    /// SecurityUserWebLoginEntity
    /// </summary>
    [TypeScript]
    [Table("security_user_web_login")]
    public class SecurityUserWebLoginEntity : EntityBase<SecurityUserWebLoginEntityKey>
    {
        #region builder region

        /// <summary>
        /// 会话主键
        /// </summary>
        public const string SESSION_ID = "SessionId";

        /// <summary>
        /// 用户名
        /// </summary>
        public const string USERNAME = "Username";

        /// <summary>
        /// 登录IP
        /// </summary>
        public const string HOST_IP = "HostIp";

        /// <summary>
        /// 登录用户代理
        /// </summary>
        public const string HOST_USER_AGENT = "HostUserAgent";

        /// <summary>
        /// 登录时间
        /// </summary>
        public const string LOGIN_TIME = "LoginTime";

        /// <summary>
        /// 注销登录时间
        /// </summary>
        public const string LOGOUT_TIME = "LogoutTime";

        /// <summary>
        /// 令牌
        /// </summary>
        public const string REFRESH_TOKEN = "RefreshToken";

        /// <summary>
        /// 令牌更新时间
        /// </summary>
        public const string REFRESH_TOKEN_REFRESHED_TIME = "RefreshTokenRefreshedTime";

        /// <summary>
        /// DB TABLE
        /// </summary>
        public const string DB_NAME_SECURITY_USER_WEB_LOGIN = "security_user_web_login";

        /// <summary>
        /// DB TABLE FIELDS
        /// </summary>
        public const string DB_NAME_FIELDS = "session_id,username,host_ip,host_user_agent,login_time,logout_time,refresh_token,refresh_token_refreshed_time";

        /// <summary>
        /// 会话主键
        /// </summary>
        public const string DB_SESSION_ID = "session_id";

        /// <summary>
        /// 用户名
        /// </summary>
        public const string DB_USERNAME = "username";

        /// <summary>
        /// 登录IP
        /// </summary>
        public const string DB_HOST_IP = "host_ip";

        /// <summary>
        /// 登录用户代理
        /// </summary>
        public const string DB_HOST_USER_AGENT = "host_user_agent";

        /// <summary>
        /// 登录时间
        /// </summary>
        public const string DB_LOGIN_TIME = "login_time";

        /// <summary>
        /// 注销登录时间
        /// </summary>
        public const string DB_LOGOUT_TIME = "logout_time";

        /// <summary>
        /// 令牌
        /// </summary>
        public const string DB_REFRESH_TOKEN = "refresh_token";

        /// <summary>
        /// 令牌更新时间
        /// </summary>
        public const string DB_REFRESH_TOKEN_REFRESHED_TIME = "refresh_token_refreshed_time";

        /// <summary>
        /// new实例
        /// </summary>
        public SecurityUserWebLoginEntity()
        { }

        /// <summary>
        /// 会话主键 SessionId
        /// </summary>
        [Column(DB_SESSION_ID)]
        public string SessionId
        { get; set; }

        /// <summary>
        /// 用户名 Username
        /// </summary>
        [Column(DB_USERNAME)]
        public string Username
        { get; set; }

        /// <summary>
        /// 登录IP HostIp
        /// </summary>
        [Column(DB_HOST_IP)]
        public string HostIp
        { get; set; }

        /// <summary>
        /// 登录用户代理 HostUserAgent
        /// </summary>
        [Column(DB_HOST_USER_AGENT)]
        public string HostUserAgent
        { get; set; }

        /// <summary>
        /// 登录时间 LoginTime
        /// </summary>
        [Column(DB_LOGIN_TIME)]
        public DateTime LoginTime
        { get; set; }

        /// <summary>
        /// 注销登录时间 LogoutTime
        /// </summary>
        [Column(DB_LOGOUT_TIME)]
        public DateTime? LogoutTime
        { get; set; }

        /// <summary>
        /// 令牌 RefreshToken
        /// </summary>
        [Column(DB_REFRESH_TOKEN)]
        public string RefreshToken
        { get; set; }

        /// <summary>
        /// 令牌更新时间 RefreshTokenRefreshedTime
        /// </summary>
        [Column(DB_REFRESH_TOKEN_REFRESHED_TIME)]
        public DateTime RefreshTokenRefreshedTime
        { get; set; }

        #endregion builder region

        #region define region


        /// <summary>
        /// Chooses between the MySQL and SQL Server builders. Only GetInstance sets it, so calling
        /// a query method on an instance from the public constructor hits Contains on null and
        /// throws NullReferenceException.
        /// </summary>
        private string ProviderName
        { get; set; }

        /// <summary>
        /// new实例
        /// </summary>
        public static SecurityUserWebLoginEntity GetInstance(string providerName)
        {
            // Use this rather than the constructor whenever SQL will be generated from the
            // instance.
            return new SecurityUserWebLoginEntity() { ProviderName = providerName };
        }

        /// <summary>
        /// 拷贝
        /// </summary>
        public virtual void CopyFrom(SecurityUserWebLoginEntity source)
        {
            // Passes true, though for this entity the flag has no fields to act on.
            CopyFrom(source, true);
        }

        /// <summary>
        /// 拷贝
        /// </summary>
        public virtual void CopyFrom(SecurityUserWebLoginEntity source, bool includeSystemFields)
        {
            // A null source throws NullReferenceException before any assignment, so the target is
            // left untouched.
            if (source is null)
            {
                throw new NullReferenceException("Source entity is null.");
            }

            // Every column, including the session id and refresh token, is copied. ProviderName is
            // not, so the target keeps its own dialect.
            SessionId = source.SessionId;
            Username = source.Username;
            HostIp = source.HostIp;
            HostUserAgent = source.HostUserAgent;
            LoginTime = source.LoginTime;
            // LogoutTime is the only nullable column, and a null value is copied as null.
            LogoutTime = source.LogoutTime;
            RefreshToken = source.RefreshToken;
            RefreshTokenRefreshedTime = source.RefreshTokenRefreshedTime;

            // No audit columns exist on this table, so this flag changes nothing and both
            // overloads behave alike.
            if (includeSystemFields)
            {
            }
        }

        /// <summary>
        /// The provider test is case-sensitive and by substring, with MySql checked before
        /// SqlServer. Anything else throws NotSupportedException naming the provider.
        /// </summary>
        public override string GetSelectFrom()
        {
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
            // Literal column list; keep it identical to DB_NAME_FIELDS and the Column attributes
            // if a column is added or renamed.
            return " select session_id,username,host_ip,host_user_agent,login_time,logout_time,refresh_token,refresh_token_refreshed_time from security_user_web_login   ";
        }

        public string GetSelectFromByBySqlServer()
        {
            // SQL Server variant, differing only by the with(nolock) table hint.
            return " select session_id,username,host_ip,host_user_agent,login_time,logout_time,refresh_token,refresh_token_refreshed_time from security_user_web_login  with(nolock) ";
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
            return " select count(*) from security_user_web_login   where 1=1 " + sqlWhere;
        }

        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return " select count(*) from security_user_web_login  with(nolock) where 1=1 " + sqlWhere;
        }

        /// <summary>
        /// limit is the page size and start is a 1-based page number. Both are passed unchanged to
        /// the chosen dialect builder.
        /// </summary>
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
            // The direction is "desc" only when the trimmed value is exactly that lowercase word.
            // Null, empty, "DESC" or other text gives "asc".
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc")
                orderbytag = "asc";
            // The sort column must occur inside DB_NAME_FIELDS as text, or the page is ordered by
            // session_id. For example, "login_time" is kept while "email" becomes session_id.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby))
                orderby = DB_SESSION_ID;

            // Number of rows on earlier pages. Example: limit 50 and start 4 give 150, so rows 151
            // to 200 of the ordering are returned.
            int skip = limit * (start - 1);
            // row_number() over the filtered table numbers rows in the requested order. The outer
            // query keeps num above skip, sorts by num and takes LIMIT rows, exposing only the
            // eight listed columns.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_USER_WEB_LOGIN}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }

        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc")
                orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby))
                orderby = DB_SESSION_ID;

            // top is emitted only for a positive limit. When limit is 0 the offset is 0 as well,
            // so the whole filtered, ordered set is returned.
            string top = limit > 0 ? $"top {limit}" : "";
            // Same subquery as the MySQL version plus the nolock hint, with top on the outer
            // select taking the page instead of LIMIT. Example: limit 10 and start 2 give top 10
            // and num> 10.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_USER_WEB_LOGIN}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }

        /// <summary>
        /// Copy on the same provider: GetInstance carries ProviderName over, then the one-argument
        /// CopyFrom fills all eight values.
        /// </summary>
        public SecurityUserWebLoginEntity Clone()
        {
            SecurityUserWebLoginEntity x = GetInstance(ProviderName);
            x.CopyFrom(this);
            return x;
        }

        #endregion define region
    }
}
