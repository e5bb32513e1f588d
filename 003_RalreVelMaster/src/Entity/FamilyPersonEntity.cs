using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Authorization;

namespace RalreVel.Master.Entity
{
    /// <summary>
    /// 家族成员信息
    /// 说    明：实体类
    /// </summary>
    [TypeScript()]
    [Table("family_person")]
    public class FamilyPersonEntity: ViewEntityBase
    {
        #region 成员变量
        /// <summary>
        /// 别名
        /// </summary>
        public const string ALIAS = "Alias";
        /// <summary>
        /// 头像文件
        /// </summary>
        public const string AVATAR_FILENAME = "AvatarFilename";
        /// <summary>
        /// 关联用户
        /// </summary>
        public const string BIND_USER_ID = "BindUserId";
        /// <summary>
        /// 出生日期
        /// </summary>
        public const string BIRTH_DATE = "BirthDate";
        /// <summary>
        /// 出生排序
        /// </summary>
        public const string BIRTH_ORDER = "BirthOrder";
        /// <summary>
        /// 出生备注
        /// </summary>
        public const string BIRTH_TEXT = "BirthText";
        /// <summary>
        /// 俗名
        /// </summary>
        public const string COMMON_NAME = "CommonName";
        /// <summary>
        /// 创建用户编号
        /// </summary>
        public const string CREATED_BY = "CreatedBy";
        /// <summary>
        /// 创建时间
        /// </summary>
        public const string CREATED_DATETIME = "CreatedDatetime";
        /// <summary>
        /// 死亡日期
        /// </summary>
        public const string DEATH_DATE = "DeathDate";
        /// <summary>
        /// 死亡备注
        /// </summary>
        public const string DEATH_TEXT = "DeathText";
        /// <summary>
        /// 职务
        /// </summary>
        public const string DUTY = "Duty";
        /// <summary>
        /// 学历
        /// </summary>
        public const string EDUCATION = "Education";
        /// <summary>
        /// 父母ID
        /// </summary>
        public const string FATHER_ID = "FatherId";
        /// <summary>
        /// 性别
        /// </summary>
        public const string GENDER = "Gender";
        /// <summary>
        /// 字辈
        /// </summary>
        public const string GENEALOGY_NAME = "GenealogyName";
        /// <summary>
        /// 毕业状况
        /// </summary>
        public const string GRADUATION_STATUS = "GraduationStatus";
        /// <summary>
        /// 尊称
        /// </summary>
        public const string HAO = "Hao";
        /// <summary>
        /// 简介
        /// </summary>
        public const string INTRODUCTION = "Introduction";
        /// <summary>
        /// 绑定用户
        /// </summary>
        public const string IS_BIND_USER = "IsBindUser";
        /// <summary>
        /// 生存状况
        /// </summary>
        public const string LIVE_STATUS = "LiveStatus";
        /// <summary>
        /// 职称
        /// </summary>
        public const string MAJOR = "Major";
        /// <summary>
        /// 婚姻状况
        /// </summary>
        public const string MARITAL_STATUS = "MaritalStatus";
        /// <summary>
        /// 母亲名
        /// </summary>
        public const string MOTHER_NAME = "MotherName";
        /// <summary>
        /// 家庭成员编号
        /// </summary>
        public const string PERSON_ID = "PersonId";
        /// <summary>
        /// 隐私设置
        /// </summary>
        public const string PRIVACY = "Privacy";
        /// <summary>
        /// 学校
        /// </summary>
        public const string SCHOOL = "School";
        /// <summary>
        /// 姓氏
        /// </summary>
        public const string SURNAME = "Surname";
        /// <summary>
        /// 称谓
        /// </summary>
        public const string TITLE = "Title";
        /// <summary>
        /// 族谱编号
        /// </summary>
        public const string TREE_ID = "TreeId";
        /// <summary>
        /// 更新用户编号
        /// </summary>
        public const string UPDATED_BY = "UpdatedBy";
        /// <summary>
        /// 更新时间
        /// </summary>
        public const string UPDATED_DATETIME = "UpdatedDatetime";
        /// <summary>
        /// 行辈
        /// </summary>
        public const string ZI = "Zi";
        /// <summary>
        /// 数据库的表或视图的名称
        /// </summary>
        public const string DB_NAME_FAMILY_PERSON = "family_person";
        /// <summary>
        /// 数据库的字段名列表
        /// </summary>
        public const string DB_NAME_FIELDS = "alias,avatar_filename,bind_user_id,birth_date,birth_order,birth_text,common_name,created_by,created_datetime,death_date,death_text,duty,education,father_id,gender,genealogy_name,graduation_status,hao,introduction,is_bind_user,live_status,major,marital_status,mother_name,person_id,privacy,school,surname,title,tree_id,updated_by,updated_datetime,zi";
        /// <summary>
        /// 别名
        /// </summary>
        public const string DB_ALIAS = "alias";
        /// <summary>
        /// 头像文件
        /// </summary>
        public const string DB_AVATAR_FILENAME = "avatar_filename";
        /// <summary>
        /// 关联用户
        /// </summary>
        public const string DB_BIND_USER_ID = "bind_user_id";
        /// <summary>
        /// 出生日期
        /// </summary>
        public const string DB_BIRTH_DATE = "birth_date";
        /// <summary>
        /// 出生排序
        /// </summary>
        public const string DB_BIRTH_ORDER = "birth_order";
        /// <summary>
        /// 出生备注
        /// </summary>
        public const string DB_BIRTH_TEXT = "birth_text";
        /// <summary>
        /// 俗名
        /// </summary>
        public const string DB_COMMON_NAME = "common_name";
        /// <summary>
        /// 创建用户编号
        /// </summary>
        public const string DB_CREATED_BY = "created_by";
        /// <summary>
        /// 创建时间
        /// </summary>
        public const string DB_CREATED_DATETIME = "created_datetime";
        /// <summary>
        /// 死亡日期
        /// </summary>
        public const string DB_DEATH_DATE = "death_date";
        /// <summary>
        /// 死亡备注
        /// </summary>
        public const string DB_DEATH_TEXT = "death_text";
        /// <summary>
        /// 职务
        /// </summary>
        public const string DB_DUTY = "duty";
        /// <summary>
        /// 学历
        /// </summary>
        public const string DB_EDUCATION = "education";
        /// <summary>
        /// 父母ID
        /// </summary>
        public const string DB_FATHER_ID = "father_id";
        /// <summary>
        /// 性别
        /// </summary>
        public const string DB_GENDER = "gender";
        /// <summary>
        /// 字辈
        /// </summary>
        public const string DB_GENEALOGY_NAME = "genealogy_name";
        /// <summary>
        /// 毕业状况
        /// </summary>
        public const string DB_GRADUATION_STATUS = "graduation_status";
        /// <summary>
        /// 尊称
        /// </summary>
        public const string DB_HAO = "hao";
        /// <summary>
        /// 简介
        /// </summary>
        public const string DB_INTRODUCTION = "introduction";
        /// <summary>
        /// 绑定用户
        /// </summary>
        public const string DB_IS_BIND_USER = "is_bind_user";
        /// <summary>
        /// 生存状况
        /// </summary>
        public const string DB_LIVE_STATUS = "live_status";
        /// <summary>
        /// 职称
        /// </summary>
        public const string DB_MAJOR = "major";
        /// <summary>
        /// 婚姻状况
        /// </summary>
        public const string DB_MARITAL_STATUS = "marital_status";
        /// <summary>
        /// 母亲名
        /// </summary>
        public const string DB_MOTHER_NAME = "mother_name";
        /// <summary>
        /// 家庭成员编号
        /// </summary>
        public const string DB_PERSON_ID = "person_id";
        /// <summary>
        /// 隐私设置
        /// </summary>
        public const string DB_PRIVACY = "privacy";
        /// <summary>
        /// 学校
        /// </summary>
        public const string DB_SCHOOL = "school";
        /// <summary>
        /// 姓氏
        /// </summary>
        public const string DB_SURNAME = "surname";
        /// <summary>
        /// 称谓
        /// </summary>
        public const string DB_TITLE = "title";
        /// <summary>
        /// 族谱编号
        /// </summary>
        public const string DB_TREE_ID = "tree_id";
        /// <summary>
        /// 更新用户编号
        /// </summary>
        public const string DB_UPDATED_BY = "updated_by";
        /// <summary>
        /// 更新时间
        /// </summary>
        public const string DB_UPDATED_DATETIME = "updated_datetime";
        /// <summary>
        /// 行辈
        /// </summary>
        public const string DB_ZI = "zi";
        #endregion

