/*
 * Reads rows of family_group_permission_user_folder_view, which joins a family name and a user
 * name to a folder name, folder local name, file path and notice, and builds the select, count and
 * paging SQL for it. A provider name stored by GetInstance sends each query method to either the
 * MySQL or the SQL Server string, and any other name raises NotSupportedException. CopyFrom copies
 * all seven columns, and Clone makes a new instance with the same provider and then copies. The
 * view has no audit columns, so includeSystemFields has no effect. The column list is kept both in
 * DB_NAME_FIELDS and in the literal select strings.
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
    /// DB_NAME_FAMILY_GROUP_PERMISSION_USER_FOLDER_VIEW holds the same view name for the paging
    /// SQL; the two must agree.
    /// </summary>
    [Table("family_group_permission_user_folder_view")]
    [TypeScriptAttribute]
    public class FamilyGroupPermissionUserFolderViewEntity : ViewEntityBase
    {
        /// <summary>
        /// Without GetInstance the provider name is null, and every query method then throws
        /// NullReferenceException.
        /// </summary>
        public FamilyGroupPermissionUserFolderViewEntity()
        {
        }
        /// <summary>ファミリ名
        /// </summary>
        [Column("family_name")]
        public string FamilyName { get; set; }
        /// <summary>ファイルパス
        /// </summary>
        [Column("file_path")]
        public string FilePath { get; set; }
        /// <summary>フォルダ名称
        /// </summary>
        [Column("folder_local_name")]
        public string FolderLocalName { get; set; }
        /// <summary>フォルダ名
        /// </summary>
        [Column("folder_name")]
        public string FolderName { get; set; }
        /// <summary>備考
        /// </summary>
        [Column("notice")]
        public string Notice { get; set; }
        /// <summary>ユーザ名称
        /// </summary>
        [Column("user_local_name")]
        public string UserLocalName { get; set; }
        /// <summary>ユーザー名
        /// </summary>
        [Column("user_name")]
        public string UserName { get; set; }
        /// <summary>
        /// Written only by GetInstance; Clone reuses it so copies produce the same SQL dialect.
        /// </summary>
        private string ProviderName { get; set; }
        /// <summary>
        /// Contains is case-sensitive, so the name has to include "MySql" or "SqlServer" exactly as
        /// written.
        /// </summary>
        public static FamilyGroupPermissionUserFolderViewEntity GetInstance(string providerName)
        {
            return new FamilyGroupPermissionUserFolderViewEntity { ProviderName = providerName };
        }

        public virtual void CopyFrom(FamilyGroupPermissionUserFolderViewEntity source)
        {
            CopyFrom(source, true);
        }

        /// <summary>
        /// All seven string columns are copied regardless of includeSystemFields, since its branch
        /// is empty. A null source throws before any field changes.
        /// </summary>
        public virtual void CopyFrom(FamilyGroupPermissionUserFolderViewEntity source, bool includeSystemFields)
        {
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }

            this.FamilyName = source.FamilyName;
            this.FilePath = source.FilePath;
            this.FolderLocalName = source.FolderLocalName;
            this.FolderName = source.FolderName;
            this.Notice = source.Notice;
            this.UserLocalName = source.UserLocalName;
            this.UserName = source.UserName;

            if (includeSystemFields)
            {
            }
        }

        /// <summary>
        /// Property-name constants, each the same text as its property name.
        /// </summary>
        public const string FAMILY_NAME = "FamilyName" ;

        public const string FILE_PATH = "FilePath" ;

        public const string FOLDER_LOCAL_NAME = "FolderLocalName" ;

        public const string FOLDER_NAME = "FolderName" ;

        public const string NOTICE = "Notice" ;

        public const string USER_LOCAL_NAME = "UserLocalName" ;

        public const string USER_NAME = "UserName" ;

        public const string DB_NAME_FAMILY_GROUP_PERMISSION_USER_FOLDER_VIEW = "family_group_permission_user_folder_view";
        /// <summary>
        /// Select list and sort-column reference for paging, in the same order as the literal
        /// selects.
        /// </summary>
        public const string DB_NAME_FIELDS = "family_name,file_path,folder_local_name,folder_name,notice,user_local_name,user_name";

        public const string DB_FAMILY_NAME = "family_name";
        public const string DB_FILE_PATH = "file_path";
        public const string DB_FOLDER_LOCAL_NAME = "folder_local_name";
        public const string DB_FOLDER_NAME = "folder_name";
        public const string DB_NOTICE = "notice";
        public const string DB_USER_LOCAL_NAME = "user_local_name";
        public const string DB_USER_NAME = "user_name";
        /// <summary>
        /// The MySQL form is chosen when the name contains "MySql", even if "SqlServer" is also
        /// present.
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
            return " select family_name,file_path,folder_local_name,folder_name,notice,user_local_name,user_name from family_group_permission_user_folder_view   " ;
        }

        public string GetSelectFromByBySqlServer()
        {
            // with(nolock) reads the view without shared locks, so uncommitted rows can be
            // returned.
            return " select family_name,file_path,folder_local_name,folder_name,notice,user_local_name,user_name from family_group_permission_user_folder_view  with(nolock) " ;
        }

        /// <summary>
        /// A non-empty sqlWhere is joined right after "where 1=1", so it has to begin with " and ".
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
            return " select count(*) from family_group_permission_user_folder_view   where 1=1 " + sqlWhere;
        }
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return " select count(*) from family_group_permission_user_folder_view  with(nolock) where 1=1 " + sqlWhere;
        }

        /// <summary>
        /// start is the 1-based page number and limit is the number of rows per page.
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
            // Only "desc" after trimming sorts descending; null, empty and differently cased text
            // sort ascending.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // family_name is used whenever orderby is empty or cannot be found inside
            // DB_NAME_FIELDS; "file_path" passes, "email" falls back.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_FAMILY_NAME;

            // limit 50 with start 2 gives 50, so rows 51 to 100 are returned; start 1 gives 0.
            int skip = limit * (start - 1);

            // The row numbers follow the chosen order, the rows past skip are kept in that order,
            // and LIMIT ends the page, so limit 0 returns no rows.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_FAMILY_GROUP_PERMISSION_USER_FOLDER_VIEW}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }

        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_FAMILY_NAME;

            // Without a positive limit, TOP is dropped; limit 0 also makes the offset 0, which
            // returns every filtered row.
            string top = limit > 0 ? $"top {limit}" : "";
            // TOP with the inline offset does the paging: limit 50 with start 3 yields num 101 to
            // 150.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_FAMILY_GROUP_PERMISSION_USER_FOLDER_VIEW}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }

        /// <summary>
        /// 复制一个新的对象。
        /// </summary>
        /// <returns></returns>
        public FamilyGroupPermissionUserFolderViewEntity Clone()
        {
            // The new instance takes this provider name and then every column through
            // CopyFrom(this).
            var result = GetInstance(ProviderName);
            result.CopyFrom(this);
            
            return result;
        }
    }
}
