/*
 * Maps one row of the security_user table onto a class whose properties carry Column attributes,
 * with UserName as the key, and builds the SQL text used to read that table. Two sets of string
 * constants name every column twice, once by property name and once by database column name.
 * DB_NAME_FIELDS lists the column names in the same order as the literal select lists. An instance
 * made by GetInstance holds a provider name that GetSelectFrom, GetSelectCountFrom and
 * GetSelectTopFrom check before handing off to a MySQL or SQL Server variant, throwing
 * NotSupportedException for any other name. CopyFrom and Clone move field values between
 * instances, and the four created/updated audit fields are copied only when asked for.
 */
using RalreVel.Core.Authorization;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;

namespace RalreVel.Security.Entity
{
    /// <summary>
    /// 用户账号信息 实体映射类。
    /// </summary>
    [TypeScript]
    [Table("security_user")]
public class SecurityUserEntity : RalreVel.Core.DatabaseAccessor.Entity.ViewEntityBase   
{

	

        #region 字段名定义
        
        /// <summary>
        /// The constants in this region equal the property names exactly (USER_NAME is "UserName"),
        /// so a column added to the class needs a matching constant here.
        /// </summary>
        public const string CREATED_DATETIME = "CreatedDatetime";
                
        public const string CREATED_BY = "CreatedBy";
                
        public const string UPDATED_DATETIME = "UpdatedDatetime";
                
        public const string UPDATED_BY = "UpdatedBy";
                
        public const string USER_NAME = "UserName";
                
        public const string USER_LOCAL_NAME = "UserLocalName";
                
        public const string USER_ENG_NAME = "UserEngName";
                
        public const string COMPANY_NAME = "CompanyName";
                
        public const string INDUSTRY = "Industry";
                
        public const string USER_PASSWORD = "UserPassword";
                
        public const string USER_MOBILE = "UserMobile";
                
        public const string USER_ADDRESS = "UserAddress";
                
        public const string POSTCODE = "Postcode";
                
        public const string COMMUNITY = "Community";
                
        public const string USER_GRADE = "UserGrade";
                
        public const string USER_TYPE = "UserType";
                
        public const string USER_WECHAT_ACCOUNT = "UserWechatAccount";
                
        public const string USER_ALIPAY_ACCOUNT = "UserAlipayAccount";
                
        public const string USER_ALIPAY_ACCOUNT_IMG_PATH = "UserAlipayAccountImgPath";
                
        public const string USER_WECHAT_ACCOUNT_IMG_PATH = "UserWechatAccountImgPath";
                
        public const string USER_ICON_IMG_PATH = "UserIconImgPath";
                
        public const string USER_ACCOUNTS_EXPIRE_DATETIME = "UserAccountsExpireDatetime";
                
        public const string USER_IS_VALID_INDC = "UserIsValidIndc";
                
        public const string IS_FORECE_CHANGE_PASSWORD_INDC = "IsForeceChangePasswordIndc";
                
        public const string IS_ACCOUNTS_LOCKED_INDC = "IsAccountsLockedIndc";
                
        public const string ACCOUNTS_LOCKED_DATETIME = "AccountsLockedDatetime";
                
        public const string USER_REMARK = "UserRemark";
                
        public const string WELCOME_PAGE = "WelcomePage";
                
        public const string USER_TYPE_END_DATETIME = "UserTypeEndDatetime";
                
        public const string ROOM_NAME = "RoomName";
                
        public const string LAST_LOGIN_DATETIME = "LastLoginDatetime";
                
        public const string ERROR_LOGIN_COUNT = "ErrorLoginCount";
                
        public const string BIOMETRIC_CREDENTIAL_ID = "BiometricCredentialId";
                
        public const string BIOMETRIC_PUBLIC_KEY = "BiometricPublicKey";
                
        public const string BIOMETRIC_COUNTER = "BiometricCounter";
                
