/*
 * Carries one video publication with its detail rows and family group rows. The display subclasses
 * add values that are not stored, so NotMapped keeps them out of the database mapping. Video
 * details carry a formatted URL and picture but no lyric field.
 */
using RalreVel.Master.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using RalreVel.Core.Authorization;

namespace RalreVel.Master.Data
{
    [TypeScript]
    public class PublishVideoData
    {
        public PublishVideoEntity PublishVideo { get; set; }
        public PublishVideoDetailDisplayData[] Details { get; set; }
        public PublishVideoFamilyGroupEntity[] FamilyGroups { get; set; }
    }

    [NotMapped]
    [TypeScript]
    public class PublishVideoDetailDisplayData : PublishVideoDetailEntity
    {
        public PublishVideoDetailDisplayData() { }

        public PublishVideoDetailDisplayData(PublishVideoDetailEntity entity)
        {
            // Fills this detail from the given entity through the inherited CopyFrom; the
            // Formatted values are set separately.
            CopyFrom(entity);
        }

        public string FormattedUrl { get; set; }
        public string FormattedPic { get; set; }
    }

    [NotMapped]
    [TypeScript]
    public class PublishVideoFamilyGroupDisplayData : PublishVideoFamilyGroupEntity
    {
        public PublishVideoFamilyGroupDisplayData() { }

        /// <summary>
        /// Only the local name, name and notice are taken from the family group entity.
        /// </summary>
        public PublishVideoFamilyGroupDisplayData(FamilyGroupEntity entity)
        {
            FamilyLocalName = entity.FamilyLocalName;
            FamilyName = entity.FamilyName;
            Notice = entity.Notice;
        }


        public string FamilyLocalName { get; set; }
        public string Notice { get; set; }
    }
}
