/*
 * Builds SQL text for reading the family_tree_permission_user_view view and copies its values
 * between instances; it runs no queries itself. GetInstance stores a provider name. The plain
 * select, the count and the paged select each read that name to choose a MySQL or a SQL Server
 * form, and any other name raises NotSupportedException. The paged form numbers the filtered rows
 * with row_number() in the chosen order and skips whole pages. Clone pairs GetInstance with
 * CopyFrom, so the copy keeps the same provider.
 */
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Authorization;

namespace RalreVel.Master.Entity
{
    /// <summary>
    /// 家族树成员权限归属用户视图-族员
    /// </summary>
    [TypeScriptAttribute]
    [System.ComponentModel.DataAnnotations.Schema.Table("family_tree_permission_user_view")]
    public class FamilyTreePermissionUserViewEntity : ViewEntityBase
    {
        /// <summary>创建日期</summary>
        public const string CREATED_DATETIME = "CreatedDatetime";
        /// <summary>管理员</summary>
        public const string MANAGER_INDC = "ManagerIndc";
        /// <summary>族员ID</summary>
        public const string PERSON_ID = "PersonId";
        /// <summary>族员本地化名称</summary>
        public const string PERSON_LOCAL_NAME = "PersonLocalName";
        /// <summary>家族树ID</summary>
        public const string TREE_ID = "TreeId";
        /// <summary>用户姓名</summary>
        public const string USER_LOCAL_NAME = "UserLocalName";
        /// <summary>用户名</summary>
        public const string USER_NAME = "UserName";
        /// <summary>是否可用</summary>
        public const string VALID_INDC = "ValidIndc";


        /// <summary>数据库表名 - 家族树成员权限归属用户视图-族员</summary>
        public const string DB_NAME_FAMILY_TREE_PERMISSION_USER_VIEW = "family_tree_permission_user_view";
        /// <summary>数据库表所有字段名</summary>
        public const string DB_NAME_FIELDS = "created_datetime,manager_indc,person_id,person_local_name,tree_id,user_local_name,user_name,valid_indc";
        /// <summary>创建日期</summary>
        public const string DB_CREATED_DATETIME = "created_datetime";
        /// <summary>管理员</summary>
        public const string DB_MANAGER_INDC = "manager_indc";
        /// <summary>族员ID</summary>
        public const string DB_PERSON_ID = "person_id";
        /// <summary>族员本地化名称</summary>
        public const string DB_PERSON_LOCAL_NAME = "person_local_name";
        /// <summary>家族树ID</summary>
        public const string DB_TREE_ID = "tree_id";
        /// <summary>用户姓名</summary>
        public const string DB_USER_LOCAL_NAME = "user_local_name";
        /// <summary>用户名</summary>
        public const string DB_USER_NAME = "user_name";
        /// <summary>是否可用</summary>
        public const string DB_VALID_INDC = "valid_indc";


        /// <summary>
        /// 家族树成员权限归属用户视图-族员默认构造function
        /// </summary>
        public FamilyTreePermissionUserViewEntity()
        {
        }


        /// <summary>创建日期</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("created_datetime")]
        public System.DateTime CreatedDatetime { get; set; }
        /// <summary>管理员</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("manager_indc")]
        public string ManagerIndc { get; set; }
        /// <summary>族员ID</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("person_id")]
        public string PersonId { get; set; }
        /// <summary>族员本地化名称</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("person_local_name")]
        public string PersonLocalName { get; set; }
        /// <summary>家族树ID</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("tree_id")]
        public string TreeId { get; set; }
        /// <summary>用户姓名</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("user_local_name")]
        public string UserLocalName { get; set; }
        /// <summary>用户名</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("user_name")]
        public string UserName { get; set; }
        /// <summary>是否可用</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("valid_indc")]
        public string ValidIndc { get; set; }


        /// <summary>
        /// Set only through the object initializer in GetInstance. An instance made with the public
        /// constructor leaves it null, and the provider checks below call Contains on it. Create
        /// instances through GetInstance before asking for any SQL.
        /// </summary>
        private string ProviderName { get; set; }
        /// <summary>
        /// 获得家族树成员权限归属用户视图-族员对象数据库数实例
        /// </summary>
        /// <param name="providerName">实体类数据库链接提供者名称</param>
        public static FamilyTreePermissionUserViewEntity GetInstance(string providerName)
        {
            // The name is stored as given, with no check. It is matched against MySql or SqlServer
            // only when one of the SQL getters runs.
            return new FamilyTreePermissionUserViewEntity()
            {
                ProviderName = providerName,
            };
        }

