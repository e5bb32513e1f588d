using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace RalreVel.AI.Entity
{
    /// <summary>
    /// 书籍人物表 
    /// </summary>
    [TypeScript]
    [Table("ai_book_person")]
    public class AiBookPersonEntity : EntityBase<int>
    {
        #region ***自动生成代码***  

        /// <summary>
        /// 创建时间
        /// </summary>		
        public const string CREATED_DATETIME = "CreatedDatetime";

        /// <summary>
        /// 创建人
        /// </summary>		
        public const string CREATED_BY = "CreatedBy";

        /// <summary>
        /// 修改时间
        /// </summary>		
        public const string UPDATED_DATETIME = "UpdatedDatetime";

        /// <summary>
        /// 修改人
        /// </summary>		
        public const string UPDATED_BY = "UpdatedBy";

        /// <summary>
        /// 人物ID
        /// </summary>		
        public const string PERSON_ID = "PersonId";

        /// <summary>
        /// 书籍ID
        /// </summary>		
        public const string BOOK_ID = "BookId";

        /// <summary>
        /// 人物名称（如“主角”、“男主”、“女主”，若无法识别则命名为“我”、“Person1”等）
        /// </summary>		
        public const string PERSON_NAME = "PersonName";

        /// <summary>
        /// 配音演员名
        /// </summary>		
        public const string ACTOR_NAME = "ActorName";

        /// <summary>
        /// 性别（male/female）
        /// </summary>		
        public const string GENDER = "Gender";

        /// <summary>
        /// 音色（如lively, cute, deep等）
        /// </summary>		
        public const string SENTIMENT = "Sentiment";

        /// <summary>
        /// 音频地址
        /// </summary>		
        public const string SOUND_FILE_PATH = "SoundFilePath";

        /// <summary>
        /// 状态：正常，删除
        /// </summary>		
        public const string STATUS = "Status";


        /// <summary>
        /// 数据库表名
        /// </summary>
        public const string DB_NAME_AI_BOOK_PERSON = "ai_book_person";

        /// <summary>
        /// 数据库表全部字段,逗号分隔
        /// </summary>
        public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,person_id,book_id,person_name,actor_name,gender,sentiment,sound_file_path,status";

        /// <summary>
        /// 创建时间
        /// </summary>		
        public const string DB_CREATED_DATETIME = "created_datetime";

        /// <summary>
        /// 创建人
        /// </summary>		
        public const string DB_CREATED_BY = "created_by";

        /// <summary>
        /// 修改时间
        /// </summary>		
        public const string DB_UPDATED_DATETIME = "updated_datetime";

        /// <summary>
        /// 修改人
        /// </summary>		
        public const string DB_UPDATED_BY = "updated_by";

        /// <summary>
        /// 人物ID
        /// </summary>		
        public const string DB_PERSON_ID = "person_id";

        /// <summary>
        /// 书籍ID
        /// </summary>		
        public const string DB_BOOK_ID = "book_id";

        /// <summary>
        /// 人物名称（如“主角”、“男主”、“女主”，若无法识别则命名为“我”、“Person1”等）
        /// </summary>		
        public const string DB_PERSON_NAME = "person_name";

        /// <summary>
        /// 配音演员名
        /// </summary>		
        public const string DB_ACTOR_NAME = "actor_name";

        /// <summary>
        /// 性别（male/female）
        /// </summary>		
        public const string DB_GENDER = "gender";

        /// <summary>
        /// 音色（如lively, cute, deep等）
        /// </summary>		
        public const string DB_SENTIMENT = "sentiment";

        /// <summary>
        /// 音频地址
        /// </summary>		
        public const string DB_SOUND_FILE_PATH = "sound_file_path";

        /// <summary>
        /// 状态：正常，删除
        /// </summary>		
        public const string DB_STATUS = "status";

        /// <summary>
        /// 构造方法
        /// </summary>
        public AiBookPersonEntity() { }

        /// <summary>
        /// 创建时间
        /// </summary>
        [Column("created_datetime")]
        public DateTime CreatedDatetime { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        [Column("created_by")]
        public string CreatedBy { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        [Column("updated_datetime")]
        public DateTime UpdatedDatetime { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        [Column("updated_by")]
        public string UpdatedBy { get; set; }

        /// <summary>
        /// 人物ID
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Column("person_id")]
        public int PersonId { get; set; }

        /// <summary>
        /// 书籍ID
        /// </summary>
        [Column("book_id")]
        public string BookId { get; set; }

        /// <summary>
        /// 人物名称（如“主角”、“男主”、“女主”，若无法识别则命名为“我”、“Person1”等）
        /// </summary>
        [Column("person_name")]
        public string PersonName { get; set; }

        /// <summary>
        /// 配音演员名
        /// </summary>
        [Column("actor_name")]
        public string ActorName { get; set; }

        /// <summary>
        /// 性别（male/female）
        /// </summary>
        [Column("gender")]
        public string Gender { get; set; }

        /// <summary>
        /// 音色（如lively, cute, deep等）
        /// </summary>
        [Column("sentiment")]
        public string Sentiment { get; set; }

        /// <summary>
        /// 音频地址
        /// </summary>
        [Column("sound_file_path")]
        public string SoundFilePath { get; set; }

        /// <summary>
        /// 状态：正常，删除
        /// </summary>
        [Column("status")]
        public string Status { get; set; }


        /// <summary>
        /// 获取实例
        /// </summary>
        /// <returns></returns>
        public static AiBookPersonEntity GetInstance()
        {
            return new AiBookPersonEntity();
        }

        /// <summary>
        /// 拷贝对象
        /// </summary>
        /// <param name="source">数据源</param>
        public virtual void CopyFrom(AiBookPersonEntity source)
        {
            // The one-argument overload always copies the four audit fields as well.
            CopyFrom(source, true);
        }

        /// <summary>
        /// 拷贝对象
        /// </summary>
        /// <param name="source">数据源</param>
        /// <param name="includeSystemFields">是否拷贝系统字段</param>
        public virtual void CopyFrom(AiBookPersonEntity source, bool includeSystemFields)
        {
            // A null source throws before any field is written, so this instance is left
            // unchanged.
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }

            // The identity key PersonId is copied with the other fields, so the copy carries the
            // same row key as the source.
            this.PersonId = source.PersonId;
            this.BookId = source.BookId;
            this.PersonName = source.PersonName;
            this.ActorName = source.ActorName;
            this.Gender = source.Gender;
            this.Sentiment = source.Sentiment;
            this.SoundFilePath = source.SoundFilePath;
            this.Status = source.Status;

            // When false, CreatedDatetime, CreatedBy, UpdatedDatetime and UpdatedBy keep this
            // instance's own values.
            if (includeSystemFields)
            {
                this.CreatedDatetime = source.CreatedDatetime;
                this.CreatedBy = source.CreatedBy;
                this.UpdatedDatetime = source.UpdatedDatetime;
                this.UpdatedBy = source.UpdatedBy;
            }
        }

        /// <summary>
        /// 获取查询SQL语句
        /// </summary>
        /// <returns></returns>
        public override string GetSelectFrom()
        {
            // The column list matches DB_NAME_FIELDS in the same order. with(nolock) is a SQL
            // Server hint: the read takes no shared locks and can return uncommitted rows.
            return " select created_datetime,created_by,updated_datetime,updated_by,person_id,book_id,person_name,actor_name,gender,sentiment,sound_file_path,status from ai_book_person  with(nolock) ";
        }

        /// <summary>
        /// 获取查询记录数SQL语句
        /// </summary>
        /// <param name="sqlWhere">查询条件，不要加where</param>
        /// <returns></returns>
        public override string GetSelectCountFrom(string sqlWhere)
        {
            // where 1=1 lets sqlWhere be empty or begin with "and ..."; the text is appended
            // exactly as given.
            return " select count(*) from ai_book_person  with(nolock) where 1=1 " + sqlWhere;
        }

        /// <summary>
        /// 获取查询前几条记录SQL语句
        /// </summary>
        /// <param name="limit">要查前几条记录数</param>
        /// <param name="start">页面索引</param>
        /// <param name="orderby">排序字段名，操作时字段名用小写</param>
        /// <param name="orderbytag">排序，asc-升序，desc-降序</param>
        /// <param name="sqlWhere">查询条件，不要加where</param>
        /// <returns></returns>
        public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // Only a lowercase "desc" after trimming sorts descending. Null, empty, "DESC" or any
            // other text becomes asc.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // orderby falls back to the identity key person_id when it is empty or is not found
            // within DB_NAME_FIELDS.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_PERSON_ID;
            // A limit of 0 or less drops the top clause, so no row cap applies.
            string top = limit > 0 ? $"top {limit}" : "";
            // start is 1-based, and rows numbered above limit*(start-1) are kept. For example,
            // limit 10 and start 2 give rows 11-20. With limit 0 the offset is 0 and every row
            // comes back.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_AI_BOOK_PERSON}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }

        /// <summary>
        /// 复制对象
        /// </summary>
        /// <returns></returns>
        public AiBookPersonEntity Clone()
        {
            // Clone goes through the one-argument CopyFrom, so PersonId and the audit fields are
            // copied too.
            AiBookPersonEntity entity = new AiBookPersonEntity();
            entity.CopyFrom(this);
            return entity;
        }

        #endregion
    }
}