        public const string BIOMETRIC_DEVICE_NAME = "BiometricDeviceName";
                
        public const string BIOMETRIC_ENROLLED_AT = "BiometricEnrolledAt";
                
        public const string BIOMETRIC_LAST_USED_AT = "BiometricLastUsedAt";
                
        #endregion


		#region 数据库字段名定义

        /// <summary>
        /// The paged queries take the table name from this constant, while the plain select and
        /// count texts below spell it out literally, so a rename has to touch both places.
        /// </summary>
        public const string DB_NAME_SECURITY_USER = "security_user";

        /// <summary>
        /// Comma-separated column names with no spaces. GetSelectTopFromByMySql and
        /// GetSelectTopFromBySqlServer split this on ',' to check orderby and insert it as the
        /// select list of their queries, so a space after a comma would stop that column from
        /// matching. A new column goes here, into the two literal select strings, into a property
        /// and into CopyFrom.
        /// </summary>
        public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,user_name,user_local_name,user_eng_name,company_name,industry,user_password,user_mobile,user_address,postcode,community,user_grade,user_type,user_wechat_account,user_alipay_account,user_alipay_account_img_path,user_wechat_account_img_path,user_icon_img_path,user_accounts_expire_datetime,user_is_valid_indc,is_forece_change_password_indc,is_accounts_locked_indc,accounts_locked_datetime,user_remark,welcome_page,user_type_end_datetime,room_name,last_login_datetime,error_login_count,biometric_credential_id,biometric_public_key,biometric_counter,biometric_device_name,biometric_enrolled_at,biometric_last_used_at";
        
        /// <summary>
        /// These constants match the Column attribute values on the properties one for one, and
        /// they are the names that raw SQL and the orderby check use.
        /// </summary>
        public const string DB_CREATED_DATETIME = "created_datetime";
                
        public const string DB_CREATED_BY = "created_by";
                
        public const string DB_UPDATED_DATETIME = "updated_datetime";
                
        public const string DB_UPDATED_BY = "updated_by";
                
        /// <summary>
        /// Besides naming the key column, DB_USER_NAME is the sort column that both paged builders
        /// fall back to when orderby is empty or unknown.
        /// </summary>
        public const string DB_USER_NAME = "user_name";
                
        public const string DB_USER_LOCAL_NAME = "user_local_name";
                
        public const string DB_USER_ENG_NAME = "user_eng_name";
                
        public const string DB_COMPANY_NAME = "company_name";
                
        public const string DB_INDUSTRY = "industry";
                
        public const string DB_USER_PASSWORD = "user_password";
                
        public const string DB_USER_MOBILE = "user_mobile";
                
        public const string DB_USER_ADDRESS = "user_address";
                
        public const string DB_POSTCODE = "postcode";
                
        public const string DB_COMMUNITY = "community";
                
        public const string DB_USER_GRADE = "user_grade";
                
        public const string DB_USER_TYPE = "user_type";
                
        public const string DB_USER_WECHAT_ACCOUNT = "user_wechat_account";
                
        public const string DB_USER_ALIPAY_ACCOUNT = "user_alipay_account";
                
        public const string DB_USER_ALIPAY_ACCOUNT_IMG_PATH = "user_alipay_account_img_path";
                
        public const string DB_USER_WECHAT_ACCOUNT_IMG_PATH = "user_wechat_account_img_path";
                
        public const string DB_USER_ICON_IMG_PATH = "user_icon_img_path";
                
        public const string DB_USER_ACCOUNTS_EXPIRE_DATETIME = "user_accounts_expire_datetime";
                
        public const string DB_USER_IS_VALID_INDC = "user_is_valid_indc";
                
        public const string DB_IS_FORECE_CHANGE_PASSWORD_INDC = "is_forece_change_password_indc";
                
        public const string DB_IS_ACCOUNTS_LOCKED_INDC = "is_accounts_locked_indc";
                
