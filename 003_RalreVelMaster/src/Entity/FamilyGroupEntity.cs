using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;

namespace RalreVel.Master.Entity
{
#pragma warning disable CS8669 // 引用类型的可为 null 注释的上下文外部为可为 null 的引用类型输入。
	/// <summary>グループEntity	
	/// </summary>
	[TypeScriptAttribute()]
	[Table("family_group")]
	#pragma warning disable CS0108
	public class FamilyGroupEntity : ViewEntityBase
	{

		/// <summary>追加可能FG Constant
		/// </summary>
		public const string ADD_INDC = "AddIndc";
		/// <summary>作成者 Constant
		/// </summary>
		public const string CREATED_BY = "CreatedBy";
		/// <summary>作成日時 Constant
		/// </summary>
		public const string CREATED_DATETIME = "CreatedDatetime";
		/// <summary>期限付与日時 Constant
		/// </summary>
		public const string EXPIRE_DATETIME = "ExpireDatetime";
		/// <summary>family名（日本語） Constant
		/// </summary>
		public const string FAMILY_LOCAL_NAME = "FamilyLocalName";
		/// <summary>family名（ローマ字） Constant
		/// </summary>
		public const string FAMILY_NAME = "FamilyName";
		/// <summary>　 Constant
		/// </summary>
		public const string NOTICE = "Notice";
		/// <summary>公開FG Constant
		/// </summary>
		public const string OPEN_INDC = "OpenIndc";
		/// <summary>更新者 Constant
		/// </summary>
		public const string UPDATED_BY = "UpdatedBy";
		/// <summary>更新日時 Constant
		/// </summary>
		public const string UPDATED_DATETIME = "UpdatedDatetime";
		/// <summary>有効FG Constant
		/// </summary>
		public const string VALID_INDC = "ValidIndc";
		/// <summary>グループ Constant
		/// </summary>
		public const string DB_NAME_FAMILY_GROUP = "family_group";
		/// <summary>フィールド名称 Constant
		/// </summary>
		public const string DB_NAME_FIELDS = "add_indc,created_by,created_datetime,expire_datetime,family_local_name,family_name,notice,open_indc,updated_by,updated_datetime,valid_indc";

		/// <summary>追加可能FG Constant
		/// </summary>
		public const string DB_ADD_INDC = "add_indc";
		/// <summary>作成者 Constant
		/// </summary>
		public const string DB_CREATED_BY = "created_by";
		/// <summary>作成日時 Constant
		/// </summary>
		public const string DB_CREATED_DATETIME = "created_datetime";
		/// <summary>期限付与日時 Constant
		/// </summary>
		public const string DB_EXPIRE_DATETIME = "expire_datetime";
		/// <summary>family名（日本語） Constant
		/// </summary>
		public const string DB_FAMILY_LOCAL_NAME = "family_local_name";
		/// <summary>family名（ローマ字） Constant
		/// </summary>
		public const string DB_FAMILY_NAME = "family_name";
		/// <summary>　 Constant
		/// </summary>
		public const string DB_NOTICE = "notice";
		/// <summary>公開FG Constant
		/// </summary>
		public const string DB_OPEN_INDC = "open_indc";
		/// <summary>更新者 Constant
		/// </summary>
		public const string DB_UPDATED_BY = "updated_by";
		/// <summary>更新日時 Constant
		/// </summary>
		public const string DB_UPDATED_DATETIME = "updated_datetime";
		/// <summary>有効FG Constant
		/// </summary>
		public const string DB_VALID_INDC = "valid_indc";
		/// <summary>
		/// FamilyGroupEntity
		/// </summary>
		public FamilyGroupEntity()
		{
		}
		/// <summary>
		/// Gets or sets [AddIndc]
		/// </summary>
		/// <value>追加可能FG</value>
		[Column("add_indc")]
		public string AddIndc { get; set; }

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
		/// Gets or sets [ExpireDatetime]
		/// </summary>
		/// <value>期限付与日時</value>
		[Column("expire_datetime")]
		public DateTime? ExpireDatetime { get; set; }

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
		[Key()]
		[Column("family_name")]
		public string FamilyName { get; set; }

		/// <summary>
		/// Gets or sets [Notice]
		/// </summary>
		/// <value>　</value>
		[Column("notice")]
		public string Notice { get; set; }

