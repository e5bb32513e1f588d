using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;

namespace RalreVel.Master.Entity
{
#pragma warning disable CS8669 // 引用类型的可为 null 注释的上下文外部为可为 null 的引用类型输入。
	/// <summary>グループフォルダEntity	
	/// </summary>
	[TypeScriptAttribute()]
	[Table("family_group_folder")]
	#pragma warning disable CS0108
	public class FamilyGroupFolderEntity : ViewEntityBase
	{

		/// <summary>作成者 Constant
		/// </summary>
		public const string CREATED_BY = "CreatedBy";
		/// <summary>作成日時 Constant
		/// </summary>
		public const string CREATED_DATETIME = "CreatedDatetime";
		/// <summary>family名（ローマ字） Constant
		/// </summary>
		public const string FAMILY_NAME = "FamilyName";
		/// <summary>ファイルパス Constant
		/// </summary>
		public const string FILE_PATH = "FilePath";
		/// <summary>フォルダID Constant
		/// </summary>
		public const string FOLDER_ID = "FolderId";
		/// <summary>フォルダ名（日本語） Constant
		/// </summary>
		public const string FOLDER_LOCAL_NAME = "FolderLocalName";
		/// <summary>フォルダ名（ローマ字） Constant
		/// </summary>
		public const string FOLDER_NAME = "FolderName";
		/// <summary>　 Constant
		/// </summary>
		public const string NOTICE = "Notice";
		/// <summary>Top フォルダ名（ローマ字） Constant
		/// </summary>
		public const string TOP_FOLDER_NAME = "TopFolderName";
		/// <summary>更新者 Constant
		/// </summary>
		public const string UPDATED_BY = "UpdatedBy";
		/// <summary>更新日時 Constant
		/// </summary>
		public const string UPDATED_DATETIME = "UpdatedDatetime";
		/// <summary>グループフォルダ Constant
		/// </summary>
		public const string DB_NAME_FAMILY_GROUP_FOLDER = "family_group_folder";
		/// <summary>フィールド名称 Constant
		/// </summary>
		public const string DB_NAME_FIELDS = "created_by,created_datetime,family_name,file_path,folder_id,folder_local_name,folder_name,notice,top_folder_name,updated_by,updated_datetime";

		/// <summary>作成者 Constant
		/// </summary>
		public const string DB_CREATED_BY = "created_by";
		/// <summary>作成日時 Constant
		/// </summary>
		public const string DB_CREATED_DATETIME = "created_datetime";
		/// <summary>family名（ローマ字） Constant
		/// </summary>
		public const string DB_FAMILY_NAME = "family_name";
		/// <summary>ファイルパス Constant
		/// </summary>
		public const string DB_FILE_PATH = "file_path";
		/// <summary>フォルダID Constant
		/// </summary>
		public const string DB_FOLDER_ID = "folder_id";
		/// <summary>フォルダ名（日本語） Constant
		/// </summary>
		public const string DB_FOLDER_LOCAL_NAME = "folder_local_name";
		/// <summary>フォルダ名（ローマ字） Constant
		/// </summary>
		public const string DB_FOLDER_NAME = "folder_name";
		/// <summary>　 Constant
		/// </summary>
		public const string DB_NOTICE = "notice";
		/// <summary>Top フォルダ名（ローマ字） Constant
		/// </summary>
		public const string DB_TOP_FOLDER_NAME = "top_folder_name";
		/// <summary>更新者 Constant
		/// </summary>
		public const string DB_UPDATED_BY = "updated_by";
		/// <summary>更新日時 Constant
		/// </summary>
		public const string DB_UPDATED_DATETIME = "updated_datetime";
		/// <summary>
		/// FamilyGroupFolderEntity
		/// </summary>
		public FamilyGroupFolderEntity()
		{
		}
		/// <summary>
		/// Gets or sets [CreatedBy]
		/// </summary>
		/// <value>作成者</value>
		[Column("created_by")]
		public string CreatedBy { get; set; }

		/// <summary>
		/// Gets or sets [CreatedDatetime]
		/// </summary>
		/// <value>作成日時</value>
		[Column("created_datetime")]
		public DateTime CreatedDatetime { get; set; }

		/// <summary>
		/// Gets or sets [FamilyName]
		/// </summary>
		/// <value>family名（ローマ字）</value>
		[Column("family_name")]
		public string FamilyName { get; set; }

		/// <summary>
		/// Gets or sets [FilePath]
		/// </summary>
		/// <value>ファイルパス</value>
		[Column("file_path")]
		public string FilePath { get; set; }

		/// <summary>
		/// Gets or sets [FolderId]
		/// </summary>
		/// <value>フォルダID</value>
		[Key()]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		[Column("folder_id")]
		public long FolderId { get; set; }

		/// <summary>
		/// Gets or sets [FolderLocalName]
		/// </summary>
		/// <value>フォルダ名（日本語）</value>
		[Column("folder_local_name")]
		public string FolderLocalName { get; set; }