        public const string DB_ACCOUNTS_LOCKED_DATETIME = "accounts_locked_datetime";
                
        public const string DB_USER_REMARK = "user_remark";
                
        public const string DB_WELCOME_PAGE = "welcome_page";
                
        public const string DB_USER_TYPE_END_DATETIME = "user_type_end_datetime";
                
        public const string DB_ROOM_NAME = "room_name";
                
        public const string DB_LAST_LOGIN_DATETIME = "last_login_datetime";
                
        public const string DB_ERROR_LOGIN_COUNT = "error_login_count";
                
        public const string DB_BIOMETRIC_CREDENTIAL_ID = "biometric_credential_id";
                
        public const string DB_BIOMETRIC_PUBLIC_KEY = "biometric_public_key";
                
        public const string DB_BIOMETRIC_COUNTER = "biometric_counter";
                
        public const string DB_BIOMETRIC_DEVICE_NAME = "biometric_device_name";
                
        public const string DB_BIOMETRIC_ENROLLED_AT = "biometric_enrolled_at";
                
        public const string DB_BIOMETRIC_LAST_USED_AT = "biometric_last_used_at";
                
        #endregion


		#region 构造方法
        /// <summary>
        /// This constructor leaves ProviderName unset; only GetInstance assigns it, and the three
        /// Get* dispatchers read it, so instances meant to build SQL should come from GetInstance.
        /// </summary>
        public SecurityUserEntity(){	}
		#endregion
		
		#region 属性
        /// <summary>
        /// 创建时间
        /// </summary>
        [Column("created_datetime")]  
        public DateTime CreatedDatetime { get; set; }
                
        /// <summary>
        /// 创建者
        /// </summary>
        [Column("created_by")]  
        public string CreatedBy { get; set; }
                
        /// <summary>
        /// 更新时间
        /// </summary>
        [Column("updated_datetime")]  
        public DateTime UpdatedDatetime { get; set; }
                
        /// <summary>
        /// 更新者
        /// </summary>
        [Column("updated_by")]  
        public string UpdatedBy { get; set; }
                
        /// <summary>
        /// 账户名
        /// </summary>
        [Key]  
        [Column("user_name")]  
        public string UserName { get; set; }
                
        /// <summary>
        /// 用户当地名
        /// </summary>
        [Column("user_local_name")]  
        public string UserLocalName { get; set; }
                
        /// <summary>
        /// 用户英文名
        /// </summary>
        [Column("user_eng_name")]  
        public string UserEngName { get; set; }
                
        /// <summary>
        /// 公司名
        /// </summary>
        [Column("company_name")]  
        public string CompanyName { get; set; }
                
        /// <summary>
        /// 行业
        /// </summary>
        [Column("industry")]  
        public string Industry { get; set; }
                
        /// <summary>
        /// 密码
        /// </summary>
        [Column("user_password")]  
        public string UserPassword { get; set; }
                
        /// <summary>
        /// 联系电话
        /// </summary>
        [Column("user_mobile")]  
        public string UserMobile { get; set; }
                
        /// <summary>
        /// 用户地址
        /// </summary>
        [Column("user_address")]  
        public string UserAddress { get; set; }
                
        /// <summary>
        /// 邮编
        /// </summary>
        [Column("postcode")]  
        public string Postcode { get; set; }
                
        /// <summary>
        /// 所属社区信息id
        /// </summary>
        [Column("community")]  
        public int Community { get; set; }
                
        /// <summary>
        /// 用户等级
        /// </summary>
        [Column("user_grade")]  
        public int UserGrade { get; set; }
                
        /// <summary>
        /// 用户类型
        /// </summary>
        [Column("user_type")]  
        public string UserType { get; set; }
                
        /// <summary>
        /// 微信账户
        /// </summary>
        [Column("user_wechat_account")]  
        public string UserWechatAccount { get; set; }
                
