/*
 * Maps the security_initializer_tick_view view onto twelve nullable DateTime properties and builds
 * the raw SQL text used to read it. Instances are meant to come from GetInstance, which records
 * the provider name. GetSelectFrom, GetSelectCountFrom and GetSelectTopFrom each test that name
 * and hand off to a MySQL or a SQL Server variant. The two variants differ only in the
 * with(nolock) hint and in how the page size is applied. The paging builders take the select list
 * and the sort-column check from the DB_ column constants, so those constants must stay in step
 * with the Column attributes. CopyFrom and Clone move all twelve timestamps between instances.
 */
using System;
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalreVel.Security.Entity
{
    [TypeScriptAttribute]
    [Table("security_initializer_tick_view")]
    public class SecurityInitializerTickViewEntity : ViewEntityBase
    {

        #region  Constant

        /// <summary>
        /// The upper-case constants without the DB_ prefix hold C# property names, one per mapped
        /// column. The DB_ constants further down hold the matching column names.
        /// </summary>
        public const string SECURITY_ACTOR_UPD = "SecurityActorUpd";

        public const string SECURITY_ACTOR_GROUP_UPD = "SecurityActorGroupUpd";

        public const string SECURITY_FUNCTION_UPD = "SecurityFunctionUpd";

        public const string SECURITY_FUNCTION_MAP_UPD = "SecurityFunctionMapUpd";

        public const string PRODUCT_UPD = "ProductUpd";

        public const string SECURITY_GROUP_PERMISSION_UPD = "SecurityGroupPermissionUpd";

        public const string SECURITY_GROUP_PERMISSION_DEPENDENT_UPD = "SecurityGroupPermissionDependentUpd";

        public const string SECURITY_MASTER_UPD = "SecurityMasterUpd";

        public const string SECURITY_PERMISSION_UPD = "SecurityPermissionUpd";

        public const string SECURITY_PERMISSION_DEPENDENT_UPD = "SecurityPermissionDependentUpd";

        public const string SECURITY_USER_UPD = "SecurityUserUpd";

        public const string SECURITY_USER_ACTOR_UPD = "SecurityUserActorUpd";

        public const string DB_NAME_SECURITY_INITIALIZER_TICK_VIEW = "security_initializer_tick_view";
        /// <summary>
        /// This comma-separated column list does two jobs. It is the select list of both the inner
        /// and outer paged queries. It is also the text that a requested sort column is checked
        /// against. Its order matches the Column attributes below.
        /// </summary>
        public const string DB_NAME_FIELDS = "security_actor_upd,security_actor_group_upd,security_function_upd,security_function_map_upd,product_upd,security_group_permission_upd,security_group_permission_dependent_upd,security_master_upd,security_permission_upd,security_permission_dependent_upd,security_user_upd,security_user_actor_upd";
        public const string DB_SECURITY_ACTOR_UPD = "security_actor_upd";
        public const string DB_SECURITY_ACTOR_GROUP_UPD = "security_actor_group_upd";
        public const string DB_SECURITY_FUNCTION_UPD = "security_function_upd";
        public const string DB_SECURITY_FUNCTION_MAP_UPD = "security_function_map_upd";
        public const string DB_PRODUCT_UPD = "product_upd";
        public const string DB_SECURITY_GROUP_PERMISSION_UPD = "security_group_permission_upd";
        public const string DB_SECURITY_GROUP_PERMISSION_DEPENDENT_UPD = "security_group_permission_dependent_upd";
        public const string DB_SECURITY_MASTER_UPD = "security_master_upd";
        public const string DB_SECURITY_PERMISSION_UPD = "security_permission_upd";
        public const string DB_SECURITY_PERMISSION_DEPENDENT_UPD = "security_permission_dependent_upd";
        public const string DB_SECURITY_USER_UPD = "security_user_upd";
        public const string DB_SECURITY_USER_ACTOR_UPD = "security_user_actor_upd";

        #endregion

        public SecurityInitializerTickViewEntity()
        {

        }

        /// <summary>
        /// Every mapped property is nullable, so a NULL in the view reads as null instead of
        /// DateTime.MinValue.
        /// </summary>
        [Column("security_actor_upd")]
        public DateTime? SecurityActorUpd { get; set; }


        [Column("security_actor_group_upd")]
        public DateTime? SecurityActorGroupUpd { get; set; }


        [Column("security_function_upd")]
        public DateTime? SecurityFunctionUpd { get; set; }


        [Column("security_function_map_upd")]
        public DateTime? SecurityFunctionMapUpd { get; set; }


        [Column("product_upd")]
        public DateTime? ProductUpd { get; set; }


        [Column("security_group_permission_upd")]
        public DateTime? SecurityGroupPermissionUpd { get; set; }


        [Column("security_group_permission_dependent_upd")]
        public DateTime? SecurityGroupPermissionDependentUpd { get; set; }


        [Column("security_master_upd")]
        public DateTime? SecurityMasterUpd { get; set; }


        [Column("security_permission_upd")]
        public DateTime? SecurityPermissionUpd { get; set; }


        [Column("security_permission_dependent_upd")]
        public DateTime? SecurityPermissionDependentUpd { get; set; }


        [Column("security_user_upd")]
        public DateTime? SecurityUserUpd { get; set; }


        [Column("security_user_actor_upd")]
        public DateTime? SecurityUserActorUpd { get; set; }

        //#####################################################################

        private string ProviderName { get; set; }

        /// <summary>
        /// This is the only place ProviderName is assigned. An instance built with the public
        /// constructor has a null ProviderName, and the Get...From methods then fail when they call
        /// Contains on it.
        /// </summary>
        public static SecurityInitializerTickViewEntity GetInstance(string providerName)
        {
            return new SecurityInitializerTickViewEntity() { ProviderName = providerName };
        }

        /// <summary>
        /// Passes true for includeSystemFields, which makes no difference for this type.
        /// </summary>
        public virtual void CopyFrom(SecurityInitializerTickViewEntity source)
        {
            CopyFrom(source, true);
        }

        /// <summary>
        /// A null source throws NullReferenceException before any field is assigned, so this
        /// instance is left unchanged. This entity declares no created or updated audit properties,
        /// so the includeSystemFields block copies nothing and both flag values copy the same
        /// twelve timestamps.
        /// </summary>
        public virtual void CopyFrom(SecurityInitializerTickViewEntity source, bool includeSystemFields)
        {
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }

            SecurityActorUpd = source.SecurityActorUpd;
            SecurityActorGroupUpd = source.SecurityActorGroupUpd;
            SecurityFunctionUpd = source.SecurityFunctionUpd;
            SecurityFunctionMapUpd = source.SecurityFunctionMapUpd;
            ProductUpd = source.ProductUpd;
            SecurityGroupPermissionUpd = source.SecurityGroupPermissionUpd;
            SecurityGroupPermissionDependentUpd = source.SecurityGroupPermissionDependentUpd;
            SecurityMasterUpd = source.SecurityMasterUpd;
            SecurityPermissionUpd = source.SecurityPermissionUpd;
            SecurityPermissionDependentUpd = source.SecurityPermissionDependentUpd;
            SecurityUserUpd = source.SecurityUserUpd;
            SecurityUserActorUpd = source.SecurityUserActorUpd;
            
            if (includeSystemFields)
            {


            }

        }


        /// <summary>
        /// Matches the provider name as a case-sensitive substring, testing "MySql" first, so a
        /// name containing both words picks MySQL. Any other name throws NotSupportedException with
        /// the provider name appended to its message.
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
// index nolock;    security_initializer_tick_view.GetSelectFrom
            return @" select security_actor_upd,security_actor_group_upd,security_function_upd,security_function_map_upd,product_upd,security_group_permission_upd,security_group_permission_dependent_upd,security_master_upd,security_permission_upd,security_permission_dependent_upd,security_user_upd,security_user_actor_upd from security_initializer_tick_view   "
            ;
        }
        /// <summary>
        /// Adds the SQL Server with(nolock) table hint, which reads without taking shared locks and
        /// can return uncommitted values.
        /// </summary>
        public string GetSelectFromByBySqlServer()
        {
// nolock index;    security_initializer_tick_view.GetSelectFrom
            return @" select security_actor_upd,security_actor_group_upd,security_function_upd,security_function_map_upd,product_upd,security_group_permission_upd,security_group_permission_dependent_upd,security_master_upd,security_permission_upd,security_permission_dependent_upd,security_user_upd,security_user_actor_upd from security_initializer_tick_view  with(nolock) "
            ;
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
        /// <summary>
        /// The where 1=1 lets sqlWhere be appended unchanged, so it should be empty or start with a
        /// connector such as " and ...". A null sqlWhere concatenates as nothing and counts every
        /// row.
        /// </summary>
        public string GetSelectCountFromByMySql(string sqlWhere)
        {
// index nolock;    security_initializer_tick_view.GetSelectCountFrom
            return @" select count(*) from security_initializer_tick_view   where 1=1 " + sqlWhere;
        }
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
// nolock index;    security_initializer_tick_view.GetSelectCountFrom
            return @" select count(*) from security_initializer_tick_view  with(nolock) where 1=1 " + sqlWhere;
        }
        /// <summary>
        /// Uses the same provider dispatch as GetSelectFrom. Both variants treat start as a 1-based
        /// page number and limit as the page size.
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
            // index nolock;    security_initializer_tick_view.GetSelectTopFrom

            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // After trimming, any orderbytag other than lowercase "desc" becomes "asc". The sort
            // column falls back to security_actor_upd when orderby is empty or does not occur in
            // the text of DB_NAME_FIELDS.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_SECURITY_ACTOR_UPD;

            // Example: limit 10 and start 3 give skip 20, so the outer query keeps rows numbered
            // 21 to 30. Start 1 gives skip 0, which is the first page.
            int skip = limit * (start - 1);

            // The inner query numbers the filtered rows with row_number() in the chosen order, and
            // MySQL applies the page size through LIMIT. A limit of 0 therefore returns no rows.
            return $@" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_INITIALIZER_TICK_VIEW}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";

        }
        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // nolock index;    security_initializer_tick_view.GetSelectTopFrom

            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_SECURITY_ACTOR_UPD;

            // With limit 0 the top clause is left out and the filter becomes num > 0, so every
            // matching row comes back in order. With limit 10 and start 2 the query becomes top 10
            // with num > 10, which returns rows 11 to 20.
            string top = limit > 0 ? $@"top {limit}" : "";
            return $@" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_INITIALIZER_TICK_VIEW}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";

        }

        /// <summary>
        /// The copy gets the same provider name, so it builds the same SQL as the original, and it
        /// receives all twelve timestamps through CopyFrom.
        /// </summary>
        public SecurityInitializerTickViewEntity Clone()
        {
            SecurityInitializerTickViewEntity retVal = GetInstance(ProviderName);
            retVal.CopyFrom(this);
            return retVal;
        }

    }

}
