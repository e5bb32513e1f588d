/*
 * Reads rows of family_group_manager_user_view, which pairs family and user names with their local
 * names and with manager and valid flags, and builds the SQL text that selects, counts and pages
 * it. No SQL that writes is built here. GetInstance records a provider name, and the three query
 * methods route on it to a MySQL or a SQL Server builder and throw for any other name. CopyFrom
 * and Clone copy all six columns. The view has no audit columns, so the includeSystemFields switch
 * changes nothing.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Authorization;

namespace RalreVel.Master.Entity
{
    /// <summary>
    /// The Table name and DB_NAME_FAMILY_GROUP_MANAGER_USER_VIEW must name the same view, because
    /// the paging SQL uses the constant while the mapping uses the attribute.
    /// </summary>
    [Table("family_group_manager_user_view")]
    [TypeScriptAttribute]
    public class FamilyGroupManagerUserViewEntity : ViewEntityBase
    {
        /// <summary>
        /// ProviderName is not set here, so GetSelectFrom, GetSelectCountFrom and GetSelectTopFrom
        /// throw NullReferenceException on such an instance; GetInstance avoids that.
        /// </summary>
        public FamilyGroupManagerUserViewEntity()
        {
        }
        /// <summary>ファミリ名称
        /// </summary>
        [Column("family_local_name")]
        public string FamilyLocalName { get; set; }
        /// <summary>ファミリ名
        /// </summary>
        [Column("family_name")]
        public string FamilyName { get; set; }
        /// <summary>管理権フラグ
        /// </summary>
        [Column("manager_indc")]
        public string ManagerIndc { get; set; }
        /// <summary>ユーザ名称
        /// </summary>
        [Column("user_local_name")]
        public string UserLocalName { get; set; }
        /// <summary>ユーザー名
        /// </summary>
        [Column("user_name")]
        public string UserName { get; set; }
        /// <summary>有効フラグ
        /// </summary>
        [Column("valid_indc")]
        public string ValidIndc { get; set; }
        /// <summary>
        /// Set only by GetInstance; it decides the dialect of every query string this instance
        /// builds and is handed on by Clone.
        /// </summary>
        private string ProviderName { get; set; }
        /// <summary>
        /// For example, "MySql.Data" would pick the MySQL strings, a name containing "SqlServer"
        /// would add with(nolock), and any other name makes each query method throw
        /// NotSupportedException.
        /// </summary>
        public static FamilyGroupManagerUserViewEntity GetInstance(string providerName)
        {
            return new FamilyGroupManagerUserViewEntity { ProviderName = providerName };
        }

        public virtual void CopyFrom(FamilyGroupManagerUserViewEntity source)
        {
            CopyFrom(source, true);
        }

        /// <summary>
        /// Copies all six columns, each a string, so both objects then share the same string
        /// instances. A null source throws before any assignment. The includeSystemFields branch is
        /// empty, so true and false give the same result.
        /// </summary>
        public virtual void CopyFrom(FamilyGroupManagerUserViewEntity source, bool includeSystemFields)
        {
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }

            this.FamilyLocalName = source.FamilyLocalName;
            this.FamilyName = source.FamilyName;
            this.ManagerIndc = source.ManagerIndc;
            this.UserLocalName = source.UserLocalName;
            this.UserName = source.UserName;
            this.ValidIndc = source.ValidIndc;

            if (includeSystemFields)
            {
            }
        }

        /// <summary>
        /// Property-name constants matching the property names one to one.
        /// </summary>
        public const string FAMILY_LOCAL_NAME = "FamilyLocalName" ;

        public const string FAMILY_NAME = "FamilyName" ;

        public const string MANAGER_INDC = "ManagerIndc" ;

        public const string USER_LOCAL_NAME = "UserLocalName" ;

        public const string USER_NAME = "UserName" ;

        public const string VALID_INDC = "ValidIndc" ;

        public const string DB_NAME_FAMILY_GROUP_MANAGER_USER_VIEW = "family_group_manager_user_view";
        /// <summary>
        /// The same columns in the same order as the literal select strings; a new view column has
        /// to be added to both and to CopyFrom.
        /// </summary>
        public const string DB_NAME_FIELDS = "family_local_name,family_name,manager_indc,user_local_name,user_name,valid_indc";

        public const string DB_FAMILY_LOCAL_NAME = "family_local_name";
        public const string DB_FAMILY_NAME = "family_name";
        public const string DB_MANAGER_INDC = "manager_indc";
        public const string DB_USER_LOCAL_NAME = "user_local_name";
        public const string DB_USER_NAME = "user_name";
        public const string DB_VALID_INDC = "valid_indc";
        /// <summary>
        /// "MySql" is checked before "SqlServer", and the match is case-sensitive.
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
            return " select family_local_name,family_name,manager_indc,user_local_name,user_name,valid_indc from family_group_manager_user_view   " ;
        }

        public string GetSelectFromByBySqlServer()
        {
            // with(nolock) lets SQL Server read the view without shared locks, at the cost of
            // possibly seeing uncommitted data.
            return " select family_local_name,family_name,manager_indc,user_local_name,user_name,valid_indc from family_group_manager_user_view  with(nolock) " ;
        }

        /// <summary>
        /// sqlWhere follows "where 1=1" directly, so an empty string counts every row and a filter
        /// must start with " and ".
        /// </summary>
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
            return " select count(*) from family_group_manager_user_view   where 1=1 " + sqlWhere;
        }
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return " select count(*) from family_group_manager_user_view  with(nolock) where 1=1 " + sqlWhere;
        }

        /// <summary>
        /// Returns one page of the view; start counts pages from 1.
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
            // Any sort direction other than "desc", such as null or "DESC", is turned into "asc".
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // family_local_name is the fallback sort here, used when orderby is empty or is not
            // found inside DB_NAME_FIELDS; "user_local_name" passes, "email" does not.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_FAMILY_LOCAL_NAME;

            // limit 25 with start 4 gives 75, so the page holds rows 76 to 100; start 0 makes skip
            // negative and the page then starts at row 1.
            int skip = limit * (start - 1);

            // The inner query numbers the filtered rows in sort order, and the outer one keeps num
            // above skip and returns at most limit rows.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_FAMILY_GROUP_MANAGER_USER_VIEW}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }

        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_FAMILY_LOCAL_NAME;

            // A limit of 0 or less drops TOP, and with limit 0 the offset is 0, so every filtered
            // row is returned.
            string top = limit > 0 ? $"top {limit}" : "";
            // SQL Server has no LIMIT here, so TOP plus the num filter does the paging: limit 25
            // with start 2 returns num 26 to 50.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_FAMILY_GROUP_MANAGER_USER_VIEW}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }

        /// <summary>
        /// 复制一个新的对象。
        /// </summary>
        /// <returns></returns>
        public FamilyGroupManagerUserViewEntity Clone()
        {
            // The new object shares the provider name and receives every column through
            // CopyFrom(this).
            var result = GetInstance(ProviderName);
            result.CopyFrom(this);
            
            return result;
        }
    }
}