        /// <summary>
        /// 支付宝账户
        /// </summary>
        [Column("user_alipay_account")]  
        public string UserAlipayAccount { get; set; }
                
        /// <summary>
        /// 支付宝账户图片
        /// </summary>
        [Column("user_alipay_account_img_path")]  
        public string UserAlipayAccountImgPath { get; set; }
                
        /// <summary>
        /// 微信账户图片
        /// </summary>
        [Column("user_wechat_account_img_path")]  
        public string UserWechatAccountImgPath { get; set; }
                
        /// <summary>
        /// 用户头像
        /// </summary>
        [Column("user_icon_img_path")]  
        public string UserIconImgPath { get; set; }
                
        /// <summary>
        /// 账户结束使用日期
        /// </summary>
        [Column("user_accounts_expire_datetime")]  
        public DateTime? UserAccountsExpireDatetime { get; set; }
                
        /// <summary>
        /// 用户是否有效
        /// </summary>
        [Column("user_is_valid_indc")]  
        public string UserIsValidIndc { get; set; }
                
        /// <summary>
        /// 是否强制修改密码
        /// </summary>
        [Column("is_forece_change_password_indc")]  
        public string IsForeceChangePasswordIndc { get; set; }
                
        /// <summary>
        /// 是否锁定
        /// </summary>
        [Column("is_accounts_locked_indc")]  
        public string IsAccountsLockedIndc { get; set; }
                
        /// <summary>
        /// 账户锁定日期
        /// </summary>
        [Column("accounts_locked_datetime")]  
        public DateTime? AccountsLockedDatetime { get; set; }
                
        /// <summary>
        /// 账户备注
        /// </summary>
        [Column("user_remark")]  
        public string UserRemark { get; set; }
                
        /// <summary>
        /// 欢迎页面
        /// </summary>
        [Column("welcome_page")]  
        public string WelcomePage { get; set; }
                
        /// <summary>
        /// 账户类型有效期
        /// </summary>
        [Column("user_type_end_datetime")]  
        public DateTime? UserTypeEndDatetime { get; set; }
                
        /// <summary>
        /// 房间名
        /// </summary>
        [Column("room_name")]  
        public string RoomName { get; set; }
                
        /// <summary>
        /// 最后登录时间
        /// </summary>
        [Column("last_login_datetime")]  
        public DateTime? LastLoginDatetime { get; set; }
                
        /// <summary>
        /// 登录错误次数
        /// </summary>
        [Column("error_login_count")]  
        public int ErrorLoginCount { get; set; }
                
        /// <summary>
        /// 生物识别凭证ID
        /// </summary>
        [Column("biometric_credential_id")]  
        public string BiometricCredentialId { get; set; }
                
        /// <summary>
        /// 生物识别公钥
        /// </summary>
        [Column("biometric_public_key")]  
        public string BiometricPublicKey { get; set; }
                
        /// <summary>
        /// 生物识别签名计数器
        /// </summary>
        [Column("biometric_counter")]  
        public int BiometricCounter { get; set; }
                
        /// <summary>
        /// 注册生物识别的设备名称
        /// </summary>
        [Column("biometric_device_name")]  
        public string BiometricDeviceName { get; set; }
                
        /// <summary>
        /// 生物识别注册时间
        /// </summary>
        [Column("biometric_enrolled_at")]  
        public DateTime? BiometricEnrolledAt { get; set; }
                
        /// <summary>
        /// 生物识别最后使用时间
        /// </summary>
        [Column("biometric_last_used_at")]  
        public DateTime? BiometricLastUsedAt { get; set; }
                
		#endregion
		
		#region 方法

        /// <summary>
        /// Read only by the three dispatching builders and handed on by Clone through GetInstance.
        /// CopyFrom does not touch it, so a copy target keeps whatever provider name it already
        /// had.
        /// </summary>
        private String ProviderName { get; set; }

