/*
 * Holds one row of the security_permission_function_map_view view, with permission, function and
 * page names and no audit columns. It builds the SQL to read the view. GetInstance records the
 * provider name, and each public SQL method uses it to choose a MySQL or SQL Server form of the
 * same statement. The paging forms number the filtered rows in the requested order and return one
 * page. CopyFrom copies the three names, and Clone combines GetInstance with CopyFrom to duplicate
 * an instance with its provider.
 */
using System;
using System.Data.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Authorization;
namespace RalreVel.Security.Entity 
{
#pragma warning disable
    [TypeScript]
    [Table("security_permission_function_map_view")]
    public class SecurityPermissionFunctionMapViewEntity : ViewEntityBase
    {
        public SecurityPermissionFunctionMapViewEntity() 
        {

        }

        #region Property，filed

        public const string PERMISSION_NAME = "PermissionName";
        public const string FUNCTION_NAME = "FunctionName";
        public const string PAGE_NAME = "PageName";

        public const string DB_NAME_SECURITY_PERMISSION_FUNCTION_MAP_VIEW = "security_permission_function_map_view";
        public const string DB_NAME_FIELDS = "permission_name,function_name,page_name";

        public const string DB_PERMISSION_NAME = "permission_name";
        public const string DB_FUNCTION_NAME = "function_name";
        public const string DB_PAGE_NAME = "page_name";

        [Column("permission_name")]
		public string PermissionName { get; set; }
	
        [Column("function_name")]
		public string FunctionName { get; set; }
	
        [Column("page_name")]
		public string PageName { get; set; }
		#endregion
	
		/// <summary>
		/// Set through GetInstance and kept by Clone. It is null on instances from new, and the SQL
		/// methods then throw.
		/// </summary>
		private string ProviderName { get; set; }

		public static SecurityPermissionFunctionMapViewEntity GetInstance(string providerName)
		{
			 return new SecurityPermissionFunctionMapViewEntity() { ProviderName = providerName };
		}

		#region IDbFactory 实体基本方法, 提供DataRow转实体对象方法
		
		public virtual void CopyFrom(SecurityPermissionFunctionMapViewEntity source)
		{
			CopyFrom(source, true);
		}
		/// <summary>
		/// 根据参数指定复制指定对象所有或部分属性
		/// </summary>
		/// <param name="source">源实体</param>
		/// <param name="includeSystemFields">是否包含属性CreatedDatetime, CreatedBay</param>
		public virtual void CopyFrom(SecurityPermissionFunctionMapViewEntity source, bool includeSystemFields)
		{
			if (source == null)
			{
				throw new NullReferenceException("Source entity is null.");
			}
		        this.PermissionName = source.PermissionName;
		        this.FunctionName = source.FunctionName;
		        this.PageName = source.PageName;
			// The view has no audit columns, so includeSystemFields makes no difference and both
			// overloads copy the same three names.
			if (includeSystemFields)
			{
			}
		}
		#endregion

		#region IDbFactory 生成Sql方法
		public override string GetSelectFrom()
		{
			// The provider is matched by case-sensitive substring, with MySql checked first. Any
			// name without either word throws NotSupportedException.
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
            return " select permission_name,function_name,page_name from security_permission_function_map_view   ";
		}

		public string GetSelectFromByBySqlServer()
		{
            return " select permission_name,function_name,page_name from security_permission_function_map_view  with(nolock) ";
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
            // Since 1=1 is always true, an empty sqlWhere counts every row of the view, and any
            // condition must begin with and.
            return " select count(*) from security_permission_function_map_view   where 1=1 " + sqlWhere;
		}

		public string GetSelectCountFromBySqlServer(string sqlWhere)
		{
            return " select count(*) from security_permission_function_map_view  with(nolock) where 1=1 " + sqlWhere;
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
			// Only the lower-case word desc, with or without spaces around it, gives a descending
			// order; every other value becomes asc.
			if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
			// Falls back to permission_name when the sort column is empty or is not a substring of
			// the three-column list.
			if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_PERMISSION_NAME;
			// start counts pages from 1. With limit 5 and start 2, skip is 5, so rows 6 to 10 are
			// returned.
			int skip = limit * (start - 1);
			// The subquery numbers the filtered rows, and the outer query skips and limits them;
			// limit 0 returns nothing.
			return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_PERMISSION_FUNCTION_MAP_VIEW}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";  
		}

		public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
		{
			if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
			if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_PERMISSION_NAME;
			// For a limit of 0 or less there is no top, and num > 0 returns every filtered row.
			string top = limit > 0 ? $"top {limit}" : "";
			// top sets the page size here. With limit 5 and start 2, this gives the 5 rows whose
			// num is above 5.
			return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_PERMISSION_FUNCTION_MAP_VIEW}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";  
		}
		#endregion

		/// <summary>
        /// 复制当前对象到一个新对象
        /// </summary>
		public SecurityPermissionFunctionMapViewEntity Clone()
		{
			// The clone keeps the provider through GetInstance and receives all three names from
			// CopyFrom.
			SecurityPermissionFunctionMapViewEntity _entity = GetInstance(ProviderName);
			_entity.CopyFrom(this);
			return _entity;
		}


		
	}
#pragma warning restore
}