        #region 属性成员
        /// <summary>
        /// 别名
        /// </summary>
        [Column("alias")]
        public string Alias {get; set;}
        /// <summary>
        /// 头像文件
        /// </summary>
        [Column("avatar_filename")]
        public string AvatarFilename {get; set;}
        /// <summary>
        /// 关联用户
        /// </summary>
        [Column("bind_user_id")]
        public string BindUserId {get; set;}
        /// <summary>
        /// 出生日期
        /// </summary>
        [Column("birth_date")]
        public DateTime? BirthDate {get; set;}
        /// <summary>
        /// 出生排序
        /// </summary>
        [Column("birth_order")]
        public string BirthOrder {get; set;}
        /// <summary>
        /// 出生备注
        /// </summary>
        [Column("birth_text")]
        public string BirthText {get; set;}
        /// <summary>
        /// 俗名
        /// </summary>
        [Column("common_name")]
        public string CommonName {get; set;}
        /// <summary>
        /// 创建用户编号
        /// </summary>
        [Column("created_by")]
        public string CreatedBy {get; set;}
        /// <summary>
        /// 创建时间
        /// </summary>
        [Column("created_datetime")]
        public DateTime CreatedDatetime {get; set;}
        /// <summary>
        /// 死亡日期
        /// </summary>
        [Column("death_date")]
        public DateTime? DeathDate {get; set;}
        /// <summary>
        /// 死亡备注
        /// </summary>
        [Column("death_text")]
        public string DeathText {get; set;}
        /// <summary>
        /// 职务
        /// </summary>
        [Column("duty")]
        public string Duty {get; set;}
        /// <summary>
        /// 学历
        /// </summary>
        [Column("education")]
        public string Education {get; set;}
        /// <summary>
        /// 父母ID
        /// </summary>
        [Column("father_id")]
        public string FatherId {get; set;}
        /// <summary>
        /// 性别
        /// </summary>
        [Column("gender")]
        public string Gender {get; set;}
        /// <summary>
        /// 字辈
        /// </summary>
        [Column("genealogy_name")]
        public string GenealogyName {get; set;}
        /// <summary>
        /// 毕业状况
        /// </summary>
        [Column("graduation_status")]
        public string GraduationStatus {get; set;}
        /// <summary>
        /// 尊称
        /// </summary>
        [Column("hao")]
        public string Hao {get; set;}
        /// <summary>
        /// 简介
        /// </summary>
        [Column("introduction")]
        public string Introduction {get; set;}
        /// <summary>
        /// 绑定用户
        /// </summary>
        [Column("is_bind_user")]
        public string IsBindUser {get; set;}
        /// <summary>
        /// 生存状况
        /// </summary>
        [Column("live_status")]
        public string LiveStatus {get; set;}
        /// <summary>
        /// 职称
        /// </summary>
        [Column("major")]
        public string Major {get; set;}
        /// <summary>
        /// 婚姻状况
        /// </summary>
        [Column("marital_status")]
        public string MaritalStatus {get; set;}
        /// <summary>
        /// 母亲名
        /// </summary>
        [Column("mother_name")]
        public string MotherName {get; set;}
        /// <summary>
        /// 家庭成员编号
        /// </summary>
        [Key]
        [Column("person_id")]
        public string PersonId {get; set;}
        /// <summary>
        /// 隐私设置
        /// </summary>
        [Column("privacy")]
        public string Privacy {get; set;}
        /// <summary>
        /// 学校
        /// </summary>
        [Column("school")]
        public string School {get; set;}
        /// <summary>
        /// 姓氏
        /// </summary>
        [Column("surname")]
        public string Surname {get; set;}
        /// <summary>
        /// 称谓
        /// </summary>
        [Column("title")]
        public string Title {get; set;}
        /// <summary>
        /// 族谱编号
        /// </summary>
        [Column("tree_id")]
        public string TreeId {get; set;}
        /// <summary>
        /// 更新用户编号
        /// </summary>
        [Column("updated_by")]
        public string UpdatedBy {get; set;}
        /// <summary>
        /// 更新时间
        /// </summary>
        [Column("updated_datetime")]
        public DateTime UpdatedDatetime {get; set;}
        /// <summary>
        /// 行辈
        /// </summary>
        [Column("zi")]
        public string Zi {get; set;}

