using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;

namespace RalreVel.Master.Entity
{
#pragma warning disable CS8669 // 引用类型的可为 null 注释的上下文外部为可为 null 的引用类型输入。
	/// <summary>フォルダお気に入りエンティティクラス
	/// </summary>
	[TypeScriptAttribute()]
	[Table("family_folder_favorite")]
	#pragma warning disable CS0108
	public class FamilyFolderFavoriteEntity : EntityBase<FamilyFolderFavoriteEntityKey>
	{

		/// <summary>作成者 Constant
		/// </summary>
		public const string CREATED_BY = "CreatedBy";
		/// <summary>作成日時 Constant
		/// </summary>
		public const string CREATED_DATETIME = "CreatedDatetime";
		/// <summary>フォルダ名称 Constant
		/// </summary>
		public const string FOLDER_NAME = "FolderName";
		/// <summary>更新者 Constant
		/// </summary>
		public const string UPDATED_BY = "UpdatedBy";
		/// <summary>更新日時 Constant
		/// </summary>
		public const string UPDATED_DATETIME = "UpdatedDatetime";
		/// <summary>ユーザー名 Constant
		/// </summary>
		public const string USER_NAME = "UserName";
		/// <summary>フォルダお気に入り Constant
		/// </summary>
		public const string DB_NAME_FAMILY_FOLDER_FAVORITE = "family_folder_favorite";
		/// <summary>フィールド名称 Constant
		/// </summary>
		public const string DB_NAME_FIELDS = "created_by,created_datetime,folder_name,updated_by,updated_datetime,user_name";

		/// <summary>作成者 Constant
		/// </summary>
		public const string DB_CREATED_BY = "created_by";
		/// <summary>作成日時 Constant
		/// </summary>
		public const string DB_CREATED_DATETIME = "created_datetime";
		/// <summary>フォルダ名称 Constant
		/// </summary>
		public const string DB_FOLDER_NAME = "folder_name";
		/// <summary>更新者 Constant
		/// </summary>
		public const string DB_UPDATED_BY = "updated_by";
		/// <summary>更新日時 Constant
		/// </summary>
		public const string DB_UPDATED_DATETIME = "updated_datetime";
		/// <summary>ユーザー名 Constant
		/// </summary>
		public const string DB_USER_NAME = "user_name";
		/// <summary>
		/// FamilyFolderFavoriteEntity
		/// </summary>
		public FamilyFolderFavoriteEntity()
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
		/// Gets or sets [FolderName]
		/// </summary>
		/// <value>フォルダ名称</value>
		[Column("folder_name")]
		public string FolderName { get; set; }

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
		/// Gets or sets [UserName]
		/// </summary>
		/// <value>ユーザー名</value>
		[Column("user_name")]
		public string UserName { get; set; }
		/// <summary>
		/// データベースのプロバイダ名称
		/// </summary>
		private string ProviderName { get; set; }
		/// <summary>
		/// インスタンスを取得する
		/// </summary>
		/// <param name="providerName">データベースのプロバイダ名称</param>
		/// <returns>フォルダお気に入りEntity</returns>
		public static FamilyFolderFavoriteEntity GetInstance(string providerName)
		{
			// ProviderName is set only here; an instance made with the parameterless constructor
			// has a null ProviderName, so its GetSelectFrom, GetSelectCountFrom and
			// GetSelectTopFrom calls throw on the Contains check.
			return new FamilyFolderFavoriteEntity { ProviderName = providerName };
		}
		/// <summary>
		/// 指定したフォルダお気に入りエンティティを現在のエンティティにコピーします。
		/// </summary>
		/// <param name="source">source</param>
		public virtual void CopyFrom(FamilyFolderFavoriteEntity source)
		{
			// The single-argument overload always copies the system fields as well.
			CopyFrom(source, true);
		}
		/// <summary>指定したフォルダお気に入りエンティティを現在のエンティティにコピーします。
		/// </summary>
		/// <param name="source">＜パラメータの説明＞ソース</param>
		/// <param name="includeSystemFields">システムフィールドの場合<c>true</c>であれば、</param>
		/// <exception cref="NullReferenceException">Source entity is null.</exception>
		public virtual void CopyFrom(FamilyFolderFavoriteEntity source, bool includeSystemFields)
		{
			// A null source raises NullReferenceException with a message, rather than an
			// ArgumentNullException.
			if (source is null)
			{
				throw new NullReferenceException("Source entity is null.");
			}
			FolderName = source.FolderName;
			UserName = source.UserName;
			if (includeSystemFields)
			{
				CreatedBy = source.CreatedBy;
				CreatedDatetime = source.CreatedDatetime;
				UpdatedBy = source.UpdatedBy;
				UpdatedDatetime = source.UpdatedDatetime;
			}
		}
		/// <summary>フォルダお気に入りオブジェクトを取得するSQL文を取得する
		/// </summary>
		/// <returns>Select from 句</returns>
		/// <exception cref="NotSupportedException">不支持的数据库提供程序:" + ProviderName</exception>
		public override string GetSelectFrom()
		{
			// The provider is matched by substring and MySql is tested first, so a name that
			// contains both tokens takes the MySql path.
			if (ProviderName.Contains("MySql"))
			{
				return GetSelectFromByMySql();
			}
			else if (ProviderName.Contains("SqlServer"))
			{
				return GetSelectFromByBySqlServer();
			}
			// Any provider name containing neither token ends here, including an empty one.
			throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
		}