        public static SecurityUserEntity GetInstance(String providerName)
        {
            // The object initializer runs after the empty constructor, so the returned entity has
            // every mapped property at its default value and only ProviderName set.
            return new SecurityUserEntity { ProviderName = providerName };
        }
        public virtual void CopyFrom(SecurityUserEntity source)
        {
            // Passing true makes the one-argument form copy the created/updated audit fields as
            // well; Clone relies on this form to produce a complete copy.
            CopyFrom(source, true);
        }
        /// <summary>
        /// The copy order is fixed: every other mapped column first, then the created and updated
        /// fields when the flag is set.
        /// </summary>
        public virtual void CopyFrom(SecurityUserEntity source, bool includeSystemFields)
        {
            // The check comes before any assignment, so a null source leaves the target entirely
            // unchanged.
            if (source == null)
            {
                throw new System.NullReferenceException("Source entity is null.");
            }
                
            // The key is copied along with everything else, so after the call the target refers to
            // the same security_user row as the source.
            UserName = source.UserName;
            UserLocalName = source.UserLocalName;
            UserEngName = source.UserEngName;
            CompanyName = source.CompanyName;
            Industry = source.Industry;
            UserPassword = source.UserPassword;
            UserMobile = source.UserMobile;
            UserAddress = source.UserAddress;
            Postcode = source.Postcode;
            Community = source.Community;
            UserGrade = source.UserGrade;
            UserType = source.UserType;
            UserWechatAccount = source.UserWechatAccount;
            UserAlipayAccount = source.UserAlipayAccount;
            UserAlipayAccountImgPath = source.UserAlipayAccountImgPath;
            UserWechatAccountImgPath = source.UserWechatAccountImgPath;
            UserIconImgPath = source.UserIconImgPath;
            UserAccountsExpireDatetime = source.UserAccountsExpireDatetime;
            UserIsValidIndc = source.UserIsValidIndc;
            IsForeceChangePasswordIndc = source.IsForeceChangePasswordIndc;
            IsAccountsLockedIndc = source.IsAccountsLockedIndc;
            AccountsLockedDatetime = source.AccountsLockedDatetime;
            UserRemark = source.UserRemark;
            WelcomePage = source.WelcomePage;
            UserTypeEndDatetime = source.UserTypeEndDatetime;
            RoomName = source.RoomName;
            LastLoginDatetime = source.LastLoginDatetime;
            ErrorLoginCount = source.ErrorLoginCount;
            BiometricCredentialId = source.BiometricCredentialId;
            BiometricPublicKey = source.BiometricPublicKey;
            BiometricCounter = source.BiometricCounter;
            BiometricDeviceName = source.BiometricDeviceName;
            BiometricEnrolledAt = source.BiometricEnrolledAt;
            BiometricLastUsedAt = source.BiometricLastUsedAt;
            // With false, the target keeps its own CreatedDatetime, CreatedBy, UpdatedDatetime and
            // UpdatedBy while every other mapped column takes the source's value.
            if (includeSystemFields)
            {
                CreatedDatetime = source.CreatedDatetime;
                CreatedBy = source.CreatedBy;
                UpdatedDatetime = source.UpdatedDatetime;
                UpdatedBy = source.UpdatedBy;
            }
        }
        public override string GetSelectFrom()
        {
            // string.Contains compares ordinally and case-sensitively. "MySql" is tested first, so
            // a name containing both words takes the MySQL branch. A name such as
            // "Microsoft.EntityFrameworkCore.SqlServer" reaches the second branch, and a name with
            // neither exact word, lower-case "mysql" included, reaches the exception.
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
            // No where clause is included; callers append their own conditions. The column order
            // is the same as in DB_NAME_FIELDS.
            return @" select created_datetime,created_by,updated_datetime,updated_by,user_name,user_local_name,user_eng_name,company_name,industry,user_password,user_mobile,user_address,postcode,community,user_grade,user_type,user_wechat_account,user_alipay_account,user_alipay_account_img_path,user_wechat_account_img_path,user_icon_img_path,user_accounts_expire_datetime,user_is_valid_indc,is_forece_change_password_indc,is_accounts_locked_indc,accounts_locked_datetime,user_remark,welcome_page,user_type_end_datetime,room_name,last_login_datetime,error_login_count,biometric_credential_id,biometric_public_key,biometric_counter,biometric_device_name,biometric_enrolled_at,biometric_last_used_at from security_user   ";
        }