        /// <summary>
        /// Chooses the SQL dialect for the query builders below. Only GetInstance sets it, so an
        /// instance made with the public constructor has it null, and every GetSelect* override
        /// then throws a NullReferenceException on the Contains check.
        /// </summary>
        private string ProviderName{get;set;}
        #endregion

        #region 对象实例
        /// <summary>
        /// 创建默认实例
        /// </summary>
        public FamilyPersonEntity()
        {
        }
        /// <summary>
        /// 创建指定数据库实例
        /// </summary>
        /// <var name="providerName">指定数据库类型。通过DatabaseProvider.GetProviderName()获取。</param>
        public static FamilyPersonEntity GetInstance(string providerName)
        {
            // The provider name is matched by substring later, so pass the value from
            // DatabaseProvider.GetProviderName() as it is. Changing its casing or shortening it
            // can stop it from matching "MySql" or "SqlServer".
            return new FamilyPersonEntity(){ProviderName = providerName};
        }

        /// <summary>
        /// 复制参数指定实例的内容拷贝到当前实例中。
        /// </summary>
        /// <var name="source">源实例，从此实例中复制内容到当前实例中。</param>
        public virtual void CopyFrom(FamilyPersonEntity source)
        {
            // Copies system fields by default, so a plain copy also carries over the creator, the
            // updater and both timestamps.
            CopyFrom(source, true);
        }

