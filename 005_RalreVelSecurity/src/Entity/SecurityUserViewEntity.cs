/*
 * Maps a row of security_user_view, which pairs a user's account name, display name, mobile number
 * and welcome page with an actor code and actor name, and builds select statements against it. It
 * derives from ViewEntityBase rather than a keyed entity base and has no audit columns. Instances
 * come from GetInstance with a provider name. The select, count and paged-select methods dispatch
 * on that name to a MySQL or SQL Server string. CopyFrom and Clone copy the six column values
 * between instances.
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
    /// SecurityUserViewEntity
    /// </summary>
    [TypeScript]
    [Table("security_user_view")]
    public class SecurityUserViewEntity : ViewEntityBase
    {
        #region builder region

        /// <summary>
        /// 用户帐号
        /// </summary>
        public const string USER_NAME = "UserName";

        /// <summary>
        /// 用户姓名
        /// </summary>
        public const string USER_LOCAL_NAME = "UserLocalName";

        /// <summary>
        /// 手机
        /// </summary>
        public const string USER_MOBILE = "UserMobile";

        /// <summary>
        /// 首页
        /// </summary>
        public const string WELCOME_PAGE = "WelcomePage";

        /// <summary>
        /// 角色编码
        /// </summary>
        public const string ACTOR_NAME = "ActorName";

        /// <summary>
        /// 角色名称
        /// </summary>
        public const string ACTOR_LOCAL_NAME = "ActorLocalName";

        /// <summary>
        /// DB TABLE
        /// </summary>
        public const string DB_NAME_SECURITY_USER_VIEW = "security_user_view";

        /// <summary>
        /// DB TABLE FIELDS
        /// </summary>
        public const string DB_NAME_FIELDS = "user_name,user_local_name,user_mobile,welcome_page,actor_name,actor_local_name";

        /// <summary>
        /// 用户帐号
        /// </summary>
        public const string DB_USER_NAME = "user_name";

        /// <summary>
        /// 用户姓名
        /// </summary>
        public const string DB_USER_LOCAL_NAME = "user_local_name";

        /// <summary>
        /// 手机
        /// </summary>
        public const string DB_USER_MOBILE = "user_mobile";

        /// <summary>
        /// 首页
        /// </summary>
        public const string DB_WELCOME_PAGE = "welcome_page";

        /// <summary>
        /// 角色编码
        /// </summary>
        public const string DB_ACTOR_NAME = "actor_name";

        /// <summary>
        /// 角色名称
        /// </summary>
        public const string DB_ACTOR_LOCAL_NAME = "actor_local_name";

        /// <summary>
        /// new实例
        /// </summary>
        public SecurityUserViewEntity()
        { }

        /// <summary>
        /// 用户帐号 UserName
        /// </summary>
        [Column(DB_USER_NAME)]
        public string UserName
        { get; set; }

        /// <summary>
        /// 用户姓名 UserLocalName
        /// </summary>
        [Column(DB_USER_LOCAL_NAME)]
        public string UserLocalName
        { get; set; }

        /// <summary>
        /// 手机 UserMobile
        /// </summary>
        [Column(DB_USER_MOBILE)]
        public string UserMobile
        { get; set; }

        /// <summary>
        /// 首页 WelcomePage
        /// </summary>
        [Column(DB_WELCOME_PAGE)]
        public string WelcomePage
        { get; set; }

        /// <summary>
        /// 角色编码 ActorName
        /// </summary>
        [Column(DB_ACTOR_NAME)]
        public string ActorName
        { get; set; }

        /// <summary>
        /// 角色名称 ActorLocalName
        /// </summary>
        [Column(DB_ACTOR_LOCAL_NAME)]
        public string ActorLocalName
        { get; set; }

        #endregion builder region

        #region define region


        /// <summary>
        /// Provider name that chooses the SQL dialect. It is private and assigned only in
        /// GetInstance, so instances from the public constructor leave it null, and the query
        /// methods then fail at ProviderName.Contains.
        /// </summary>
        private string ProviderName
        { get; set; }

        /// <summary>
        /// new实例
        /// </summary>
        public static SecurityUserViewEntity GetInstance(string providerName)
        {
            return new SecurityUserViewEntity() { ProviderName = providerName };
        }

        /// <summary>
        /// 拷贝
        /// </summary>
        public virtual void CopyFrom(SecurityUserViewEntity source)
        {
            // Passes true; with no audit fields on this view it yields the same result as passing
            // false.
            CopyFrom(source, true);
        }

        /// <summary>
        /// 拷贝
        /// </summary>
        public virtual void CopyFrom(SecurityUserViewEntity source, bool includeSystemFields)
        {
            // Throws NullReferenceException for a null source before touching any property.
            if (source is null)
            {
                throw new NullReferenceException("Source entity is null.");
            }

            // All six view columns are copied unconditionally. ProviderName is not copied, so the
            // target keeps its own dialect.
            UserName = source.UserName;
            UserLocalName = source.UserLocalName;
            UserMobile = source.UserMobile;
            WelcomePage = source.WelcomePage;
            ActorName = source.ActorName;
            ActorLocalName = source.ActorLocalName;

            // The view has no created/updated columns, so includeSystemFields makes no difference
            // here and both overloads copy the same values.
            if (includeSystemFields)
            {
            }
        }

        /// <summary>
        /// Runs a case-sensitive substring test on the provider name, checking MySql first and then
        /// SqlServer. Any other name throws NotSupportedException with the name in the message.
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
            return " select user_name,user_local_name,user_mobile,welcome_page,actor_name,actor_local_name from security_user_view   ";
        }

        public string GetSelectFromByBySqlServer()
        {
            // The SQL Server form adds the with(nolock) table hint and is otherwise identical to
            // the MySQL string. Both must list the same columns as DB_NAME_FIELDS.
            return " select user_name,user_local_name,user_mobile,welcome_page,actor_name,actor_local_name from security_user_view  with(nolock) ";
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
            return " select count(*) from security_user_view   where 1=1 " + sqlWhere;
        }

        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return " select count(*) from security_user_view  with(nolock) where 1=1 " + sqlWhere;
        }

        /// <summary>
        /// limit is rows per page and start is a page number counted from 1. Dispatch follows the
        /// same provider rules as GetSelectFrom.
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
            // Only an exact, case-sensitive "desc" after trimming survives. Every other value,
            // including null and "DESC", becomes "asc".
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc")
                orderbytag = "asc";
            // An orderby that is null, empty or not found as a substring of DB_NAME_FIELDS falls
            // back to user_name. For example, "actor_name" is kept.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby))
                orderby = DB_USER_NAME;

            // Counts the rows already shown on earlier pages. Example: limit 15 and start 2 give
            // skip 15, so num 16 to 30 come back.
            int skip = limit * (start - 1);
            // The inner query numbers the filtered rows by the chosen order. The outer query drops
            // num up to skip, orders by num and applies LIMIT, returning only the six named
            // columns.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_USER_VIEW}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }

        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc")
                orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby))
                orderby = DB_USER_NAME;

            // Without a positive limit the top clause is omitted. With limit 0 the offset is also
            // 0, so all matching rows are returned in order.
            string top = limit > 0 ? $"top {limit}" : "";
            // Uses the same subquery as the MySQL form with the nolock hint, but takes the page
            // through top on the outer select rather than LIMIT.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_USER_VIEW}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }

        /// <summary>
        /// Creates a new instance on the same provider and fills it with every column value through
        /// the one-argument CopyFrom.
        /// </summary>
        public SecurityUserViewEntity Clone()
        {
            SecurityUserViewEntity x = GetInstance(ProviderName);
            x.CopyFrom(this);
            return x;
        }

        #endregion define region
    }
}
