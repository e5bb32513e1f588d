/*
 * Maps one row of security_user_web_page_preference and builds the SQL text that reads the table.
 * Each row stores, per user and preference key, a named profile, its preference text and a
 * DefaultIndc value, along with created and updated audit columns. Instances are made through
 * GetInstance so that a provider name is set. GetSelectFrom, GetSelectCountFrom and
 * GetSelectTopFrom route on that name to a MySQL or SQL Server string built from the same
 * nine-column list. CopyFrom can take the five business values alone or the four audit values as
 * well, and Clone makes a full copy on the same provider.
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
    /// SecurityUserWebPagePreferenceEntity
    /// </summary>
    [TypeScript]
    [Table("security_user_web_page_preference")]
    public class SecurityUserWebPagePreferenceEntity : EntityBase<SecurityUserWebPagePreferenceEntityKey>
    {
        #region builder region

        /// <summary>
        /// 创建日期时间
        /// </summary>
        public const string CREATED_DATETIME = "CreatedDatetime";

        /// <summary>
        /// 创建者
        /// </summary>
        public const string CREATED_BY = "CreatedBy";

        /// <summary>
        /// 修改日期时间
        /// </summary>
        public const string UPDATED_DATETIME = "UpdatedDatetime";

        /// <summary>
        /// 修改者
        /// </summary>
        public const string UPDATED_BY = "UpdatedBy";

        /// <summary>
        /// 用户名
        /// </summary>
        public const string USERNAME = "Username";

        /// <summary>
        /// 键值
        /// </summary>
        public const string PREFERENCE_KEY = "PreferenceKey";

        /// <summary>
        /// 配置名称
        /// </summary>
        public const string PROFILE_NAME = "ProfileName";

        /// <summary>
        /// 偏好设置
        /// </summary>
        public const string PREFERENCE = "Preference";

        /// <summary>
        /// 缺省指标
        /// </summary>
        public const string DEFAULT_INDC = "DefaultIndc";

        /// <summary>
        /// DB TABLE
        /// </summary>
        public const string DB_NAME_SECURITY_USER_WEB_PAGE_PREFERENCE = "security_user_web_page_preference";

        /// <summary>
        /// DB TABLE FIELDS
        /// </summary>
        public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,username,preference_key,profile_name,preference,default_indc";

        /// <summary>
        /// 创建日期时间
        /// </summary>
        public const string DB_CREATED_DATETIME = "created_datetime";

        /// <summary>
        /// 创建者
        /// </summary>
        public const string DB_CREATED_BY = "created_by";

        /// <summary>
        /// 修改日期时间
        /// </summary>
        public const string DB_UPDATED_DATETIME = "updated_datetime";

        /// <summary>
        /// 修改者
        /// </summary>
        public const string DB_UPDATED_BY = "updated_by";

        /// <summary>
        /// 用户名
        /// </summary>
        public const string DB_USERNAME = "username";

        /// <summary>
        /// 键值
        /// </summary>
        public const string DB_PREFERENCE_KEY = "preference_key";

        /// <summary>
        /// 配置名称
        /// </summary>
        public const string DB_PROFILE_NAME = "profile_name";

        /// <summary>
        /// 偏好设置
        /// </summary>
        public const string DB_PREFERENCE = "preference";

        /// <summary>
        /// 缺省指标
        /// </summary>
        public const string DB_DEFAULT_INDC = "default_indc";

        /// <summary>
        /// new实例
        /// </summary>
        public SecurityUserWebPagePreferenceEntity()
        { }

        /// <summary>
        /// 创建日期时间 CreatedDatetime
        /// </summary>
        [Column(DB_CREATED_DATETIME)]
        public DateTime CreatedDatetime
        { get; set; }

        /// <summary>
        /// 创建者 CreatedBy
        /// </summary>
        [Column(DB_CREATED_BY)]
        public string CreatedBy
        { get; set; }

        /// <summary>
        /// 修改日期时间 UpdatedDatetime
        /// </summary>
        [Column(DB_UPDATED_DATETIME)]
        public DateTime UpdatedDatetime
        { get; set; }

        /// <summary>
        /// 修改者 UpdatedBy
        /// </summary>
        [Column(DB_UPDATED_BY)]
        public string UpdatedBy
        { get; set; }

        /// <summary>
        /// 用户名 Username
        /// </summary>
        [Column(DB_USERNAME)]
        public string Username
        { get; set; }

        /// <summary>
        /// 键值 PreferenceKey
        /// </summary>
        [Column(DB_PREFERENCE_KEY)]
        public string PreferenceKey
        { get; set; }

        /// <summary>
        /// 配置名称 ProfileName
        /// </summary>
        [Column(DB_PROFILE_NAME)]
        public string ProfileName
        { get; set; }

        /// <summary>
        /// 偏好设置 Preference
        /// </summary>
        [Column(DB_PREFERENCE)]
        public string Preference
        { get; set; }

        /// <summary>
        /// 缺省指标 DefaultIndc
        /// </summary>
        [Column(DB_DEFAULT_INDC)]
        public string DefaultIndc
        { get; set; }

        #endregion builder region

        #region define region


        /// <summary>
        /// Selects the SQL dialect. It is assigned only in GetInstance and never touched by
        /// CopyFrom, so it stays null on instances from the public constructor, where the query
        /// methods then fail inside ProviderName.Contains.
        /// </summary>
        private string ProviderName
        { get; set; }

        /// <summary>
        /// new实例
        /// </summary>
        public static SecurityUserWebPagePreferenceEntity GetInstance(string providerName)
        {
            return new SecurityUserWebPagePreferenceEntity() { ProviderName = providerName };
        }

        /// <summary>
        /// 拷贝
        /// </summary>
        public virtual void CopyFrom(SecurityUserWebPagePreferenceEntity source)
        {
            // Shorthand for a full copy including the audit fields; Clone uses this path.
            CopyFrom(source, true);
        }

        /// <summary>
        /// 拷贝
        /// </summary>
        public virtual void CopyFrom(SecurityUserWebPagePreferenceEntity source, bool includeSystemFields)
        {
            // A null source raises NullReferenceException with a message before any property of
            // this instance changes.
            if (source is null)
            {
                throw new NullReferenceException("Source entity is null.");
            }

            // The five business values, ProfileName and DefaultIndc included, are always taken
            // from the source.
            Username = source.Username;
            PreferenceKey = source.PreferenceKey;
            ProfileName = source.ProfileName;
            Preference = source.Preference;
            DefaultIndc = source.DefaultIndc;

            // Pass false to keep this instance's CreatedDatetime, CreatedBy, UpdatedDatetime and
            // UpdatedBy while replacing its other values from the source.
            if (includeSystemFields)
            {
                CreatedDatetime = source.CreatedDatetime;
                CreatedBy = source.CreatedBy;
                UpdatedDatetime = source.UpdatedDatetime;
                UpdatedBy = source.UpdatedBy;
            }
        }

        /// <summary>
        /// Dispatches by case-sensitive substring of the provider name, with MySql tested before
        /// SqlServer. Other names throw NotSupportedException.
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
            // Nine columns in the same order as DB_NAME_FIELDS. Update this literal,
            // DB_NAME_FIELDS and the properties together when columns change.
            return " select created_datetime,created_by,updated_datetime,updated_by,username,preference_key,profile_name,preference,default_indc from security_user_web_page_preference   ";
        }

        public string GetSelectFromByBySqlServer()
        {
            // SQL Server copy of the same select, with the with(nolock) table hint after the table
            // name.
            return " select created_datetime,created_by,updated_datetime,updated_by,username,preference_key,profile_name,preference,default_indc from security_user_web_page_preference  with(nolock) ";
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
            // Example: an empty sqlWhere counts every row of the table.
            return " select count(*) from security_user_web_page_preference   where 1=1 " + sqlWhere;
        }

        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return " select count(*) from security_user_web_page_preference  with(nolock) where 1=1 " + sqlWhere;
        }

        /// <summary>
        /// limit is rows per page and start is a 1-based page index; routed like GetSelectFrom.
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
            // Anything other than a trimmed, lowercase "desc" becomes "asc", so null, empty and
            // "DESC" all sort ascending.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc")
                orderbytag = "asc";
            // The sort column is accepted when it appears as a substring of DB_NAME_FIELDS, e.g.
            // "profile_name". A null, empty or unlisted name such as "email" falls back to
            // username.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby))
                orderby = DB_USERNAME;

            // Rows belonging to earlier pages. Example: limit 10 with start 1 gives 0, and with
            // start 5 gives 40, returning num 41 to 50.
            int skip = limit * (start - 1);
            // The inner query adds row_number() in the requested order over the filtered rows. The
            // outer query drops num at or below skip, orders by num and caps the result with
            // LIMIT, returning the nine columns without num.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_USER_WEB_PAGE_PREFERENCE}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }

        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc")
                orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby))
                orderby = DB_USERNAME;

            // Only a positive limit produces top N. With limit 0 the offset also becomes 0, so the
            // query returns every matching row.
            string top = limit > 0 ? $"top {limit}" : "";
            // Paging mirrors the MySQL form but takes the page with top on the outer select.
            // Example: limit 25 and start 2 yield top 25 and num> 25.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_USER_WEB_PAGE_PREFERENCE}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }

        /// <summary>
        /// Builds a new instance with this ProviderName through GetInstance, then copies all nine
        /// values, audit fields included, through the one-argument CopyFrom.
        /// </summary>
        public SecurityUserWebPagePreferenceEntity Clone()
        {
            SecurityUserWebPagePreferenceEntity x = GetInstance(ProviderName);
            x.CopyFrom(this);
            return x;
        }

        #endregion define region
    }
}