        public string GetSelectFromByBySqlServer()
        {
            // Identical to the MySQL text except for the with(nolock) table hint, which makes SQL
            // Server read the table without taking shared locks.
            return @" select created_datetime,created_by,updated_datetime,updated_by,user_name,user_local_name,user_eng_name,company_name,industry,user_password,user_mobile,user_address,postcode,community,user_grade,user_type,user_wechat_account,user_alipay_account,user_alipay_account_img_path,user_wechat_account_img_path,user_icon_img_path,user_accounts_expire_datetime,user_is_valid_indc,is_forece_change_password_indc,is_accounts_locked_indc,accounts_locked_datetime,user_remark,welcome_page,user_type_end_datetime,room_name,last_login_datetime,error_login_count,biometric_credential_id,biometric_public_key,biometric_counter,biometric_device_name,biometric_enrolled_at,biometric_last_used_at from security_user  with(nolock) ";
        }

        /// <summary>
        /// Uses the same provider test and branch order as GetSelectFrom, so for a given instance
        /// the count and the row query always come from the same database dialect.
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
            // The fixed "where 1=1" lets sqlWhere be empty, which counts every row, or start with
            // a connector: " and community = 3" produces "where 1=1 and community = 3". The
            // fragment is inserted verbatim, so it has to be valid SQL in this dialect.
            return $" select count(*) from security_user   where 1=1 {sqlWhere}";
        }

        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return $" select count(*) from security_user  with(nolock) where 1=1 {sqlWhere}";
        }

        /// <summary>
        /// Dispatches on ProviderName exactly as the other two builders do; both variants return
        /// the same columns as GetSelectFrom for one page of rows.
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
            // Only the text "desc", after trimming, keeps a descending sort. "DESC", "asc", null
            // or anything else becomes "asc".
            if (String.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // orderby must equal one of the database column names exactly, case included. A
            // property name such as "UserName", a column list or an expression is replaced by
            // user_name, so only a bare listed column reaches the over() clause.
            if (String.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0) orderby = DB_USER_NAME;
            // start is a 1-based page number. With limit 20 and start 3, skip is 40 and the outer
            // filter num > 40 with LIMIT 20 returns rows 41 to 60. With start 1, skip is 0.
            int skip = limit * (start - 1);
            // row_number numbers the filtered rows in the requested order inside the subquery. The
            // outer query then filters and sorts by that number, so the page keeps the requested
            // order. num is left out of the outer select list, so the result columns match
            // GetSelectFrom.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_USER}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }

        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (String.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if (String.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0) orderby = DB_USER_NAME;
            // With limit 0, TOP is omitted and the offset limit*(start-1) is also 0, so every row
            // matching sqlWhere is returned.
            string top = limit > 0 ? $"top {limit}" : "";
            // Same paging arithmetic, inlined: limit 10, start 2 gives "top 10" and "num> 10",
            // which selects rows 11 to 20 in the requested order.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_USER}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit*(start-1)} order by num";
        }
        /// <summary>
        /// Copies every mapped field through CopyFrom into an instance with the same provider name.
        /// </summary>
        public SecurityUserEntity Clone()
        {
            // GetInstance carries ProviderName over, so the clone can build the same SQL dialect
            // as the original.
            SecurityUserEntity x = GetInstance(ProviderName);
            // The one-argument CopyFrom includes the audit fields, so every mapped property is
            // copied.
            x.CopyFrom(this);
            return x;
        }
        #endregion
    }
}
