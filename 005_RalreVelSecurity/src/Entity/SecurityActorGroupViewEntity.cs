/*
 * Maps rows of security_actor_group_view, which pairs each actor name and local name with a group
 * name and local name. Builds MySQL or SQL Server query text over that view. Unlike the other
 * entities here it has no audit columns, so these four values are all that CopyFrom and Clone
 * carry. GetInstance stores the provider name that the three dispatch methods search to choose a
 * dialect.
 */
using System;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;

namespace RalreVel.Security.Entity
{
    /// -------------------------
    /// The view entity of security_actor_group_view
    /// -------------------------
    [TypeScriptAttribute]
    [Table("security_actor_group_view")]
    public class SecurityActorGroupViewEntity : ViewEntityBase
    {
    // Const fields begin...

        public const string ACTOR_NAME = "ActorName";
        public const string ACTOR_LOCAL_NAME = "ActorLocalName";
        public const string GROUP_NAME = "GroupName";
        public const string GROUP_LOCAL_NAME = "GroupLocalName";
        public const string DB_NAME_SECURITY_ACTOR_GROUP_VIEW = "security_actor_group_view";
        /// <summary>
        /// Serves as the select list for paging and as the text a requested sort column is checked
        /// against.
        /// </summary>
        public const string DB_NAME_FIELDS = "actor_name,actor_local_name,group_name,group_local_name";
        public const string DB_ACTOR_NAME = "actor_name";
        public const string DB_ACTOR_LOCAL_NAME = "actor_local_name";
        public const string DB_GROUP_NAME = "group_name";
        public const string DB_GROUP_LOCAL_NAME = "group_local_name";

    // Const fields end...

    //------Constructor begin------

        public SecurityActorGroupViewEntity()
        {
        }

    //------Constructor end------

    //Service columns begin...

        /// <summary>
        /// 账户
        /// </summary>
        [Column("actor_name")]
        public string ActorName { get; set; }

        /// <summary>
        /// 账户
        /// </summary>
        [Column("actor_local_name")]
        public string? ActorLocalName { get; set; }

        /// <summary>
        /// 组户
        /// </summary>
        [Column("group_name")]
        public string GroupName { get; set; }

        /// <summary>
        /// 组户
        /// </summary>
        [Column("group_local_name")]
        public string? GroupLocalName { get; set; }

    //Service columns end...

        #region Extended Method

        private string ProviderName { get; set; }

        /// <summary>
        /// This is the only way to give an instance a provider name. The dispatchers depend on it
        /// being set.
        /// </summary>
        public static SecurityActorGroupViewEntity GetInstance(string providerName)
        {
            return new SecurityActorGroupViewEntity{
                ProviderName = providerName
            };
        }

        /// <summary>
        /// 复制其它实体类属性到当前类(包含系统属性)
        /// </summary>
        /// <param name="source">数据来源实体</param>
        public virtual void CopyFrom(SecurityActorGroupViewEntity source)
        {
            // Forwards to the two-argument overload, whose flag makes no difference for this
            // class.
            CopyFrom(source, true);
        }

        /// <summary>
        /// 复制其它实体类属性到当前类(可选是否同时包含系统属性)
        /// </summary>
        /// <param name="source">数据来源实体</param>
        /// <param name="includeSystemFields">是否同时复制系统属性,默认包含</param>
        public virtual void CopyFrom(SecurityActorGroupViewEntity source, bool includeSystemFields)
        {
            // A null source throws before any column is copied.
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }

            // The includeSystemFields flag is never read: with no system columns, both overloads
            // copy the same four values.
            this.ActorName = source.ActorName;
            this.ActorLocalName = source.ActorLocalName;
            this.GroupName = source.GroupName;
            this.GroupLocalName = source.GroupLocalName;
        }

        public override string GetSelectFrom()
        {
            // MySql is matched before SqlServer, and any other provider name throws
            // NotSupportedException.
            if(ProviderName.Contains("MySql"))
            {
                return GetSelectFromByMySql();
            }
            else if(ProviderName.Contains("SqlServer"))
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
            return " select actor_name,actor_local_name,group_name,group_local_name from " + "security_actor_group_view" +
             "   " ;
        }

        public string GetSelectFromByBySqlServer()
        {
            // Same select list as the MySQL form, with with(nolock) after the view name for SQL
            // Server.
            return " select actor_name,actor_local_name,group_name,group_local_name from " + "security_actor_group_view" +
             "  with(nolock) " ;
        }

        public override string GetSelectCountFrom(string sqlWhere)
        {
            if(ProviderName.Contains("MySql"))
            {
                return GetSelectCountFromByMySql(sqlWhere);
            }
            else if(ProviderName.Contains("SqlServer"))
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
            // sqlWhere follows where 1=1 directly, so it is either empty or a series of
            // and-conditions.
            return " select count(*) from " + "security_actor_group_view" +
            "   where 1=1 " + sqlWhere;
        }

        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return " select count(*) from " + "security_actor_group_view" +
            "  with(nolock) where 1=1 " + sqlWhere;
        }

        /// <summary>
        /// Routes the page request to the dialect builder chosen from the stored provider name.
        /// </summary>
        public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if(ProviderName.Contains("MySql"))
            {
                return GetSelectTopFromByMySql(limit, start, orderby, orderbytag, sqlWhere);
            }
            else if(ProviderName.Contains("SqlServer"))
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
            // Turns every tag except desc, after trimming, into asc.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // Sorting falls back to actor_name when orderby is empty or not found within the field
            // list.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_ACTOR_NAME;
            // For limit 15 and start 2, skip is 15 and the page covers rows 16 to 30.
            int skip = limit * (start - 1);
            // Rows are numbered in the subquery, and the outer query filters and orders by that
            // number before LIMIT applies.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_ACTOR_GROUP_VIEW}   where 1=1 {sqlWhere} ) a where num> { skip } order by num LIMIT {limit} ";
        }

        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_ACTOR_NAME;
            // A limit of zero or less drops the top clause, so no row cap is applied.
            string top = limit > 0 ? $"top {limit}" : "";
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_ACTOR_GROUP_VIEW}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }

        /// <summary>
        /// Returns a new instance with the same provider name and the four view columns.
        /// </summary>
        public SecurityActorGroupViewEntity Clone()
        {
            var tmp = GetInstance(ProviderName);
            tmp.CopyFrom(this);
            return tmp;
        }
        #endregion
    }
}