        /// <summary>
        /// 复制参数指定实例的内容拷贝到当前实例中。
        /// </summary>
        /// <var name="source">源实例，从此实例中复制内容到当前实例中。</param>
        /// <var name="includeSystemFields">是否包含系统字段</param>
        public virtual void CopyFrom(FamilyPersonEntity source, bool includeSystemFields)
        {
            // A null source fails at once, before any field is written, so the target is never
            // left half copied.
            if(source == null)
            {
                throw new System.NullReferenceException("Source entity is null.");
            }
            // Assigns every mapped column, including the PersonId key. Both instances then
            // describe the same row.
            this.Alias = source.Alias;
            this.AvatarFilename = source.AvatarFilename;
            this.BindUserId = source.BindUserId;
            this.BirthDate = source.BirthDate;
            this.BirthOrder = source.BirthOrder;
            this.BirthText = source.BirthText;
            this.CommonName = source.CommonName;
            this.DeathDate = source.DeathDate;
            this.DeathText = source.DeathText;
            this.Duty = source.Duty;
            this.Education = source.Education;
            this.FatherId = source.FatherId;
            this.Gender = source.Gender;
            this.GenealogyName = source.GenealogyName;
            this.GraduationStatus = source.GraduationStatus;
            this.Hao = source.Hao;
            this.Introduction = source.Introduction;
            this.IsBindUser = source.IsBindUser;
            this.LiveStatus = source.LiveStatus;
            this.Major = source.Major;
            this.MaritalStatus = source.MaritalStatus;
            this.MotherName = source.MotherName;
            this.PersonId = source.PersonId;
            this.Privacy = source.Privacy;
            this.School = source.School;
            this.Surname = source.Surname;
            this.Title = source.Title;
            this.TreeId = source.TreeId;
            this.Zi = source.Zi;

            if(includeSystemFields)
            {
                this.CreatedBy = source.CreatedBy;
                this.CreatedDatetime = source.CreatedDatetime;
                this.UpdatedBy = source.UpdatedBy;
                this.UpdatedDatetime = source.UpdatedDatetime;
            }
        }
        #endregion

