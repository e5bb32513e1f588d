/*
 * Configures the Entity Framework Core model for the security entities when a ModelBuilder is
 * handed to RegistEntity. RegistEntity reads the name of the assembly that holds this class and
 * passes it, with the builder, to RegistEntityHelper.AddMasterEntityType. It then calls
 * RegistKeys. RegistKeys gives each table-like entity a composite primary key and marks each view
 * entity as keyless, so views can be queried but not saved through change tracking. The class
 * holds no state, and every call changes only the builder it is given.
 */
using RalreVel.Core.DependencyInjection.EFCore;
using Microsoft.EntityFrameworkCore;
using System.Reflection;

namespace RalreVel.Security.Entity
{
    /// <summary>
    /// Implements IMasterRegistEntityType for ModelBuilder, so code that gathers such registrars
    /// can hand its model builder here. All three methods are public and can also be called one at
    /// a time with any builder.
    /// </summary>
    public class RalreVelSecurityRegistEntity : IMasterRegistEntityType<ModelBuilder>
    {
        /// <param name="builder">ModelBuilder instance</param>
        public void RegistEntity(ModelBuilder builder)
        {
            // GetExecutingAssembly returns the assembly that contains this class, not the
            // caller's, so the name always belongs to the assembly this code is built into. The !
            // only silences the nullable warning on AssemblyName.Name and adds no run-time check,
            // so a null name would be passed on as it is.
            string _assemblyName = Assembly.GetExecutingAssembly().GetName().Name!;
            // Runs before RegistKeys. Each builder.Entity<T>() call there adds T to the model if
            // it is missing, or returns the existing configuration, so RegistKeys builds on
            // whatever the helper set up for the same types.
            AddEntityType(builder, _assemblyName);
            RegistKeys(builder);
        }

        /// <summary>
        /// Forwards the builder and the name to RegistEntityHelper.AddMasterEntityType unchanged.
        /// Called directly with a different name, it hands that name to the helper instead of this
        /// assembly's.
        /// </summary>
        public void AddEntityType(ModelBuilder builder, string _assemblyName)
        {
            RegistEntityHelper.AddMasterEntityType(builder, _assemblyName);
        }

