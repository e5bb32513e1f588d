/*
 * Maps the family_tree_spouse_map_view view, whose rows carry a person's names, surname and gender
 * next to the spouse's ID, names and surname, plus the marriage dates, type, ordering and remark.
 * The entity builds SQL strings and copies values without running queries. A provider name set by
 * GetInstance decides whether the select, count and paged getters return MySQL or SQL Server text,
 * and any other name raises NotSupportedException. The view maps no audit columns, so the
 * includeSystemFields flag of CopyFrom changes nothing. Paging sorts by common_name when no valid
 * column is given, and Clone keeps the provider by combining GetInstance with CopyFrom.
 */
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Authorization;

namespace RalreVel.Master.Entity
{
    /// <summary>
    /// 家族树成员配偶关系显示视图-族员
    /// </summary>
    [TypeScriptAttribute]
    [System.ComponentModel.DataAnnotations.Schema.Table("family_tree_spouse_map_view")]
    public class FamilyTreeSpouseMapViewEntity : ViewEntityBase
    {
        /// <summary>族员通用名称</summary>
        public const string COMMON_NAME = "CommonName";
        /// <summary>离婚日期</summary>
        public const string DIVORCE_DATE = "DivorceDate";
        /// <summary>离婚日期文本信息</summary>
        public const string DIVORCE_DATE_TEXT = "DivorceDateText";
        /// <summary>性别</summary>
        public const string GENDER = "Gender";
        /// <summary>族员家谱姓名</summary>
        public const string GENEALOGY_NAME = "GenealogyName";
        /// <summary>是否当前配偶</summary>
        public const string IS_CURRENT = "IsCurrent";
        /// <summary>结婚日期</summary>
        public const string MARRY_DATE = "MarryDate";
        /// <summary>结婚日期文本信息</summary>
        public const string MARRY_DATE_TEXT = "MarryDateText";
        /// <summary>婚姻类型</summary>
        public const string MARRY_TYPE = "MarryType";
        /// <summary>排序</summary>
        public const string ORDERBY = "Orderby";
        /// <summary>家族树成员ID</summary>
        public const string PERSON_ID = "PersonId";
        /// <summary>备注信息</summary>
        public const string REMARK = "Remark";
        /// <summary>配偶通用名称</summary>
        public const string SPOUSE_COMMON_NAME = "SpouseCommonName";
        /// <summary>配偶族员家谱姓名</summary>
        public const string SPOUSE_GENEALOGY_NAME = "SpouseGenealogyName";
        /// <summary>配偶ID</summary>
        public const string SPOUSE_ID = "SpouseId";
        /// <summary>配偶家族表</summary>
        public const string SPOUSE_SURNAME = "SpouseSurname";
        /// <summary>族员家族表</summary>
        public const string SURNAME = "Surname";
        /// <summary>家族树ID</summary>
        public const string TREE_ID = "TreeId";


        /// <summary>数据库表名 - 家族树成员配偶关系显示视图-族员</summary>
        public const string DB_NAME_FAMILY_TREE_SPOUSE_MAP_VIEW = "family_tree_spouse_map_view";
        /// <summary>数据库表所有字段名</summary>
        public const string DB_NAME_FIELDS = "common_name,divorce_date,divorce_date_text,gender,genealogy_name,is_current,marry_date,marry_date_text,marry_type,orderby,person_id,remark,spouse_common_name,spouse_genealogy_name,spouse_id,spouse_surname,surname,tree_id";
        /// <summary>族员通用名称</summary>
        public const string DB_COMMON_NAME = "common_name";
        /// <summary>离婚日期</summary>
        public const string DB_DIVORCE_DATE = "divorce_date";
        /// <summary>离婚日期文本信息</summary>
        public const string DB_DIVORCE_DATE_TEXT = "divorce_date_text";
        /// <summary>性别</summary>
        public const string DB_GENDER = "gender";
        /// <summary>族员家谱姓名</summary>
        public const string DB_GENEALOGY_NAME = "genealogy_name";
        /// <summary>是否当前配偶</summary>
        public const string DB_IS_CURRENT = "is_current";
        /// <summary>结婚日期</summary>
        public const string DB_MARRY_DATE = "marry_date";
        /// <summary>结婚日期文本信息</summary>
        public const string DB_MARRY_DATE_TEXT = "marry_date_text";
        /// <summary>婚姻类型</summary>
        public const string DB_MARRY_TYPE = "marry_type";
        /// <summary>排序</summary>
        public const string DB_ORDERBY = "orderby";
        /// <summary>家族树成员ID</summary>
        public const string DB_PERSON_ID = "person_id";
        /// <summary>备注信息</summary>
        public const string DB_REMARK = "remark";
        /// <summary>配偶通用名称</summary>
        public const string DB_SPOUSE_COMMON_NAME = "spouse_common_name";
        /// <summary>配偶族员家谱姓名</summary>
        public const string DB_SPOUSE_GENEALOGY_NAME = "spouse_genealogy_name";
        /// <summary>配偶ID</summary>
        public const string DB_SPOUSE_ID = "spouse_id";
        /// <summary>配偶家族表</summary>
        public const string DB_SPOUSE_SURNAME = "spouse_surname";
        /// <summary>族员家族表</summary>
        public const string DB_SURNAME = "surname";
        /// <summary>家族树ID</summary>
        public const string DB_TREE_ID = "tree_id";