		/// <summary>フォルダお気に入りオブジェクトを取得するSQL文を取得する
		/// </summary>
		/// <returns>Select from 句</returns>
		public string GetSelectFromByMySql()
		{
			// The MySQL text has no table hint. The trailing spaces let a caller append a where
			// clause directly.
			string sql = " select created_by,created_datetime,folder_name,updated_by,updated_datetime,user_name from family_folder_favorite   ";
			return sql;
		}
		/// <summary>フォルダお気に入りオブジェクトを取得するSQL文を取得する
		/// </summary>
		/// <returns>Select from 句</returns>
		public string GetSelectFromByBySqlServer()
		{
			// with(nolock) reads without taking shared locks on SQL Server, so rows that are not
			// yet committed can appear in the result.
			string sql = " select created_by,created_datetime,folder_name,updated_by,updated_datetime,user_name from family_folder_favorite  with(nolock) ";
			return sql;
		}
		/// <summary>フォルダお気に入りオブジェクトの件数を取得するSQL文を取得する
		/// </summary>
		/// <param name="sqlWhere">＜パラメータの説明＞SQL 文Where コンディション</param>
		/// <returns>select count文</returns>
		/// <exception cref="NotSupportedException">不支持的数据库提供程序:" + ProviderName</exception>
		public override string GetSelectCountFrom(string sqlWhere)
		{
			// Dispatch follows the same substring rule as GetSelectFrom.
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

		/// <summary>フォルダお気に入りオブジェクトの件数を取得するSQL文を取得する
		/// </summary>
		/// <param name="sqlWhere">＜パラメータの説明＞SQL 文Where コンディション</param>
		/// <returns>select count文</returns>
		public string GetSelectCountFromByMySql(string sqlWhere)
		{
			// "where 1=1" lets sqlWhere be empty or start with "and". The fragment is appended
			// verbatim, so it must already be valid SQL for this table.
			string sql = " select count(*) from family_folder_favorite   where 1=1 " + sqlWhere;
			return sql;
		}
		/// <summary>フォルダお気に入りオブジェクトの件数を取得するSQL文を取得する
		/// </summary>
		/// <param name="sqlWhere">＜パラメータの説明＞SQL 文Where コンディション</param>
		/// <returns>select count文</returns>
		public string GetSelectCountFromBySqlServer(string sqlWhere)
		{
			// Same shape as the MySQL count, plus the nolock hint; sqlWhere is appended unchanged.
			string sql = " select count(*) from family_folder_favorite  with(nolock) where 1=1 " + sqlWhere;
			return sql;
		}
		/// <summary>フォルダお気に入りオブジェクトの指定した条件のオブジェクトを取得するSQL文を取得する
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
			// Dispatch follows the same substring rule as GetSelectFrom.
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

		/// <summary>フォルダお気に入りオブジェクトの指定した条件のオブジェクトを取得するSQL文を取得する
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
			// Any direction other than exactly "desc" after trimming becomes "asc", including
			// "DESC" in upper case.
			if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc")
				orderbytag = "asc";

			// Every comma-separated item must be a bare column name. "folder_name desc" or an
			// unknown column falls back to folder_name.
			if (string.IsNullOrEmpty(orderby) || !IsOrderByField(orderby))
				orderby = FamilyFolderFavoriteEntity.DB_FOLDER_NAME;

			// start is a 1-based page number. For example, limit 20 and start 3 give skip 40, so
			// rows 41 to 60 are returned. A start of 0 gives a negative skip, which returns from
			// the first row.
			int skip = limit * (start - 1);
			// Row numbers are computed over the filtered rows, and the outer filter pages on them.
			// sqlWhere is inserted unchanged.
			return $" select {FamilyFolderFavoriteEntity.DB_NAME_FIELDS} from (select {FamilyFolderFavoriteEntity.DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {FamilyFolderFavoriteEntity.DB_NAME_FAMILY_FOLDER_FAVORITE}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
		}