		/// <summary>
		/// Gets or sets [FolderName]
		/// </summary>
		/// <value>フォルダ名（ローマ字）</value>
		[Column("folder_name")]
		public string FolderName { get; set; }

		/// <summary>
		/// Gets or sets [Notice]
		/// </summary>
		/// <value>　</value>
		[Column("notice")]
		public string Notice { get; set; }

		/// <summary>
		/// Gets or sets [TopFolderName]
		/// </summary>
		/// <value>Top フォルダ名（ローマ字）</value>
		[Column("top_folder_name")]
		public string TopFolderName { get; set; }

		/// <summary>
		/// Gets or sets [UpdatedBy]
		/// </summary>
		/// <value>更新者</value>
		[Column("updated_by")]
		public string UpdatedBy { get; set; }

		/// <summary>
		/// Gets or sets [UpdatedDatetime]
		/// </summary>
		/// <value>更新日時</value>
		[Column("updated_datetime")]
		public DateTime UpdatedDatetime { get; set; }
		/// <summary>
		/// データベースのプロバイダ名称
		/// </summary>
		private string ProviderName { get; set; }
		/// <summary>
		/// インスタンスを取得する
		/// </summary>
		/// <param name="providerName">データベースのプロバイダ名称</param>
		/// <returns>グループフォルダEntity</returns>
		public static FamilyGroupFolderEntity GetInstance(string providerName)
		{
			// Only this factory sets ProviderName.
			return new FamilyGroupFolderEntity { ProviderName = providerName };
		}
		/// <summary>
		/// 指定したグループフォルダエンティティを現在のエンティティにコピーします。
		/// </summary>
		/// <param name="source">source</param>
		public virtual void CopyFrom(FamilyGroupFolderEntity source)
		{
			CopyFrom(source, true);
		}
		/// <summary>指定したグループフォルダエンティティを現在のエンティティにコピーします。
		/// </summary>
		/// <param name="source">＜パラメータの説明＞ソース</param>
		/// <param name="includeSystemFields">システムフィールドの場合<c>true</c>であれば、</param>
		/// <exception cref="NullReferenceException">Source entity is null.</exception>
		public virtual void CopyFrom(FamilyGroupFolderEntity source, bool includeSystemFields)
		{
			if (source is null)
			{
				throw new NullReferenceException("Source entity is null.");
			}
			FamilyName = source.FamilyName;
			FilePath = source.FilePath;
			// FolderId is identity-generated, yet it is copied too, so a clone keeps the source's
			// key.
			FolderId = source.FolderId;
			FolderLocalName = source.FolderLocalName;
			FolderName = source.FolderName;
			Notice = source.Notice;
			TopFolderName = source.TopFolderName;
			if (includeSystemFields)
			{
				CreatedBy = source.CreatedBy;
				CreatedDatetime = source.CreatedDatetime;
				UpdatedBy = source.UpdatedBy;
				UpdatedDatetime = source.UpdatedDatetime;
			}
		}
		/// <summary>グループフォルダオブジェクトを取得するSQL文を取得する
		/// </summary>
		/// <returns>Select from 句</returns>
		/// <exception cref="NotSupportedException">不支持的数据库提供程序:" + ProviderName</exception>
		public override string GetSelectFrom()
		{
			// Providers are matched by substring with MySql first. Any other name throws
			// NotSupportedException.
			if (ProviderName.Contains("MySql"))
			{
				return GetSelectFromByMySql();
			}
			else if (ProviderName.Contains("SqlServer"))
			{
				return GetSelectFromByBySqlServer();
			}
			throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
		}

		/// <summary>グループフォルダオブジェクトを取得するSQL文を取得する
		/// </summary>
		/// <returns>Select from 句</returns>
		public string GetSelectFromByMySql()
		{
			string sql = " select created_by,created_datetime,family_name,file_path,folder_id,folder_local_name,folder_name,notice,top_folder_name,updated_by,updated_datetime from family_group_folder   ";
			return sql;
		}
		/// <summary>グループフォルダオブジェクトを取得するSQL文を取得する
		/// </summary>
		/// <returns>Select from 句</returns>
		public string GetSelectFromByBySqlServer()
		{
			string sql = " select created_by,created_datetime,family_name,file_path,folder_id,folder_local_name,folder_name,notice,top_folder_name,updated_by,updated_datetime from family_group_folder  with(nolock) ";
			return sql;
		}
		/// <summary>グループフォルダオブジェクトの件数を取得するSQL文を取得する
		/// </summary>
		/// <param name="sqlWhere">＜パラメータの説明＞SQL 文Where コンディション</param>
		/// <returns>select count文</returns>
		/// <exception cref="NotSupportedException">不支持的数据库提供程序:" + ProviderName</exception>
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
			throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
		}