        /// <summary>
        /// Sets primary keys and keyless status one type at a time. For a composite key, the order
        /// of properties in the anonymous object is the order of the key columns, and every key
        /// property is treated as required. If two tracked instances have equal values in all key
        /// properties, EF Core throws when the second one is attached.
        /// </summary>
        public void RegistKeys(ModelBuilder builder)
        {
            // Example: actor A in groups G1 and G2 gives keys (A, G1) and (A, G2), which are two
            // separate rows. A second (A, G1) collides with the first.
            builder
                .Entity<SecurityActorGroupEntity>()
                .HasKey(c => new
                {
                    c.ActorName,
                    c.GroupName
                });

            builder
                .Entity<SecurityActorGroupViewEntity>(eb =>
                {
                    // A keyless type is read-only to change tracking. Query results come back
                    // untracked, SaveChanges cannot insert, update or delete it, Find is
                    // unavailable, and it cannot be the principal end of a relationship.
                    eb.HasNoKey();
                });

            // Three-part key: the same group and permission may appear once per
            // DependentDetailName, so (G, P, D1) and (G, P, D2) are distinct rows.
            builder
                .Entity<SecurityGroupPermissionDependentEntity>()
                .HasKey(c => new
                {
                    c.GroupName,
                    c.PermissionName,
                    c.DependentDetailName
                });

            // The key is the parent and child pair. One parent may link to many children and one
            // child to many parents, but each pair appears only once.
            builder
                .Entity<SecurityFunctionMapEntity>()
                .HasKey(c => new
                {
                    c.FunctionNameParent,
                    c.FunctionNameSon
                });

            builder
                .Entity<SecurityFunctionMapViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityGroupPermissionDependentViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityGroupPermissionViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            // Example: (G, P1) and (G, P2) let one group hold two permissions, while a repeated
            // (G, P1) violates the key.
            builder
                .Entity<SecurityGroupPermissionEntity>()
                .HasKey(c => new
                {
                    c.GroupName,
                    c.PermissionName
                });

            // Only the full triple must be unique. Entries may share category and subcategory as
            // long as MasterCodeItem differs.
            builder
                .Entity<SecurityMasterEntity>()
                .HasKey(c => new
                {
                    c.MasterCategory,
                    c.MasterSubcategory,
                    c.MasterCodeItem
                });

            // One PermissionName may carry many DependentDetailName values, each at most once.
            builder
                .Entity<SecurityPermissionDependentEntity>()
                .HasKey(c => new
                {
                    c.PermissionName,
                    c.DependentDetailName
                });

            builder
                .Entity<SecurityPermissionViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityTableDescriptionViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            // Mirrors the actor-group key one level up: a user may hold many actors, and each
            // user-actor pair is stored once.
            builder
                .Entity<SecurityUserActorEntity>()
                .HasKey(c => new
                {
                    c.UserName,
                    c.ActorName
                });

            builder
                .Entity<SecurityUserActorViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            // (U, X, P) and (U, Y, P) are separate rows: the same permission given to one user by
            // two different users.
            builder
                .Entity<SecurityUserDelegatedPermissionEntity>()
                .HasKey(c => new
                {
                    c.UserName,
                    c.DelegatedByUser,
                    c.PermissionName
                });

            builder
                .Entity<SecurityUserViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            // The key columns are SessionId then Username, so a session id may repeat as long as
            // the user name differs.
            builder
                .Entity<SecurityUserWebLoginEntity>()
                .HasKey(c => new
                {  
                    c.SessionId,
                    c.Username
                });

            // Each permission-function pair is stored once, and either side may appear in many
            // pairs.
            builder
                .Entity<SecurityPermissionFunctionMapEntity>()
                .HasKey(c => new
                {
                    c.PermissionName,
                    c.FunctionName
                });

            builder
                .Entity<SysTableSchemaViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            // (G, en, N) and (G, fr, N) are distinct, so one Name can have one entry per Lang
            // within a group.
            builder
                .Entity<LocaleEntity>()
                .HasKey(c => new
                {
                    c.GroupName,
                    c.Lang,
                    c.Name
                });

            // Each user has at most one row per PreferenceKey. The web page variant below adds
            // ProfileName, so the same key can be saved again under each profile.
            builder
                .Entity<SecurityUserPreferenceEntity>()
                .HasKey(c => new
                {
                    c.Username,
                    c.PreferenceKey
                });

            // Calling Entity<T>(eb => eb.HasNoKey()) for a type that is already configured runs
            // the action on the same entity type builder. The model still holds a single keyless
            // T.
            builder
                .Entity<SecurityFunctionMapViewEntity>(eb =>
                {
                    eb.HasNoKey();  
                });

            builder
                .Entity<SecurityPermissionFunctionMapViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityFunctionMapViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityActorGroupViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityFunctionMapViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityGroupPermissionDependentViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityGroupPermissionViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            // First keyless setting for SecurityInitializerTickViewEntity; the later blocks for it
            // set the same state.
            builder
                .Entity<SecurityInitializerTickViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityPermissionViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityTableDescriptionViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityUserActorViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityUserViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            // Example: (U, K, P1) and (U, K, P2) are two rows for the same user and key under two
            // profiles.
            builder
                .Entity<SecurityUserWebPagePreferenceEntity>()
                .HasKey(c => new
                {
                    c.Username,
                    c.PreferenceKey,
                    c.ProfileName
                });

            builder
                .Entity<SysTableSchemaViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityPermissionFunctionMapViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityActorGroupViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityFunctionMapViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityGroupPermissionDependentViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityGroupPermissionViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityInitializerTickViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityPermissionFunctionMapViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityPermissionViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityTableDescriptionViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityUserActorViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityUserViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SysTableSchemaViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            // The lock key allows (E, 1, X) and (E, 1, Y): two actors each hold a row for the same
            // entity name and PkeyId. The same actor locking the same pair twice collides.
            builder
                .Entity<SecurityLockEntity>()
                .HasKey(c => new
                {
                    c.EntityName,
                    c.PkeyId,
                    c.LockedByActor
                });

            builder
                .Entity<SecurityActorGroupViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityFunctionMapViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityGroupPermissionDependentViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityGroupPermissionViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityPermissionFunctionMapViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityPermissionViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityUserActorViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityUserViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            // First keyless setting for SysTablePkeyViewEntity. Like the other view types, it can
            // only be read through queries.
            builder
                .Entity<SysTablePkeyViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SysTableSchemaViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SysTableSchemaViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SysTableSchemaViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SysTableSchemaViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityActorGroupViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityFunctionMapViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityGroupPermissionDependentViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityGroupPermissionViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityInitializerTickViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityPermissionFunctionMapViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityPermissionViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityUserActorViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityUserViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SysTablePkeyViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SysTableSchemaViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityActorGroupViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityFunctionMapViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityGroupPermissionDependentViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityGroupPermissionViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityInitializerTickViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityPermissionFunctionMapViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityPermissionViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityUserActorViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SecurityUserViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            builder
                .Entity<SysTablePkeyViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

            // For any setting that is applied again, the last configuration wins. Every repeat
            // here sets the same keyless state, so the final model has each listed view type
            // keyless once.
            builder
                .Entity<SysTableSchemaViewEntity>(eb =>
                {
                    eb.HasNoKey();
                });

        }




    }
}