		/// <summary>
		/// Gets or sets [OpenIndc]
		/// </summary>
		/// <value>公開FG</value>
		[Column("open_indc")]
		public string OpenIndc { get; set; }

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
		/// Gets or sets [ValidIndc]
		/// </summary>
		/// <value>有効FG</value>
		[Column("valid_indc")]
		public string ValidIndc { get; set; }
		/// <summary>
		/// データベースのプロバイダ名称
		/// </summary>
		private string ProviderName { get; set; }
		/// <summary>
		/// インスタンスを取得する
		/// </summary>
		/// <param name="providerName">データベースのプロバイダ名称</param>
		/// <returns>グループEntity</returns>
		public static FamilyGroupEntity GetInstance(string providerName)
		{
			// Only this factory sets ProviderName; other instances cannot build SQL.
			return new FamilyGroupEntity { ProviderName = providerName };
		}
		/// <summary>
		/// 指定したグループエンティティを現在のエンティティにコピーします。
		/// </summary>
		/// <param name="source">source</param>
		public virtual void CopyFrom(FamilyGroupEntity source)
		{
			// The single-argument overload always copies the system fields as well.
			CopyFrom(source, true);
		}
		/// <summary>指定したグループエンティティを現在のエンティティにコピーします。
		/// </summary>
		/// <param name="source">＜パラメータの説明＞ソース</param>
		/// <param name="includeSystemFields">システムフィールドの場合<c>true</c>であれば、</param>
		/// <exception cref="NullReferenceException">Source entity is null.</exception>
		public virtual void CopyFrom(FamilyGroupEntity source, bool includeSystemFields)
		{
			if (source is null)
			{
				throw new NullReferenceException("Source entity is null.");
			}
			// All other fields are copied here, including the nullable ExpireDatetime.
			AddIndc = source.AddIndc;
			ExpireDatetime = source.ExpireDatetime;
			FamilyLocalName = source.FamilyLocalName;
			FamilyName = source.FamilyName;
			Notice = source.Notice;
			OpenIndc = source.OpenIndc;
			ValidIndc = source.ValidIndc;
			if (includeSystemFields)
			{
				CreatedBy = source.CreatedBy;
				CreatedDatetime = source.CreatedDatetime;
				UpdatedBy = source.UpdatedBy;
				UpdatedDatetime = source.UpdatedDatetime;
			}
		}
		/// <summary>グループオブジェクトを取得するSQL文を取得する
		/// </summary>
		/// <returns>Select from 句</returns>
		/// <exception cref="NotSupportedException">不支持的数据库提供程序:" + ProviderName</exception>
		public override string GetSelectFrom()
		{
			// Providers are matched by substring with MySql first. Any other name throws.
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

		/// <summary>グループオブジェクトを取得するSQL文を取得する
		/// </summary>
		/// <returns>Select from 句</returns>
		public string GetSelectFromByMySql()
		{
			string sql = " select add_indc,created_by,created_datetime,expire_datetime,family_local_name,family_name,notice,open_indc,updated_by,updated_datetime,valid_indc from family_group   ";
			return sql;
		}
		/// <summary>グループオブジェクトを取得するSQL文を取得する
		/// </summary>
		/// <returns>Select from 句</returns>
		public string GetSelectFromByBySqlServer()
		{
			string sql = " select add_indc,created_by,created_datetime,expire_datetime,family_local_name,family_name,notice,open_indc,updated_by,updated_datetime,valid_indc from family_group  with(nolock) ";
			return sql;
		}
		/// <summary>グループオブジェクトの件数を取得するSQL文を取得する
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

		/// <summary>グループオブジェクトの件数を取得するSQL文を取得する
		/// </summary>
		/// <param name="sqlWhere">＜パラメータの説明＞SQL 文Where コンディション</param>
		/// <returns>select count文</returns>
		public string GetSelectCountFromByMySql(string sqlWhere)
		{
			// "where 1=1" lets sqlWhere be empty or begin with "and". It is concatenated
			// unchanged.
			string sql = " select count(*) from family_group   where 1=1 " + sqlWhere;
			return sql;
		}
		/// <summary>グループオブジェクトの件数を取得するSQL文を取得する
		/// </summary>
		/// <param name="sqlWhere">＜パラメータの説明＞SQL 文Where コンディション</param>
		/// <returns>select count文</returns>
		public string GetSelectCountFromBySqlServer(string sqlWhere)
		{
			string sql = " select count(*) from family_group  with(nolock) where 1=1 " + sqlWhere;
			return sql;
		}
		/// <summary>グループオブジェクトの指定した条件のオブジェクトを取得するSQL文を取得する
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

		/// <summary>グループオブジェクトの指定した条件のオブジェクトを取得するSQL文を取得する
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

			// An invalid or empty sort list falls back to the key column family_name, so the
			// ordering is deterministic.
			if (string.IsNullOrEmpty(orderby) || !IsOrderByField(orderby))
				orderby = FamilyGroupEntity.DB_FAMILY_NAME;

			// For example, limit 50 and start 1 give skip 0, which is the first page. A start of 0
			// produces a negative offset.
			int skip = limit * (start - 1);
			return $" select {FamilyGroupEntity.DB_NAME_FIELDS} from (select {FamilyGroupEntity.DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {FamilyGroupEntity.DB_NAME_FAMILY_GROUP}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
		}

		/// <summary>グループオブジェクトの指定した条件のオブジェクトを取得するSQL文を取得する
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
				orderby = FamilyGroupEntity.DB_FAMILY_NAME;

            // With limit 0 or less, no top clause is added and every row after the offset is
            // returned.
            string top = limit > 0 ? $"top {limit}" : "";
            // The offset is limit * (start - 1), computed inline. The outer select has no order
            // by.
            return $" select {top} {FamilyGroupEntity.DB_NAME_FIELDS} from (select {FamilyGroupEntity.DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {FamilyGroupEntity.DB_NAME_FAMILY_GROUP}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
		}
		/// <summary>
		/// 現在のグループエンティティのコピーを作成します。	
		/// </summary>
		public FamilyGroupEntity Clone()
		{
			var obj = GetInstance(ProviderName);
			obj.CopyFrom(this);
			return obj;
		}
		/// <summary>並び替え項目がすべてフィールド名称であるか判定する
		/// </summary>
		private static bool IsOrderByField(string orderby)
		{
			// Items must exactly match the table column names, case-sensitive, with no direction
			// suffix.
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
