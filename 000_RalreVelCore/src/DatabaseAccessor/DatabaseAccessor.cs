/*
 * Marks methods for transaction and permission handling, and defines the single EF Core context
 * that holds every module's entities. The model is built from the injected IMasterRegistEntityType
 * instances. The synchronous SaveChanges path fills the audit columns, found by property name,
 * before handing over to EF. Execute runs raw ADO.NET commands on the context's own connection and
 * current transaction, which Repository and ApplicationService.Validate both rely on.
 */
using System.Data.Common;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Conventions;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.Extensions.DependencyInjection;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.DependencyInjection.EFCore;

namespace RalreVel.Core.DatabaseAccessor
{
    /// <summary>
    /// The call runs in one transaction, committed when it returns and rolled back when it throws.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class UnitOfWorkAttribute : Attribute
    {
    }

    /// <summary>
    /// The signed-in user must hold the permission for the operation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class PermissionOperateAttribute : Attribute
    {
        public PermissionOperateAttribute(string permissionName, Operate operate)
        {
            PermissionName = permissionName;
            Operate = operate;
        }

        public string PermissionName { get; }
        public Operate Operate { get; }
    }

    /// <summary>
    /// The context of every module's entities; saving fills the created_* and updated_* columns
    /// unless SkipAudit is set.
    /// </summary>
    public class MasterDbContext : DbContext
    {
        private readonly IEnumerable<IMasterRegistEntityType<ModelBuilder>> registers;
        /// <summary>
        /// Kept so the user is looked up at each save; GetService yields null when no
        /// IApplicationService is registered, and the user is then the empty string.
        /// </summary>
        private readonly IServiceProvider serviceProvider;

        public MasterDbContext(DbContextOptions<MasterDbContext> options,
            IEnumerable<IMasterRegistEntityType<ModelBuilder>> registers, IServiceProvider serviceProvider) : base(options)
        {
            this.registers = registers;
            this.serviceProvider = serviceProvider;
        }

        public bool SkipAudit { get; set; }

        /// <summary>
        /// Every column but a key may be NULL, whatever the entities' nullable annotations say.
        /// </summary>
        protected override void ConfigureConventions(ModelConfigurationBuilder configurationBuilder)
        {
            // Without this removal, EF would make a non-nullable string property a required, NOT
            // NULL column when nullable reference types are on.
            configurationBuilder.Conventions.Remove(typeof(NonNullableReferencePropertyConvention));
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            foreach (var register in registers)
                register.RegistEntity(modelBuilder);
        }

        public override int SaveChanges(bool acceptAllChangesOnSuccess)
        {
            if (!SkipAudit)
            {
                var user = serviceProvider.GetService<IApplicationService>()?.UserId ?? "";
                // One timestamp per save, so every row written together carries the same local
                // time.
                var now = DateTime.Now;
                foreach (var entry in ChangeTracker.Entries())
                {
                    if (entry.State == EntityState.Added)
                    {
                        // Audit writes only where the property exists and accepts the value: a
                        // DateTime? CreatedDatetime takes now, while a CreatedBy typed int is
                        // skipped.
                        Audit(entry, "CreatedDatetime", now);
                        Audit(entry, "CreatedBy", user);
                    }
                    if (entry.State is EntityState.Added or EntityState.Modified)
                    {
                        Audit(entry, "UpdatedDatetime", now);
                        Audit(entry, "UpdatedBy", user);
                    }
                    if (entry.State == EntityState.Modified)
                    {
                        // For an update, the created columns are left out of the UPDATE, so a
                        // detached copy sent through Repository.Update with a null CreatedBy does
                        // not wipe the stored creator.
                        foreach (var created in entry.Properties.Where(x => x.Metadata.Name is "CreatedDatetime" or "CreatedBy"))
                            created.IsModified = false;
                    }
                }
            }
            return base.SaveChanges(acceptAllChangesOnSuccess);
        }

        private static void Audit(Microsoft.EntityFrameworkCore.ChangeTracking.EntityEntry entry, string name, object value)
        {
            var property = entry.Metadata.FindProperty(name);
            if (property != null && property.ClrType.IsAssignableFrom(value.GetType()))
                entry.Property(name).CurrentValue = value;
        }

        /// <summary>
        /// Runs one statement on the context's connection and transaction, the SQL as it is, with
        /// the named parameters given.
        /// </summary>
        public TResult Execute<TResult>(string sql, (string Name, object Value)[] parameters, Func<DbCommand, TResult> run)
        {
            Database.OpenConnection();
            try
            {
                using var command = Database.GetDbConnection().CreateCommand();
                command.CommandText = sql;
                // Joins the transaction begun on the context, such as a unit of work's, so the
                // statement sees its uncommitted rows; this is null when no transaction is open.
                command.Transaction = Database.CurrentTransaction?.GetDbTransaction();
                foreach (var (name, value) in parameters)
                {
                    var parameter = command.CreateParameter();
                    parameter.ParameterName = name;
                    parameter.Value = value;
                    command.Parameters.Add(parameter);
                }
                // The command is disposed once run returns, so run must finish reading any results
                // inside itself, as Validate does with its reader.
                return run(command);
            }
            finally
            {
                // Paired with OpenConnection in finally, so a run that throws does not leave the
                // connection opened by this call.
                Database.CloseConnection();
            }
        }
    }
}