        /// <summary>
        /// 家族树成员配偶关系显示视图-族员默认构造function
        /// </summary>
        public FamilyTreeSpouseMapViewEntity()
        {
        }


        /// <summary>族员通用名称</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("common_name")]
        public string CommonName { get; set; }
        /// <summary>离婚日期</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("divorce_date")]
        public System.Nullable<System.DateTime> DivorceDate { get; set; }
        /// <summary>离婚日期文本信息</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("divorce_date_text")]
        public string DivorceDateText { get; set; }
        /// <summary>性别</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("gender")]
        public string Gender { get; set; }
        /// <summary>族员家谱姓名</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("genealogy_name")]
        public string GenealogyName { get; set; }
        /// <summary>是否当前配偶</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("is_current")]
        public string IsCurrent { get; set; }
        /// <summary>结婚日期</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("marry_date")]
        public System.Nullable<System.DateTime> MarryDate { get; set; }
        /// <summary>结婚日期文本信息</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("marry_date_text")]
        public string MarryDateText { get; set; }
        /// <summary>婚姻类型</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("marry_type")]
        public string MarryType { get; set; }
        /// <summary>排序</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("orderby")]
        public int Orderby { get; set; }
        /// <summary>家族树成员ID</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("person_id")]
        public string PersonId { get; set; }
        /// <summary>备注信息</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("remark")]
        public string Remark { get; set; }
        /// <summary>配偶通用名称</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("spouse_common_name")]
        public string SpouseCommonName { get; set; }
        /// <summary>配偶族员家谱姓名</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("spouse_genealogy_name")]
        public string SpouseGenealogyName { get; set; }
        /// <summary>配偶ID</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("spouse_id")]
        public string SpouseId { get; set; }
        /// <summary>配偶家族表</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("spouse_surname")]
        public string SpouseSurname { get; set; }
        /// <summary>族员家族表</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("surname")]
        public string Surname { get; set; }
        /// <summary>家族树ID</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("tree_id")]
        public string TreeId { get; set; }


        /// <summary>
        /// Only GetInstance assigns this. Instances from the public constructor keep it null, and
        /// the SQL getters call Contains on it, so GetInstance is the required way to create an
        /// instance that can produce SQL.
        /// </summary>
        private string ProviderName { get; set; }
        /// <summary>
        /// 获得家族树成员配偶关系显示视图-族员对象数据库数实例
        /// </summary>
        /// <param name="providerName">实体类数据库链接提供者名称</param>
        public static FamilyTreeSpouseMapViewEntity GetInstance(string providerName)
        {
            // No check is made here. An unsupported name is accepted and only fails when a SQL
            // getter is called.
            return new FamilyTreeSpouseMapViewEntity()
            {
                ProviderName = providerName,
            };
        }

        #region public virtual void CopyFrom(FamilyTreeSpouseMapViewEntity source) 复制对象数据
        /// <summary>
        /// 复制对象数据-包含系统属性
        /// </summary>
        /// <param name="source">源数据实体</param>
        public virtual void CopyFrom(FamilyTreeSpouseMapViewEntity source)
        {
            // The flag passed here has no effect for this view, since the two-argument overload
            // copies the same columns either way.
            CopyFrom(source, true);
        }
        #endregion


        #region public virtual void CopyFrom(FamilyTreeSpouseMapViewEntity source, bool includeSystemFields) 复制对象数据
        /// <summary>
        /// 复制对象数据
        /// </summary>
        /// <param name="source">源数据实体</param>
        /// <param name="includeSystemFields">是否包含系统属性<c>true:包含系统属性</c><c>false:不包含系统属性</c></param>
        public virtual void CopyFrom(FamilyTreeSpouseMapViewEntity source, bool includeSystemFields)
        {
            // Null is rejected up front, so the target is not partly overwritten.
            if (source == null)
            {
                // A fixed message identifies the null source instead of relying on a failing
                // property access.
                throw new System.NullReferenceException("Source entity is null.");
            }
            // All eighteen mapped columns are copied by plain assignment. Strings share
            // references, which is harmless because strings are immutable.
            CommonName = source.CommonName;
            // The nullable date columns keep a null from the source. Their text counterparts are
            // copied separately and are not derived from the dates.
            DivorceDate = source.DivorceDate;
            DivorceDateText = source.DivorceDateText;
            Gender = source.Gender;
            GenealogyName = source.GenealogyName;
            IsCurrent = source.IsCurrent;
            MarryDate = source.MarryDate;
            MarryDateText = source.MarryDateText;
            MarryType = source.MarryType;
            // Orderby is an int and copies as 0 from a source where it was never set.
            Orderby = source.Orderby;
            PersonId = source.PersonId;
            Remark = source.Remark;
            SpouseCommonName = source.SpouseCommonName;
            SpouseGenealogyName = source.SpouseGenealogyName;
            // SpouseId and the spouse name columns are copied like the person's own. ProviderName
            // is not copied.
            SpouseId = source.SpouseId;
            SpouseSurname = source.SpouseSurname;
            Surname = source.Surname;
            TreeId = source.TreeId;
            // This block is empty because the view has no audit columns. Both values of
            // includeSystemFields therefore give the same result.
            if (includeSystemFields)
            {
            }
        }
        #endregion


