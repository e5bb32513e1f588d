/*
 * Provides the entity bases, the generic repository and the per-request application service over
 * MasterDbContext. Repository reads through EF sets or raw SQL, and writes either by staging
 * changes for a later save or by saving at once; scalar and non-query SQL goes through
 * MasterDbContext.Execute. ApplicationService gives services the signed-in name, culture and
 * repositories, and checks string lengths against the live column sizes in information_schema.
 * YesNoPolicy is the Y/N code list.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using RalreVel.Core.DependencyInjection.Policy;
using RalreVel.Core.DependencyInjection.Request;
using RalreVel.Core.Service;

namespace RalreVel.Core.DatabaseAccessor.Entity
{
    /// <summary>
    /// A mapped table or view; each entity writes the SQL of its own paged search.
    /// </summary>
    public abstract class ViewEntityBase
    {
        /// <summary>
        /// DataToExcelHelper appends " where 1=1" and the filter clause to this result, so it must
        /// end where a where clause can follow.
        /// </summary>
        public abstract string GetSelectFrom();
        public abstract string GetSelectCountFrom(string sqlWhere);
        public abstract string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere);

        /// <summary>
        /// The order-by tail that breaks ties on a two-column key, so paging is stable whichever
        /// column is sorted on.
        /// </summary>
        protected static string TieBreak(string orderby, string first, string second)
        {
            // For key columns company_id and user_id, sorting on user_id adds ", company_id", and
            // sorting on name adds ", company_id, user_id"; the match is exact and case-sensitive.
            if (orderby == first) return ", " + second;
            if (orderby == second) return ", " + first;
            return ", " + first + ", " + second;
        }
    }

    public abstract class EntityBase<TKey> : ViewEntityBase
    {
    }

    /// <summary>
    /// What a service reads of its request: the signed-in user, the settings, the services, the
    /// culture and the repositories.
    /// </summary>
    public interface IApplicationService
    {
        /// <summary>
        /// ApplicationService returns null here outside a request or for an anonymous user;
        /// MasterDbContext turns that into an empty audit user.
        /// </summary>
        string UserId { get; }
        IConfiguration Configuration { get; }
        IServiceProvider ServiceProvider { get; }
        string Locale { get; }
        TRepo GetRepository<TRepo>() where TRepo : class;
        void Validate(object entity, string tableName);
    }

    public interface IRepository<T> where T : class
    {
        /// <summary>
        /// Rows read without tracking.
        /// </summary>
        IQueryable<T> DetachedEntities { get; }
        IQueryable<T> Entities { get; }
        IQueryable<T> FromSql(string sql);
        object ExecuteScalar(string sql);
        int ExecuteNonQuery(string sql);
        DbContext GetDbContext();
        TRepo GetRepository<TRepo>() where TRepo : class;
        /// <summary>
        /// Each Now method calls SaveChanges on the whole context, so any changes staged earlier by
        /// Insert or Update are saved along with it.
        /// </summary>
        void InsertNow(T entity);
        void InsertNow(IEnumerable<T> entities);
        void UpdateNow(T entity);
        void UpdateNow(IEnumerable<T> entities);
        void DeleteNow(T entity);
        void DeleteNow(IEnumerable<T> entities);
        /// <summary>
        /// Insert and Update wait for the unit of work to save them.
        /// </summary>
        void Insert(T entity);
        void Update(T entity);
        void ChangeSecondaryDatabase();
        void ChangeMasterDatabase();
    }

    public class Repository<T> : IRepository<T> where T : class
    {
        private readonly MasterDbContext context;
        private readonly IServiceProvider serviceProvider;

        public Repository(MasterDbContext context, IServiceProvider serviceProvider)
        {
            this.context = context;
            this.serviceProvider = serviceProvider;
        }

        public IQueryable<T> DetachedEntities => context.Set<T>().AsNoTracking();
        public IQueryable<T> Entities => context.Set<T>();
        public IQueryable<T> FromSql(string sql) => context.Set<T>().FromSqlRaw(sql).AsNoTracking();
        public object ExecuteScalar(string sql) => context.Execute(sql, [], x => x.ExecuteScalar());
        public int ExecuteNonQuery(string sql) => context.Execute(sql, [], x => x.ExecuteNonQuery());
        public DbContext GetDbContext() => context;
        public TRepo GetRepository<TRepo>() where TRepo : class => serviceProvider.GetRequiredService<TRepo>();

        public void Insert(T entity) => context.Add(entity);
        public void InsertNow(T entity) => InsertNow([entity]);
        public void InsertNow(IEnumerable<T> entities)
        {
            context.AddRange(entities);
            context.SaveChanges();
        }

        public void Update(T entity) => Tracked(entity, EntityState.Modified);
        public void UpdateNow(T entity) => UpdateNow([entity]);
        public void UpdateNow(IEnumerable<T> entities)
        {
            foreach (var entity in entities) Tracked(entity, EntityState.Modified);
            context.SaveChanges();
        }

        public void DeleteNow(T entity) => DeleteNow([entity]);
        public void DeleteNow(IEnumerable<T> entities)
        {
            foreach (var entity in entities) Tracked(entity, EntityState.Deleted);
            context.SaveChanges();
        }

        /// <summary>
        /// Gives the entity the state; an untracked copy of a row that the context already tracks
        /// passes its values to the tracked one.
        /// </summary>
        private void Tracked(T entity, EntityState state)
        {
            var entry = context.Entry(entity);
            if (entry.State == EntityState.Detached)
            {
                // Only entity types with a primary key can reach this step, since the key names
                // the row to look for.
                var key = entry.Metadata.FindPrimaryKey()!.Properties;
                // Finds a tracked row of T whose every key part equals the copy's; otherwise
                // setting a state on the copy makes EF throw, since one key maps to one instance.
                var tracked = context.ChangeTracker.Entries<T>().FirstOrDefault(x =>
                    key.All(p => Equals(x.Property(p.Name).CurrentValue, entry.Property(p.Name).CurrentValue)));
                if (tracked != null)
                {
                    // Copies the detached values onto the tracked instance, which then takes the
                    // state; for example, an Update of a copy of row 5 read earlier through
                    // Entities changes that tracked row 5.
                    tracked.CurrentValues.SetValues(entity);
                    entry = tracked;
                }
            }
            // An Added entity stays Added on Update, so it is still inserted; Deleted always
            // applies, and EF detaches an Added entity set to Deleted, so nothing is sent for it.
            if (state == EntityState.Deleted || entry.State != EntityState.Added) entry.State = state;
        }

        public void ChangeSecondaryDatabase() => ChangeDatabase("Secondary");
        public void ChangeMasterDatabase() => ChangeDatabase("Master");

        private void ChangeDatabase(string name)
        {
            // Changes the connection string of the injected context itself, so every user of that
            // context instance goes to the named database until it is switched back.
            context.Database.SetConnectionString(serviceProvider.GetRequiredService<IConfiguration>().GetConnectionString(name));
        }
    }

    public class ApplicationService : IApplicationService
    {
        private readonly IContext context;
        private readonly IHttpContextAccessor accessor;

        public ApplicationService(IServiceProvider serviceProvider, IConfiguration configuration, IContext context,
            IHttpContextAccessor accessor)
        {
            ServiceProvider = serviceProvider;
            Configuration = configuration;
            this.context = context;
            this.accessor = accessor;
        }

        public string UserId => accessor.HttpContext?.User.Identity?.Name;
        public IConfiguration Configuration { get; }
        public IServiceProvider ServiceProvider { get; }
        public string Locale => context.GetCulture();

        public TRepo GetRepository<TRepo>() where TRepo : class => ServiceProvider.GetRequiredService<TRepo>();

        /// <summary>
        /// Refuses a string property longer than its table column, matched by name with the
        /// underscores left out and case ignored.
        /// </summary>
        public void Validate(object entity, string tableName)
        {
            // Keys are column names lower-cased without underscores, so the column created_by and
            // the property CreatedBy both give createdby.
            var lengths = new Dictionary<string, long>();
            ServiceProvider.GetRequiredService<MasterDbContext>().Execute(
                "select column_name, character_maximum_length from information_schema.columns " +
                "where table_schema = database() and table_name = @table and character_maximum_length is not null",
                [("@table", tableName)], command =>
                {
                    // The reader is read to the end here because Execute disposes the command once
                    // this function returns; the returned 0 only satisfies Execute's result type.
                    using var reader = command.ExecuteReader();
                    while (reader.Read())
                        lengths[reader.GetString(0).Replace("_", "").ToLowerInvariant()] = Convert.ToInt64(reader.GetValue(1));
                    return 0;
                });
            // Only properties declared exactly as string are checked; a null value, or a property
            // with no matching column, passes.
            foreach (var property in entity.GetType().GetProperties().Where(x => x.PropertyType == typeof(string)))
            {
                // Length counts UTF-16 characters: with a maximum of 10, an 11-character value
                // throws ValidatedException naming the property.
                if (lengths.TryGetValue(property.Name.ToLowerInvariant(), out var max)
                    && property.GetValue(entity) is string value && value.Length > max)
                    throw new ValidatedException(string.Format("{0}长度不能超过【{1}】字符.", property.Name, max));
            }
        }
    }

    /// <summary>
    /// The yes/no flag of every table, stored as "Y" or "N".
    /// </summary>
    public class YesNoPolicy : AbstractPolicy, IPolicy
    {
        public const string Yes = "Y";
        public const string No = "N";

        public YesNoPolicy(IContext context) : base(context)
        {
            values = [Yes, No];
        }

        /// <summary>
        /// Matches "Y" only, so "y" or null gives false.
        /// </summary>
        public static bool IsYes(string value) => value.IsYes();
    }
}