        #region 数据库SQL
        /// <summary>
        /// 查询数据的基础Sql语句
        /// </summary>
        public override string GetSelectFrom()
        {
            // String.Contains is case-sensitive and MySQL is tested first. A name holding both
            // "MySql" and "SqlServer" takes the MySQL branch, and "mysql" matches neither and
            // throws.
            if(ProviderName.Contains("MySql"))
            {
                return GetSelectFromByMySql();
            }
            else if(ProviderName.Contains("SqlServer"))
            {
                return GetSelectFromByBySqlServer();
            }
            else {
                // Any provider other than these two stops here rather than producing SQL in the
                // wrong dialect.
                throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        
        /// <summary>
        /// Returns a fixed text whose column order follows DB_NAME_FIELDS. Callers add their own
        /// where clause after the trailing spaces.
        /// </summary>
        public string GetSelectFromByMySql()
        {
            return " select alias,avatar_filename,bind_user_id,birth_date,birth_order,birth_text,common_name,created_by,created_datetime,death_date,death_text,duty,education,father_id,gender,genealogy_name,graduation_status,hao,introduction,is_bind_user,live_status,major,marital_status,mother_name,person_id,privacy,school,surname,title,tree_id,updated_by,updated_datetime,zi from family_person   ";
        }
        
        public string GetSelectFromByBySqlServer()
        {
            // Same column list as the MySQL text, plus the with(nolock) table hint that only SQL
            // Server accepts. It sits after the table name, so the caller's clause still follows
            // it.
            return " select alias,avatar_filename,bind_user_id,birth_date,birth_order,birth_text,common_name,created_by,created_datetime,death_date,death_text,duty,education,father_id,gender,genealogy_name,graduation_status,hao,introduction,is_bind_user,live_status,major,marital_status,mother_name,person_id,privacy,school,surname,title,tree_id,updated_by,updated_datetime,zi from family_person  with(nolock) ";
        }

        /// <summary>
        /// 查询符合条件的记录总数
        /// </summary>
        /// <var name="sqlWhere">条件</param>
        public override string GetSelectCountFrom(string sqlWhere)
        {
            // Same provider dispatch as GetSelectFrom, with the same case-sensitive match.
            if(ProviderName.Contains("MySql"))
            {
                return GetSelectCountFromByMySql(sqlWhere);
            }
            else if(ProviderName.Contains("SqlServer"))
            {
                return GetSelectCountFromBySqlServer(sqlWhere);
            }
            else {
                 throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        
        public string GetSelectCountFromByMySql(string sqlWhere)
        {
            // sqlWhere is added after "where 1=1", so it must start with "and" or be empty. For
            // example " and tree_id='t1'" counts one tree's members, and an empty string counts
            // the whole table.
            return " select count(*) from family_person   where 1=1 " + sqlWhere;
        }
        
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            // The hint comes before "where" because SQL Server requires table hints directly after
            // the table name.
            return " select count(*) from family_person  with(nolock) where 1=1 " + sqlWhere;
        }

        /// <summary>
        /// 查询前N条数据
        /// </summary>
        /// <var name="limit">查询结果的记录数</param>
        /// <var name="start">查询结果的起始位置编号，数值起始为1</param>
        /// <var name="orderby">排序的字段名，如Code。</param>
        /// <var name="orderbytag">排序方式，asc表示升序，desc表示降序。</param>
        /// <var name="sqlWhere">条件</param>
        public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // Both dialect builders normalise the sort arguments the same way. Only the paging
            // syntax differs.
            if(ProviderName.Contains("MySql"))
            {
                return GetSelectTopFromByMySql(limit, start, orderby, orderbytag, sqlWhere);
            }
            else if(ProviderName.Contains("SqlServer"))
            {
                return GetSelectTopFromBySqlServer(limit, start, orderby, orderbytag, sqlWhere);
            }
            else {
                throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        
        public string GetSelectTopFromByMySql(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // Only the exact lower-case "desc", after trimming, sorts descending. "DESC", null or
            // any other value becomes "asc", so nothing else reaches the SQL text.
            if(string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // The sort column must exactly match one of the lower-case database names in
            // DB_NAME_FIELDS, such as "birth_order". A property name like "BirthOrder" is not in
            // the list and falls back to person_id, the key.
            if(string.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0) orderby = DB_PERSON_ID;
            // start is 1-based. With limit 20 and start 3, skip is 40, and the page holds row
            // numbers 41 to 60. With start 1, skip is 0.
            int skip = limit * (start - 1);
            // row_number() numbers the filtered rows in the chosen order, then num > skip skips the
            // earlier pages and LIMIT keeps one page. A limit of 0 gives LIMIT 0, which returns no
            // rows.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_FAMILY_PERSON}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }
        
        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if(string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // Same whitelist and fallback as the MySQL builder, so both dialects sort a page
            // identically.
            if(string.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0) orderby = DB_PERSON_ID;
            // A limit of zero or below leaves out the top clause, so every row after the offset is
            // returned. With limit 0 the offset is 0 too, which returns all matching rows.
            string top = limit > 0 ? $"top {limit}" : "";
            // The offset is computed inline, the same way as in the MySQL builder. With limit 10
            // and start 2, num > 10, and top 10 keeps rows 11 to 20.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_FAMILY_PERSON}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 获取当前实体的深表副本。
        /// </summary>
        public FamilyPersonEntity Clone()
        {
            FamilyPersonEntity entity = GetInstance(ProviderName);
            // Goes through the one-argument overload, so the system fields and the key are copied
            // too.
            entity.CopyFrom(this);
            return entity;
        }
        #endregion
    }
}
