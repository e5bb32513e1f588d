/*
 * Builds SQL text for listing, counting and paging the rows of the family_tree_view view, in
 * either MySQL or SQL Server syntax. An instance gets its provider name from GetInstance. Each
 * public query builder checks that name and hands the work to the matching dialect method. The
 * paged builders replace an unknown sort column or direction with a known one, number the filtered
 * rows with row_number and keep one page of them. CopyFrom and Clone move the eight column values
 * between instances.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.DatabaseAccessor.Entity;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace RalreVel.Master.Entity
{
    /// <summary>
    /// Derives from ViewEntityBase and has no [Key] column. An object made with the public
    /// parameterless constructor has no ProviderName, so it cannot build queries; use GetInstance
    /// instead.
    /// </summary>
    [TypeScript]
    [Table("family_tree_view")]
    public class FamilyTreeViewEntity : ViewEntityBase {
        public FamilyTreeViewEntity() { }
        [Column("ancestor_person_id")]
        public string AncestorPersonId { get; set; }
        [Column("brief")]
        public string Brief { get; set; }
        [Column("common_name")]
        public string CommonName { get; set; }
        [Column("genealogy_name")]
        public string GenealogyName { get; set; }
        [Column("public_indc")]
        public string PublicIndc { get; set; }
        [Column("surname")]
        public string Surname { get; set; }
        [Column("tree_id")]
        public string TreeId { get; set; }
        [Column("tree_name")]
        public string TreeName { get; set; }

        /// <summary>
        /// Each value equals its property's name. The DB_ constants below hold the column names
        /// that the SQL actually uses.
        /// </summary>
        public const string ANCESTOR_PERSON_ID = "AncestorPersonId";
        public const string BRIEF = "Brief";
        public const string COMMON_NAME = "CommonName";
        public const string GENEALOGY_NAME = "GenealogyName";
        public const string PUBLIC_INDC = "PublicIndc";
        public const string SURNAME = "Surname";
        public const string TREE_ID = "TreeId";
        public const string TREE_NAME = "TreeName";

        public const string DB_NAME_FAMILY_TREE_VIEW = "family_tree_view";
        /// <summary>
        /// Same columns, in the same order, as the select lists in GetSelectFromByMySql and
        /// GetSelectFromByBySqlServer, which repeat them as literal text. A new column has to go in
        /// all three places, and IsFieldName accepts only names listed here.
        /// </summary>
        public const string DB_NAME_FIELDS = "ancestor_person_id,brief,common_name,genealogy_name,public_indc,surname,tree_id,tree_name";
        public const string DB_ANCESTOR_PERSON_ID = "ancestor_person_id";
        public const string DB_BRIEF = "brief";
        public const string DB_COMMON_NAME = "common_name";
        public const string DB_GENEALOGY_NAME = "genealogy_name";
        public const string DB_PUBLIC_INDC = "public_indc";
        public const string DB_SURNAME = "surname";
        public const string DB_TREE_ID = "tree_id";
        public const string DB_TREE_NAME = "tree_name";

        /// <summary>
        /// Set only through GetInstance and read by every query builder. When it is null, the
        /// Contains checks throw NullReferenceException.
        /// </summary>
        private string ProviderName { get; set; }
        /// <summary>
        /// Exact, case-sensitive match against the split column list. For example "tree_id" passes,
        /// but "TreeId" or "TREE_ID" fails and the paged builders fall back to the default sort.
        /// </summary>
        private static bool IsFieldName(string name)
        {
            return Array.IndexOf(DB_NAME_FIELDS.Split(','), name) >= 0;
        }
        public static FamilyTreeViewEntity GetInstance(string providerName)
        {
            return new FamilyTreeViewEntity() { ProviderName = providerName };
        }
        /// <summary>
        /// Passes includeSystemFields as true.
        /// </summary>
        public virtual void CopyFrom(FamilyTreeViewEntity source)
        {
            CopyFrom(source, true);
        }
        public virtual void CopyFrom(FamilyTreeViewEntity source, bool includeSystemFields)
        {
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }
            AncestorPersonId = source.AncestorPersonId;
            Brief = source.Brief;
            CommonName = source.CommonName;
            GenealogyName = source.GenealogyName;
            PublicIndc = source.PublicIndc;
            Surname = source.Surname;
            TreeId = source.TreeId;
            TreeName = source.TreeName;
            // The view has no audit columns, so this flag changes nothing and both overloads copy
            // the same eight values.
            if (includeSystemFields)
            {
            }
        }
        /// <summary>
        /// Chooses the dialect by substring. "MySql" is tested first, so a name containing both
        /// markers gets MySQL text. The match is case-sensitive, and any other name throws
        /// NotSupportedException with the provider name appended.
        /// </summary>
        public override string GetSelectFrom()
        {
            if (this.ProviderName.Contains("MySql"))
            {
                return GetSelectFromByMySql();
            }
            else if (this.ProviderName.Contains("SqlServer"))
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
            return $@" select ancestor_person_id,brief,common_name,genealogy_name,public_indc,surname,tree_id,tree_name from family_tree_view   ";
        }
        public string GetSelectFromByBySqlServer()
        {
            // Same column list as the MySQL form, plus the with(nolock) table hint, which only SQL
            // Server accepts.
            return $@" select ancestor_person_id,brief,common_name,genealogy_name,public_indc,surname,tree_id,tree_name from family_tree_view  with(nolock) ";
        }
        /// <summary>
        /// sqlWhere is appended after "where 1=1", so it has to begin with a connective such as "
        /// and ". A null value adds nothing and counts every row. Pass the same filter given to
        /// GetSelectTopFrom so the total matches the pages.
        /// </summary>
        public override string GetSelectCountFrom(string sqlWhere)
        {
            if (this.ProviderName.Contains("MySql"))
            {
                return GetSelectCountFromByMySql(sqlWhere);
            }
            else if (this.ProviderName.Contains("SqlServer"))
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
            return $@" select count(*) from family_tree_view   where 1=1 " + sqlWhere;
        }
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return $@" select count(*) from family_tree_view  with(nolock) where 1=1 " + sqlWhere;
        }
        public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere) {
            if (this.ProviderName.Contains("MySql"))
            {
                return GetSelectTopFromByMySql(limit, start, orderby, orderbytag, sqlWhere);
            }
            else if (this.ProviderName.Contains("SqlServer"))
            {
                return GetSelectTopFromBySqlServer(limit, start, orderby, orderbytag, sqlWhere);
            }
            else
            {
                throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        public string GetSelectTopFromByMySql(int limit, int start, string orderby, string orderbytag, string sqlWhere) {
            // Any value other than "desc" after trimming, including "DESC", becomes "asc". The
            // trim only affects this test; a passing value goes into the SQL untrimmed.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // An empty or unlisted sort column falls back to ancestor_person_id, so only names
            // from DB_NAME_FIELDS reach the order by clause.
            if (string.IsNullOrEmpty(orderby) || !IsFieldName(orderby)) orderby = FamilyTreeViewEntity.DB_ANCESTOR_PERSON_ID;
            // start is a 1-based page number. With limit 20 and start 3, skip is 40, and the outer
            // query keeps num 41 onward with LIMIT 20, giving rows 41 to 60. With start 0 or 1,
            // skip is -20 or 0, and both return the first page.
            int skip = limit * (start - 1);
            // row_number is computed after the where filter, so numbering covers only matching
            // rows. Ordering the outer query by num keeps the page in the chosen sort order. A
            // limit of 0 gives LIMIT 0 and no rows.
            return $@" select {FamilyTreeViewEntity.DB_NAME_FIELDS} from (select {FamilyTreeViewEntity.DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {FamilyTreeViewEntity.DB_NAME_FAMILY_TREE_VIEW}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }
        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere) {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !IsFieldName(orderby)) orderby = FamilyTreeViewEntity.DB_ANCESTOR_PERSON_ID;
            // With a limit of 0 or less, top is left out. For start of 1 or more, the skip is then
            // zero or negative, so every matching row is returned.
            string top = limit > 0 ? $"top {limit}" : "";
            // Uses the same row_number paging as the MySQL form, but top caps the page size
            // instead of LIMIT. For limit 20 and start 3 the text reads "top 20" and "where num>
            // 40".
            return $@" select {top} {FamilyTreeViewEntity.DB_NAME_FIELDS} from (select {FamilyTreeViewEntity.DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {FamilyTreeViewEntity.DB_NAME_FAMILY_TREE_VIEW}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }
        /// <summary>
        /// The copy keeps this instance's ProviderName.
        /// </summary>
        public FamilyTreeViewEntity Clone() {
            // CopyFrom never sets ProviderName, so the provider has to come in through GetInstance
            // first.
            FamilyTreeViewEntity newEntity = GetInstance(ProviderName);
            newEntity.CopyFrom(this);
            return newEntity;
        }
    }
}