        #region public virtual void CopyFrom(FamilyTreePermissionUserViewEntity source) 复制对象数据
        /// <summary>
        /// 复制对象数据-包含系统属性
        /// </summary>
        /// <param name="source">源数据实体</param>
        public virtual void CopyFrom(FamilyTreePermissionUserViewEntity source)
        {
            // Passing true means CreatedDatetime is copied along with the data columns.
            CopyFrom(source, true);
        }
        #endregion


        #region public virtual void CopyFrom(FamilyTreePermissionUserViewEntity source, bool includeSystemFields) 复制对象数据
        /// <summary>
        /// 复制对象数据
        /// </summary>
        /// <param name="source">源数据实体</param>
        /// <param name="includeSystemFields">是否包含系统属性<c>true:包含系统属性</c><c>false:不包含系统属性</c></param>
        public virtual void CopyFrom(FamilyTreePermissionUserViewEntity source, bool includeSystemFields)
        {
            // A null source is rejected before any property is written, so the target is never
            // left partly copied.
            if (source == null)
            {
                throw new System.NullReferenceException("Source entity is null.");
            }
            // Each data column is copied by plain assignment. ProviderName is not copied, so the
            // target keeps the provider it was created with.
            ManagerIndc = source.ManagerIndc;
            PersonId = source.PersonId;
            PersonLocalName = source.PersonLocalName;
            TreeId = source.TreeId;
            UserLocalName = source.UserLocalName;
            UserName = source.UserName;
            ValidIndc = source.ValidIndc;
            // With false, CreatedDatetime keeps the target's current value, for example
            // DateTime.MinValue on a fresh instance.
            if (includeSystemFields)
            {
                CreatedDatetime = source.CreatedDatetime;
            }
        }
        #endregion


