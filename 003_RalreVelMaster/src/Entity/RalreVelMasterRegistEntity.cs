/*
 * Registers this assembly's master entity types with an Entity Framework Core model, then sets
 * composite primary keys and marks view types as keyless. RegistEntity drives the order: it finds
 * the assembly name, passes it to a shared helper that adds the types, and only then applies the
 * key settings in RegistKeys.
 */
using RalreVel.Core.DependencyInjection.EFCore;
using Microsoft.EntityFrameworkCore;
using System.Reflection;

namespace RalreVel.Master.Entity
{
    public class RalreVelMasterRegistEntity : IMasterRegistEntityType<ModelBuilder>
    {
        public void RegistEntity(ModelBuilder builder)
        {
            // The name comes from the assembly that declares this class, found through reflection,
            // so the helper receives this module's assembly name and not the caller's.
            string assemblyName = MethodBase.GetCurrentMethod().DeclaringType.Assembly.GetName().Name;
            AddEntityType(builder, assemblyName);
            this.RegistKeys(builder);
        }

        public void AddEntityType(ModelBuilder builder, string _assemblyName)
        {
            RegistEntityHelper.AddMasterEntityType(builder, _assemblyName);
        }
        
        /// <summary>
        /// HasKey builds a multi-column primary key whose column order follows the anonymous type.
        /// HasNoKey marks a view type that EF Core can query but never tracks, inserts, updates or
        /// deletes.
        /// </summary>
        public void RegistKeys(ModelBuilder builder)
        {
            // The matching key class lists ChildrenId, PersonId and TreeId in another order. That
            // order affects only its own equality checks and SQL rendering, while the model key
            // here follows TreeId, PersonId, ChildrenId.
            builder.Entity<FamilyTreeChildrenMapEntity>().HasKey(c => new { c.TreeId, c.PersonId, c.ChildrenId });
            builder.Entity<FamilyTreeSpouseMapEntity>().HasKey(c => new { c.TreeId, c.PersonId, c.SpouseId });
            builder.Entity<FamilyTreeChildrenMapViewEntity>(eb => { eb.HasNoKey(); });
            builder.Entity<FamilyTreeSpouseMapViewEntity>(eb => { eb.HasNoKey(); });
            builder.Entity<FamilyTreeViewEntity>(eb => { eb.HasNoKey(); });
            builder.Entity<FamilyTreeChildrenMapViewEntity>(eb => { eb.HasNoKey(); });
            builder.Entity<FamilyTreeSpouseMapViewEntity>(eb => { eb.HasNoKey(); });
            builder.Entity<DmsFileUploadDeleteLogViewEntity>(eb => { eb.HasNoKey(); });
            builder.Entity<DmsFileUploadViewEntity>(eb => { eb.HasNoKey(); });
            // These two key pairs match the properties of DmsFolderMapEntityKey and
            // DmsFolderMapDeleteLogEntityKey one for one.
            builder.Entity<DmsFolderMapEntity>().HasKey(c => new { c.FolderNameParent, c.FolderNameSon });
            builder.Entity<DmsFolderMapDeleteLogEntity>().HasKey(c => new { c.FolderNameParent, c.FolderNameSon });
            builder.Entity<FamilyFolderFavoriteEntity>().HasKey(c => new { c.FolderName, c.UserName });
            builder.Entity<FamilyGroupManagerEntity>().HasKey(c => new { c.FamilyName, c.UserName });
            builder.Entity<FamilyGroupPermissionEntity>().HasKey(c => new { c.FamilyName, c.FolderName, c.UserName });
            builder.Entity<FamilyDmsFileViewEntity>(eb => { eb.HasNoKey(); });
            builder.Entity<FamilyGroupManagerUserViewEntity>(eb => { eb.HasNoKey(); });
            builder.Entity<FamilyGroupPermissionUserFolderViewEntity>(eb => { eb.HasNoKey(); });
            builder.Entity<FamilyFolderFavoriteViewEntity>(eb => { eb.HasNoKey(); });
            builder.Entity<PublishAudioFamilyGroupEntity>().HasKey(c => new { c.FamilyName, c.PublishName });
            builder.Entity<PublishPhotoFamilyGroupEntity>().HasKey(c => new { c.FamilyName, c.PublishName });
            builder.Entity<PublishVideoFamilyGroupEntity>().HasKey(c => new { c.FamilyName, c.PublishName });
            builder.Entity<DmsFileUploadDeleteLogViewEntity>(eb => { eb.HasNoKey(); });
            builder.Entity<DmsFileUploadDeleteLogViewEntity>(eb => { eb.HasNoKey(); });
            builder.Entity<FamilyTreePermissionEntity>().HasKey(c => new { c.PersonId, c.TreeId, c.UserName });
            builder.Entity<FamilyTreePermissionUserViewEntity>(eb => { eb.HasNoKey(); });
        }
    }
}