		/// <summary>グループフォルダオブジェクトの件数を取得するSQL文を取得する
		/// </summary>
		/// <param name="sqlWhere">＜パラメータの説明＞SQL 文Where コンディション</param>
		/// <returns>select count文</returns>
		public string GetSelectCountFromByMySql(string sqlWhere)
		{
			// "where 1=1" lets sqlWhere be empty or begin with "and". It is appended unchanged.
			string sql = " select count(*) from family_group_folder   where 1=1 " + sqlWhere;
			return sql;
		}
		/// <summary>グループフォルダオブジェクトの件数を取得するSQL文を取得する
		/// </summary>
		/// <param name="sqlWhere">＜パラメータの説明＞SQL 文Where コンディション</param>
		/// <returns>select count文</returns>
		public string GetSelectCountFromBySqlServer(string sqlWhere)
		{
			string sql = " select count(*) from family_group_folder  with(nolock) where 1=1 " + sqlWhere;
			return sql;
		}
		/// <summary>グループフォルダオブジェクトの指定した条件のオブジェクトを取得するSQL文を取得する
		/// </summary>
		/// <param name="limit">＜パラメータの説明＞取得し行</param>
		/// <param name="start">＜パラメータの説明＞開始行名</param>
		/// <param name="orderby">＜パラメータの説明＞Order by</param>
		/// <param name="orderbytag">＜パラメータの説明＞Order by tag</param>
		/// <param name="sqlWhere">＜パラメータの説明＞SQL 文Where コンディション</param>
		/// <returns>SQl文</returns>
		/// <exception cref="NotSupportedException">不支持的数据库提供程序:" + ProviderName</exception>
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
			throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
		}

		/// <summary>グループフォルダオブジェクトの指定した条件のオブジェクトを取得するSQL文を取得する
		/// </summary>
		/// <param name="limit">＜パラメータの説明＞取得し行</param>
		/// <param name="start">＜パラメータの説明＞開始行名</param>
		/// <param name="orderby">＜パラメータの説明＞Order by</param>
		/// <param name="orderbytag">＜パラメータの説明＞Order by tag</param>
		/// <param name="sqlWhere">＜パラメータの説明＞SQL 文Where コンディション</param>
		/// <returns>SQl文</returns>
		public string GetSelectTopFromByMySql(int limit, int start, string orderby, string orderbytag,
			string sqlWhere)
		{
			if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc")
				orderbytag = "asc";

			// The fallback sort is the identity key folder_id, which gives a stable row_number
			// order.
			if (string.IsNullOrEmpty(orderby) || !IsOrderByField(orderby))
				orderby = FamilyGroupFolderEntity.DB_FOLDER_ID;

			// For example, limit 25 and start 4 give skip 75, so rows 76 to 100 are returned.
			int skip = limit * (start - 1);
			return $" select {FamilyGroupFolderEntity.DB_NAME_FIELDS} from (select {FamilyGroupFolderEntity.DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {FamilyGroupFolderEntity.DB_NAME_FAMILY_GROUP_FOLDER}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
		}

		/// <summary>グループフォルダオブジェクトの指定した条件のオブジェクトを取得するSQL文を取得する
		/// </summary>
		/// <param name="limit">＜パラメータの説明＞取得し行</param>
		/// <param name="start">＜パラメータの説明＞開始行名</param>
		/// <param name="orderby">＜パラメータの説明＞Order by</param>
		/// <param name="orderbytag">＜パラメータの説明＞Order by tag</param>
		/// <param name="sqlWhere">＜パラメータの説明＞SQL 文Where コンディション</param>
		/// <returns>SQl文</returns>
		public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag,
			string sqlWhere)
		{
			if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc")
				orderbytag = "asc";

			if (string.IsNullOrEmpty(orderby) || !IsOrderByField(orderby))
				orderby = FamilyGroupFolderEntity.DB_FOLDER_ID;

            // A non-positive limit omits top, so all rows after the offset are returned.
            string top = limit > 0 ? $"top {limit}" : "";
            // The offset is limit * (start - 1), and the nolock hint applies to the inner scan.
            return $" select {top} {FamilyGroupFolderEntity.DB_NAME_FIELDS} from (select {FamilyGroupFolderEntity.DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {FamilyGroupFolderEntity.DB_NAME_FAMILY_GROUP_FOLDER}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
		}
		/// <summary>
		/// 現在のグループフォルダエンティティのコピーを作成します。	
		/// </summary>
		public FamilyGroupFolderEntity Clone()
		{
			// The clone copies FolderId too.
			var obj = GetInstance(ProviderName);
			obj.CopyFrom(this);
			return obj;
		}
		/// <summary>並び替え項目がすべてフィールド名称であるか判定する
		/// </summary>
		private static bool IsOrderByField(string orderby)
		{
			// Every sort item must exactly match a column in DB_NAME_FIELDS; otherwise folder_id
			// is used.
			string[] fields = DB_NAME_FIELDS.Split(',');
			foreach (string part in orderby.Split(','))
			{
				if (Array.IndexOf(fields, part.Trim()) < 0)
					return false;
			}
			return true;
		}
	}
#pragma warning restore CS8669 // 引用类型的可为 null 注释的上下文外部为可为 null 的引用类型输入。
}