        #region public override string GetSelectFrom() 取查询表FROM部分sql文
        /// <summary>
        /// 取查询表FROM部分sql文
        /// </summary>
        public override string GetSelectFrom()
        {
            // Ordinal, case-sensitive tests with MySql first. A provider name that contains both
            // words is treated as MySQL.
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
                // Any provider name containing neither word ends here, and the exception message
                // includes it.
                throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        /// <summary>
        /// 取查询表FROM部分sql文-MySql数据库
        /// </summary>
        public string GetSelectFromByMySql()
        {
            // The column list mirrors DB_NAME_FIELDS. The view name appears literally here but
            // through DB_NAME_FAMILY_TREE_SPOUSE_MAP_VIEW in the paged queries, so a rename has to
            // touch both.
            return " select common_name,divorce_date,divorce_date_text,gender,genealogy_name,is_current,marry_date,marry_date_text,marry_type,orderby,person_id,remark,spouse_common_name,spouse_genealogy_name,spouse_id,spouse_surname,surname,tree_id from family_tree_spouse_map_view   ";
        }
        /// <summary>
        /// 取查询表FROM部分sql文-SqlServer数据库
        /// </summary>
        public string GetSelectFromByBySqlServer()
        {
            // The SQL Server variant differs only by with(nolock), which reads without shared
            // locks and can include uncommitted rows.
            return " select common_name,divorce_date,divorce_date_text,gender,genealogy_name,is_current,marry_date,marry_date_text,marry_type,orderby,person_id,remark,spouse_common_name,spouse_genealogy_name,spouse_id,spouse_surname,surname,tree_id from family_tree_spouse_map_view  with(nolock) ";
        }
        #endregion


        #region public override string GetSelectCountFrom(string sqlWhere) 取查询记录数量的sql文
        /// <summary>
        /// 取查询记录数量的sql文
        /// </summary>
        /// <param name="sqlWhere">WHERE后面的sql文，如：" and F_USER_CD = 'A001'"</param>
        public override string GetSelectCountFrom(string sqlWhere)
        {
            // Uses the same provider matching as GetSelectFrom.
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
            // sqlWhere is appended after where 1=1 without changes. It must be empty or start with
            // "and", and a null value concatenates as empty and counts every row of the view.
            return " select count(*) from family_tree_spouse_map_view   where 1=1 " + sqlWhere;
        }
        /// <summary>
        /// 取查询记录数量的sql文-SqlServer数据库
        /// </summary>
        /// <param name="sqlWhere">WHERE后面的sql文，如：" and F_USER_CD = 'A001'"</param>
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            // Same count with the with(nolock) hint inserted before where.
            return " select count(*) from family_tree_spouse_map_view  with(nolock) where 1=1 " + sqlWhere;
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
            // Passes the paging arguments through unchanged. Sort and direction are normalised in
            // the provider-specific methods.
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
            // Any direction other than the trimmed exact text desc becomes asc, including null and
            // "DESC".
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // The column is accepted when it occurs as a substring of the DB_NAME_FIELDS text.
            // Null, empty or unmatched values sort by common_name.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_COMMON_NAME;
            // start is a 1-based page number: limit 15 with start 4 gives skip 15 * 3 = 45, and
            // start 1 gives 0.
            int skip = limit * (start - 1);
            // The subquery numbers the filtered rows in the chosen order, and the outer query
            // keeps num above skip, orders by num and takes limit rows. Limit 15 with start 4
            // returns rows 46 to 60, and limit 0 returns nothing.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_FAMILY_TREE_SPOUSE_MAP_VIEW}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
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
            // Direction handling matches the MySQL form.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // Column handling matches the MySQL form, falling back to common_name.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_COMMON_NAME;
            // A limit of 0 or below drops the top clause, so the query returns every row past the
            // skip instead of none.
            string top = limit > 0 ? $"top {limit}" : "";
            // Limit 15 with start 4 becomes "top 15 ... where num> 45 order by num", which is rows
            // 46 to 60.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_FAMILY_TREE_SPOUSE_MAP_VIEW}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }
        #endregion


        #region public FamilyTreeSpouseMapViewEntity Clone() 克隆对象
        /// <summary>
        /// 克隆对象
        /// </summary>
        public FamilyTreeSpouseMapViewEntity Clone()
        {
            // GetInstance gives the clone the same provider, because CopyFrom does not touch
            // ProviderName.
            FamilyTreeSpouseMapViewEntity target = GetInstance(ProviderName);
            // Copies all eighteen columns into the new instance. The instance is independent, so
            // later changes to either object do not affect the other.
            target.CopyFrom(this);
            return target;
        }
        #endregion
    }
}
