/*
 * Maps the read-only security_function_map_view, which pairs each parent and child function with
 * their local names, the child page name and an order value. It builds MySQL or SQL Server select,
 * count and paging SQL for the view. GetInstance stores the provider name that the three
 * overridden query methods use to choose a dialect method. The paging SQL numbers the filtered
 * rows with row_number() over a checked sort column, then takes one page by that number. The view
 * has no audit columns, so the CopyFrom flag changes nothing.
 */
using System;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.DatabaseAccessor.Entity;

namespace RalreVel.Security.Entity
{
    /// <summary>
    /// Table:security_function_map_view
    /// </summary>
    [TypeScript]
    [Table("security_function_map_view")]
    public class SecurityFunctionMapViewEntity : ViewEntityBase
    {
		#region Constructors

        /// <summary>
        /// A bare instance has a null ProviderName, and its query methods fail until GetInstance is
        /// used instead.
        /// </summary>
        public SecurityFunctionMapViewEntity() { }

        #endregion

		#region Fields

        public const string ORDERBY = "Orderby";
        public const string PARENT_FUNCTION_NAME = "ParentFunctionName";
        public const string PARENT_FUNCTION_LOCAL_NAME = "ParentFunctionLocalName";
        public const string SON_FUNCTION_NAME = "SonFunctionName";
        public const string SON_FUNCTION_LOCAL_NAME = "SonFunctionLocalName";
        public const string SON_PAGE_NAME = "SonPageName";		
        public const string DB_NAME_SECURITY_FUNCTION_MAP_VIEW = "security_function_map_view";
        /// <summary>
        /// The view's columns in select order; requested sort columns are checked against this
        /// text.
        /// </summary>
        public const string DB_NAME_FIELDS = "orderby,parent_function_name,parent_function_local_name,son_function_name,son_function_local_name,son_page_name";

        /// <summary>
        /// Default sort column of the paging builders.
        /// </summary>
        public const string DB_ORDERBY = "orderby";
        public const string DB_PARENT_FUNCTION_NAME = "parent_function_name";
        public const string DB_PARENT_FUNCTION_LOCAL_NAME = "parent_function_local_name";
        public const string DB_SON_FUNCTION_NAME = "son_function_name";
        public const string DB_SON_FUNCTION_LOCAL_NAME = "son_function_local_name";
        public const string DB_SON_PAGE_NAME = "son_page_name";		
        #endregion

		#region Properties
        [Column("orderby")]
        public int Orderby { get; set; }
        
        [Column("parent_function_name")]
        public string ParentFunctionName { get; set; }
        
        [Column("parent_function_local_name")]
        public string ParentFunctionLocalName { get; set; }
        
        [Column("son_function_name")]
        public string SonFunctionName { get; set; }
        
        [Column("son_function_local_name")]
        public string SonFunctionLocalName { get; set; }
        
        [Column("son_page_name")]
        public string SonPageName { get; set; }
        
        /// <summary>
        /// Only GetInstance assigns this; CopyFrom does not copy it.
        /// </summary>
        private string ProviderName { get; set; }
        #endregion

        #region Method

		/// <summary>
        /// 创建实例
        /// </summary>		
		public static SecurityFunctionMapViewEntity GetInstance(string providerName)
        {
            return new SecurityFunctionMapViewEntity() { ProviderName = providerName };
        }

        /// <summary>
        /// 拷贝
        /// </summary>		
		public virtual void CopyFrom(SecurityFunctionMapViewEntity source)
        {
            // Kept in the same form as the other entities; the flag makes no difference for this
            // view.
            CopyFrom(source, true);
        }
        /// <summary>
        /// 拷贝
        /// </summary>		
		public virtual void CopyFrom(SecurityFunctionMapViewEntity source, bool includeSystemFields)
        {     
            if (source == null)
            {
                // A null source throws NullReferenceException with this message.
                throw new System.NullReferenceException("Source entity is null.");
            }
            // All six view columns are copied in every case.
            this.Orderby = source.Orderby;
            this.ParentFunctionName = source.ParentFunctionName;
            this.ParentFunctionLocalName = source.ParentFunctionLocalName;
            this.SonFunctionName = source.SonFunctionName;
            this.SonFunctionLocalName = source.SonFunctionLocalName;
            this.SonPageName = source.SonPageName;	
            // The view has no audit columns, so nothing happens here whether the flag is true or
            // false.
            if (includeSystemFields)
            {
            }
        }