		/// <summary>フォルダお気に入りオブジェクトの指定した条件のオブジェクトを取得するSQL文を取得する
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
			// Same direction rule as the MySQL version: only a trimmed "desc" survives.
			if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc")
				orderbytag = "asc";

			// Invalid or empty sort columns fall back to folder_name.
			if (string.IsNullOrEmpty(orderby) || !IsOrderByField(orderby))
				orderby = FamilyFolderFavoriteEntity.DB_FOLDER_NAME;

            // When limit is zero or less, no top clause is emitted and every row past the offset
            // is returned. The MySQL version has no such guard.
            string top = limit > 0 ? $"top {limit}" : "";
            // The offset is limit * (start - 1). For example, limit 10 and start 2 give num > 10.
            return $" select {top} {FamilyFolderFavoriteEntity.DB_NAME_FIELDS} from (select {FamilyFolderFavoriteEntity.DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {FamilyFolderFavoriteEntity.DB_NAME_FAMILY_FOLDER_FAVORITE}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
		}
		/// <summary>
		/// 現在のフォルダお気に入りエンティティのコピーを作成します。	
		/// </summary>
		public FamilyFolderFavoriteEntity Clone()
		{
			var obj = GetInstance(ProviderName);
			obj.CopyFrom(this);
			return obj;
		}
		/// <summary>並び替え項目がすべてフィールド名称であるか判定する
		/// </summary>
		private static bool IsOrderByField(string orderby)
		{
			// The comparison is exact and case-sensitive against DB_NAME_FIELDS. An empty item,
			// such as one from a trailing comma, fails the check.
			string[] fields = DB_NAME_FIELDS.Split(',');
			foreach (string part in orderby.Split(','))
			{
				if (Array.IndexOf(fields, part.Trim()) < 0)
					return false;
			}
			return true;
		}
	}
	/// <summary>フォルダお気に入りEntity : ビュー	
	/// </summary>
	[TypeScriptAttribute()]
	[Table("family_folder_favorite_view")]
	#pragma warning disable CS0108
	public class FamilyFolderFavoriteViewEntity : ViewEntityBase
	{

		/// <summary>family名（日本語） Constant
		/// </summary>
		public const string FAMILY_LOCAL_NAME = "FamilyLocalName";
		/// <summary>family名（ローマ字） Constant
		/// </summary>
		public const string FAMILY_NAME = "FamilyName";
		/// <summary>フォルダ名（日本語） Constant
		/// </summary>
		public const string FOLDER_LOCAL_NAME = "FolderLocalName";
		/// <summary>フォルダ名（ローマ字） Constant
		/// </summary>
		public const string FOLDER_NAME = "FolderName";
		/// <summary>　 Constant
		/// </summary>
		public const string NOTICE = "Notice";
		/// <summary>Top フォルダ名（日本語） Constant
		/// </summary>
		public const string TOP_FOLDER_LOCAL_NAME = "TopFolderLocalName";
		/// <summary>Top フォルダ名（ローマ字） Constant
		/// </summary>
		public const string TOP_FOLDER_NAME = "TopFolderName";
		/// <summary>ユーザー名 Constant
		/// </summary>
		public const string USER_NAME = "UserName";
		/// <summary>フォルダお気に入り Constant
		/// </summary>
		public const string DB_NAME_FAMILY_FOLDER_FAVORITE_VIEW = "family_folder_favorite_view";
		/// <summary>フィールド名称 Constant
		/// </summary>
		public const string DB_NAME_FIELDS = "family_local_name,family_name,folder_local_name,folder_name,notice,top_folder_local_name,top_folder_name,user_name";

		/// <summary>family名（日本語） Constant
		/// </summary>
		public const string DB_FAMILY_LOCAL_NAME = "family_local_name";
		/// <summary>family名（ローマ字） Constant
		/// </summary>
		public const string DB_FAMILY_NAME = "family_name";
		/// <summary>フォルダ名（日本語） Constant
		/// </summary>
		public const string DB_FOLDER_LOCAL_NAME = "folder_local_name";
		/// <summary>フォルダ名（ローマ字） Constant
		/// </summary>
		public const string DB_FOLDER_NAME = "folder_name";
		/// <summary>　 Constant
		/// </summary>
		public const string DB_NOTICE = "notice";
		/// <summary>Top フォルダ名（日本語） Constant
		/// </summary>
		public const string DB_TOP_FOLDER_LOCAL_NAME = "top_folder_local_name";
		/// <summary>Top フォルダ名（ローマ字） Constant
		/// </summary>
		public const string DB_TOP_FOLDER_NAME = "top_folder_name";
		/// <summary>ユーザー名 Constant
		/// </summary>
		public const string DB_USER_NAME = "user_name";
		/// <summary>
		/// FamilyFolderFavoriteViewEntity
		/// </summary>
		public FamilyFolderFavoriteViewEntity()
		{
		}
		/// <summary>
		/// Gets or sets [FamilyLocalName]
		/// </summary>
		/// <value>family名（日本語）</value>
		[Column("family_local_name")]
		public string FamilyLocalName { get; set; }

		/// <summary>
		/// Gets or sets [FamilyName]
		/// </summary>
		/// <value>family名（ローマ字）</value>
		[Column("family_name")]
		public string FamilyName { get; set; }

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
		/// Gets or sets [TopFolderLocalName]
		/// </summary>
		/// <value>Top フォルダ名（日本語）</value>
		[Column("top_folder_local_name")]
		public string TopFolderLocalName { get; set; }

		/// <summary>
		/// Gets or sets [TopFolderName]
		/// </summary>
		/// <value>Top フォルダ名（ローマ字）</value>
		[Column("top_folder_name")]
		public string TopFolderName { get; set; }

		/// <summary>
		/// Gets or sets [UserName]
		/// </summary>
		/// <value>ユーザー名</value>
		[Column("user_name")]
		public string UserName { get; set; }
		/// <summary>
		/// データベースのプロバイダ名称
		/// </summary>
		private string ProviderName { get; set; }
		/// <summary>
		/// インスタンスを取得する
		/// </summary>
		/// <param name="providerName">データベースのプロバイダ名称</param>
		/// <returns>フォルダお気に入りEntity</returns>
		public static FamilyFolderFavoriteViewEntity GetInstance(string providerName)
		{
			// As in the table entity, only this factory sets ProviderName.
			return new FamilyFolderFavoriteViewEntity { ProviderName = providerName };
		}
		/// <summary>
		/// 指定したフォルダお気に入りエンティティを現在のエンティティにコピーします。
		/// </summary>
		/// <param name="source">source</param>
		public virtual void CopyFrom(FamilyFolderFavoriteViewEntity source)
		{
			CopyFrom(source, true);
		}
		/// <summary>指定したフォルダお気に入りエンティティを現在のエンティティにコピーします。
		/// </summary>
		/// <param name="source">＜パラメータの説明＞ソース</param>
		/// <param name="includeSystemFields">システムフィールドの場合<c>true</c>であれば、</param>
		/// <exception cref="NullReferenceException">Source entity is null.</exception>
		public virtual void CopyFrom(FamilyFolderFavoriteViewEntity source, bool includeSystemFields)
		{
			if (source is null)
			{
				throw new NullReferenceException("Source entity is null.");
			}
			FamilyLocalName = source.FamilyLocalName;
			FamilyName = source.FamilyName;
			FolderLocalName = source.FolderLocalName;
			FolderName = source.FolderName;
			Notice = source.Notice;
			TopFolderLocalName = source.TopFolderLocalName;
			TopFolderName = source.TopFolderName;
			UserName = source.UserName;
			// The view has no system fields, so the flag has no effect.
			if (includeSystemFields)
			{
			}
		}
		/// <summary>フォルダお気に入りオブジェクトを取得するSQL文を取得する
		/// </summary>
		/// <returns>Select from 句</returns>
		/// <exception cref="NotSupportedException">不支持的数据库提供程序:" + ProviderName</exception>
		public override string GetSelectFrom()
		{
			if (ProviderName.Contains("MySql"))
			{
				// The provider is matched by substring, and MySql is checked first.
				return GetSelectFromByMySql();
			}
			else if (ProviderName.Contains("SqlServer"))
			{
				return GetSelectFromByBySqlServer();
			}
			throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
		}

		/// <summary>フォルダお気に入りオブジェクトを取得するSQL文を取得する
		/// </summary>
		/// <returns>Select from 句</returns>
		public string GetSelectFromByMySql()
		{
			string sql = " select family_local_name,family_name,folder_local_name,folder_name,notice,top_folder_local_name,top_folder_name,user_name from family_folder_favorite_view   ";
			return sql;
		}
		/// <summary>フォルダお気に入りオブジェクトを取得するSQL文を取得する
		/// </summary>
		/// <returns>Select from 句</returns>
		public string GetSelectFromByBySqlServer()
		{
			string sql = " select family_local_name,family_name,folder_local_name,folder_name,notice,top_folder_local_name,top_folder_name,user_name from family_folder_favorite_view  with(nolock) ";
			return sql;
		}
		/// <summary>フォルダお気に入りオブジェクトの件数を取得するSQL文を取得する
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

		/// <summary>フォルダお気に入りオブジェクトの件数を取得するSQL文を取得する
		/// </summary>
		/// <param name="sqlWhere">＜パラメータの説明＞SQL 文Where コンディション</param>
		/// <returns>select count文</returns>
		public string GetSelectCountFromByMySql(string sqlWhere)
		{
			string sql = " select count(*) from family_folder_favorite_view   where 1=1 " + sqlWhere;
			return sql;
		}
		/// <summary>フォルダお気に入りオブジェクトの件数を取得するSQL文を取得する
		/// </summary>
		/// <param name="sqlWhere">＜パラメータの説明＞SQL 文Where コンディション</param>
		/// <returns>select count文</returns>
		public string GetSelectCountFromBySqlServer(string sqlWhere)
		{
			string sql = " select count(*) from family_folder_favorite_view  with(nolock) where 1=1 " + sqlWhere;
			return sql;
		}
		/// <summary>フォルダお気に入りオブジェクトの指定した条件のオブジェクトを取得するSQL文を取得する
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

		/// <summary>フォルダお気に入りオブジェクトの指定した条件のオブジェクトを取得するSQL文を取得する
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

			// The fallback sort is family_local_name. Any item that is not a bare view column
			// triggers it.
			if (string.IsNullOrEmpty(orderby) || !IsOrderByField(orderby))
				orderby = FamilyFolderFavoriteViewEntity.DB_FAMILY_LOCAL_NAME;

			// For example, limit 15 and start 2 give skip 15, so view rows 16 to 30 are returned.
			int skip = limit * (start - 1);
			return $" select {FamilyFolderFavoriteViewEntity.DB_NAME_FIELDS} from (select {FamilyFolderFavoriteViewEntity.DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {FamilyFolderFavoriteViewEntity.DB_NAME_FAMILY_FOLDER_FAVORITE_VIEW}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
		}

		/// <summary>フォルダお気に入りオブジェクトの指定した条件のオブジェクトを取得するSQL文を取得する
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
				orderby = FamilyFolderFavoriteViewEntity.DB_FAMILY_LOCAL_NAME;

            // A non-positive limit drops top, so all rows after the offset are returned.
            string top = limit > 0 ? $"top {limit}" : "";
            return $" select {top} {FamilyFolderFavoriteViewEntity.DB_NAME_FIELDS} from (select {FamilyFolderFavoriteViewEntity.DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {FamilyFolderFavoriteViewEntity.DB_NAME_FAMILY_FOLDER_FAVORITE_VIEW}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
		}
		/// <summary>
		/// 現在のフォルダお気に入りエンティティのコピーを作成します。	
		/// </summary>
		public FamilyFolderFavoriteViewEntity Clone()
		{
			var obj = GetInstance(ProviderName);
			obj.CopyFrom(this);
			return obj;
		}
		/// <summary>並び替え項目がすべてフィールド名称であるか判定する
		/// </summary>
		private static bool IsOrderByField(string orderby)
		{
			// Sort items are checked against the view's own field list, not the table's.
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