        #region public override string GetSelectFrom() 取查询表FROM部分sql文
        /// <summary>
        /// 取查询表FROM部分sql文
        /// </summary>
        public override string GetSelectFrom()
        {
            // String.Contains is ordinal and case-sensitive, and MySql is tested first. A name
            // containing both words takes the MySQL branch, and a lowercase "mysql" matches
            // neither and reaches the exception.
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
                // Every provider name containing neither substring ends here, and the message
                // carries the rejected name.
                throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        /// <summary>
        /// 取查询表FROM部分sql文-MySql数据库
        /// </summary>
        public string GetSelectFromByMySql()
        {
            // The column list is the same as DB_NAME_FIELDS. The leading and trailing spaces keep
            // the text separate when other SQL is concatenated onto it.
            return " select created_datetime,manager_indc,person_id,person_local_name,tree_id,user_local_name,user_name,valid_indc from family_tree_permission_user_view   ";
        }
        /// <summary>
        /// 取查询表FROM部分sql文-SqlServer数据库
        /// </summary>
        public string GetSelectFromByBySqlServer()
        {
            // This is the MySQL statement plus the SQL Server hint with(nolock), so the read takes
            // no shared locks and may see rows from uncommitted transactions.
            return " select created_datetime,manager_indc,person_id,person_local_name,tree_id,user_local_name,user_name,valid_indc from family_tree_permission_user_view  with(nolock) ";
        }
        #endregion


        #region public override string GetSelectCountFrom(string sqlWhere) 取查询记录数量的sql文
        /// <summary>
        /// 取查询记录数量的sql文
        /// </summary>
        /// <param name="sqlWhere">WHERE后面的sql文，如：" and F_USER_CD = 'A001'"</param>
        public override string GetSelectCountFrom(string sqlWhere)
        {
            // Dispatch uses the same order and the same matching as GetSelectFrom.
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
                throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        /// <summary>
        /// 取查询记录数量的sql文-MySql数据库
        /// </summary>
        /// <param name="sqlWhere">WHERE后面的sql文，如：" and F_USER_CD = 'A001'"</param>
        public string GetSelectCountFromByMySql(string sqlWhere)
        {
            // The fixed where 1=1 lets sqlWhere be appended verbatim, so it must be empty or begin
            // with "and", as in " and tree_id = 'x'". A null sqlWhere concatenates as an empty
            // string and counts every row.
            return " select count(*) from family_tree_permission_user_view   where 1=1 " + sqlWhere;
        }
        /// <summary>
        /// 取查询记录数量的sql文-SqlServer数据库
        /// </summary>
        /// <param name="sqlWhere">WHERE后面的sql文，如：" and F_USER_CD = 'A001'"</param>
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            // Same count, with the with(nolock) hint placed between the view name and where.
            return " select count(*) from family_tree_permission_user_view  with(nolock) where 1=1 " + sqlWhere;
        }
        #endregion


        #region public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere) 取得自定义查询Top行的sql文
        /// <summary>
        /// 取得自定义查询Top行的sql文
        /// </summary>
        /// <param name="limit">取得行数</param>
        /// <param name="start">查询开始页码</param>
        /// <param name="orderby">排序字段名</param>
        /// <param name="orderbytag">回避排序方式</param>
        /// <param name="sqlWhere">WHERE后面的sql文，如：" and F_USER_CD = 'A001'"</param>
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
                throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        /// <summary>
        /// 取得自定义查询Top行的sql文-MySql数据库
        /// </summary>
        /// <param name="limit">取得行数</param>
        /// <param name="start">查询开始页码</param>
        /// <param name="orderby">排序字段名</param>
        /// <param name="orderbytag">回避排序方式</param>
        /// <param name="sqlWhere">WHERE后面的sql文，如：" and F_USER_CD = 'A001'"</param>
        public string GetSelectTopFromByMySql(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // Only the exact text desc, after trimming, keeps descending order. Null, empty,
            // "DESC" or anything else becomes asc, so only these two words ever reach the SQL.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // orderby is kept only if it occurs as a substring of the comma-separated
            // DB_NAME_FIELDS. A null, empty or unlisted name falls back to created_datetime.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_CREATED_DATETIME;
            // start is a 1-based page number. With limit 10 and start 3, skip is 10 * (3 - 1) =
            // 20, and start 1 gives 0.
            int skip = limit * (start - 1);
            // The inner query numbers the filtered rows 1..n in the requested order. The outer
            // query keeps rows numbered above skip, sorts them by num and takes limit of them, so
            // limit 10 with start 3 returns rows 21 to 30. A limit of 0 produces LIMIT 0 and no
            // rows.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_FAMILY_TREE_PERMISSION_USER_VIEW}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }
        /// <summary>
        /// 取得自定义查询Top行的sql文-SqlServer数据库
        /// </summary>
        /// <param name="limit">取得行数</param>
        /// <param name="start">查询开始页码</param>
        /// <param name="orderby">排序字段名</param>
        /// <param name="orderbytag">回避排序方式</param>
        /// <param name="sqlWhere">WHERE后面的sql文，如：" and F_USER_CD = 'A001'"</param>
        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_CREATED_DATETIME;
            // A limit of 0 or less leaves out the top clause. Unlike the MySQL form, the statement
            // then returns every row above the skip, and with limit 0 the skip is also 0, so all
            // rows come back.
            string top = limit > 0 ? $"top {limit}" : "";
            // Paging here uses row_number with top instead of LIMIT. Limit 10 with start 3 yields
            // "top 10 ... where num> 20 order by num", which is rows 21 to 30.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_FAMILY_TREE_PERMISSION_USER_VIEW}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }
        #endregion


        #region public FamilyTreePermissionUserViewEntity Clone() 克隆对象
        /// <summary>
        /// 克隆对象
        /// </summary>
        public FamilyTreePermissionUserViewEntity Clone()
        {
            // GetInstance carries the provider over, because CopyFrom does not copy ProviderName.
            FamilyTreePermissionUserViewEntity target = GetInstance(ProviderName);
            // The one-argument CopyFrom includes CreatedDatetime, so the clone matches the source
            // in every mapped column.
            target.CopyFrom(this);
            return target;
        }
        #endregion
    }
}