        /// <summary>
        /// 实体对应db表名
        /// </summary>
        public override string GetSelectFrom()
        {
            // Case-sensitive substring tests, with "MySql" checked first; any provider name that
            // contains neither word throws NotSupportedException.
            if (ProviderName.Contains("MySql")) 
            {
                return this.GetSelectFromByMySql();
            }
            else if (ProviderName.Contains("SqlServer"))
            {
                return this.GetSelectFromByBySqlServer();
            }
            else
            {
                throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        /// <summary>
        /// 实体对应db表名
        /// </summary>
        public string GetSelectFromByMySql()
        {
            return " select orderby,parent_function_name,parent_function_local_name,son_function_name,son_function_local_name,son_page_name from security_function_map_view   ";
        }
        /// <summary>
        /// 实体对应db表名
        /// </summary>
        public string GetSelectFromByBySqlServer()
        {
            // Identical to the MySQL text apart from the with(nolock) hint after the view name.
            return " select orderby,parent_function_name,parent_function_local_name,son_function_name,son_function_local_name,son_page_name from security_function_map_view  with(nolock) ";
        }
        public override string GetSelectCountFrom(string sqlWhere)
        {
            if (ProviderName.Contains("MySql"))
            {
                return this.GetSelectCountFromByMySql(sqlWhere);
            }
            else if (ProviderName.Contains("SqlServer"))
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
            // The filter goes after "where 1=1", so an empty or null sqlWhere counts every row in
            // the view.
            return " select count(*) from security_function_map_view   where 1=1 " + sqlWhere;
        }
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return " select count(*) from security_function_map_view  with(nolock) where 1=1 " + sqlWhere;
        }
        public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (ProviderName.Contains("MySql"))
            {
                return this.GetSelectTopFromByMySql(limit,start, orderby, orderbytag, sqlWhere);
            }
            else if (ProviderName.Contains("SqlServer"))
            {
                return this.GetSelectTopFromBySqlServer(limit, start, orderby, orderbytag, sqlWhere);
            }
            else
            {
                throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        public string GetSelectTopFromByMySql(int limit,int start, string orderby, string orderbytag, string sqlWhere)
        {
            // Trimmed "desc" is the only value that sorts descending; "DESC", null and empty all
            // sort ascending.
            if (string.IsNullOrEmpty(orderbytag)||orderbytag.Trim() != "desc")
                orderbytag = "asc";
            // A requested column that does not occur in DB_NAME_FIELDS is replaced by orderby.
            if (string.IsNullOrEmpty(orderby)||!DB_NAME_FIELDS.Contains(orderby))
                orderby = DB_ORDERBY;
            // Skip counts the rows before the page: limit 15 and start 4 give 45, so rows 46 to 60
            // are returned.
            int skip=limit * (start - 1);
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_FUNCTION_MAP_VIEW}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }
        public string GetSelectTopFromBySqlServer(int limit,int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag)||orderbytag.Trim() != "desc")
                orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby)||!DB_NAME_FIELDS.Contains(orderby))
                orderby = DB_ORDERBY;
            // With a positive limit, top caps the page; otherwise every numbered row after the
            // skip is returned.
            string top= limit > 0 ? $"top {limit}" : "";
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_FUNCTION_MAP_VIEW}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }
		
        public SecurityFunctionMapViewEntity Clone()
        {
            // Keeps the provider name so the clone can still build SQL.
            SecurityFunctionMapViewEntity dest = GetInstance(ProviderName);
            dest.CopyFrom(this);
            return dest;
        }
        #endregion
    }
}
