/*
 * Registers this assembly's entity types with an Entity Framework Core ModelBuilder and then
 * configures their keys. RegistEntity reads the executing assembly's name, passes it with the
 * builder to RegistEntityHelper.AddMasterEntityType, and then calls RegistKeys.
 */
using RalreVel.Core.DependencyInjection.EFCore;
using Microsoft.EntityFrameworkCore;
using System.Reflection;

namespace RalreVel.AI.Entity
{
    public class RalreVelAIRegistEntity : IMasterRegistEntityType<ModelBuilder>
    {
        public void RegistEntity(ModelBuilder builder)
        {
            var _assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            this.AddEntityType(builder, _assemblyName);
            RegistKeys(builder);
        }
        public void AddEntityType(ModelBuilder builder, string _assemblyName)
        {
            RegistEntityHelper.AddMasterEntityType(builder, _assemblyName);
        }
        public void RegistKeys(ModelBuilder builder)
        {
            // Entities backed by views get HasNoKey so EF Core can map them without a primary key;
            // BookDmsFileViewEntity in this program is one of them.
            builder.Entity<AiSentenceViewEntity>(eb => { eb.HasNoKey(); });
            // A folder map row is identified by the pair of parent and child folder names.
            builder.Entity<DmsFolderMapEntity>()
       .HasKey(c => new
       {
           c.FolderNameParent,
           c.FolderNameSon
       });

            builder.Entity<BookDmsFileViewEntity>(eb => { eb.HasNoKey(); });
            builder.Entity<AiSentenceViewEntity>(eb => { eb.HasNoKey(); });
            builder.Entity<AiSentenceViewEntity>(eb => { eb.HasNoKey(); });
            builder.Entity<AiSentenceDialogueViewEntity>(eb => { eb.HasNoKey(); });
            builder.Entity<AiSentenceViewEntity>(eb => { eb.HasNoKey(); });
            // Chapters are identified by book id and chapter id together.
            builder.Entity<AiChapterEntity>()
       .HasKey(c => new
       {
           c.BookId,
           c.ChapterId
       });

            builder.Entity<AiSentenceDialogueViewEntity>(eb => { eb.HasNoKey(); });
            builder.Entity<AiSentenceViewEntity>(eb => { eb.HasNoKey(); });
            builder.Entity<AiSentenceViewEntity>(eb => { eb.HasNoKey(); });

        }

    }
}
