/*
 * Carries one audio publication with its detail rows and family group rows. The detail and family
 * group display classes extend entities with values that are not stored, so NotMapped keeps them
 * out of the database mapping. The formatted URL, picture and lyric fields hold display forms of
 * the detail's media.
 */
using RalreVel.Master.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using RalreVel.Core.Authorization;

namespace RalreVel.Master.Data
{
    [TypeScript]
    public class PublishAudioData
    {
        public PublishAudioEntity PublishAudio { get; set; }
        public PublishAudioDetailDisplayData[] Details { get; set; }
        public PublishAudioFamilyGroupEntity[] FamilyGroups { get; set; }
    }

    [NotMapped]
    [TypeScript]
    public class PublishAudioDetailDisplayData : PublishAudioDetailEntity
    {
        public PublishAudioDetailDisplayData() { }

        public PublishAudioDetailDisplayData(PublishAudioDetailEntity entity)
        {
            // Fills this detail from the given entity through the inherited CopyFrom; the
            // Formatted values are set separately.
            CopyFrom(entity);
        }

        public string FormattedUrl { get; set; }
        public string FormattedPic { get; set; }
        public string FormattedLrc { get; set; }
    }

    [NotMapped]
    [TypeScript]
    public class PublishAudioFamilyGroupDisplayData : PublishAudioFamilyGroupEntity
    {
        public PublishAudioFamilyGroupDisplayData() { }

        /// <summary>
        /// Only the local name, name and notice are taken from the family group entity.
        /// </summary>
        public PublishAudioFamilyGroupDisplayData(FamilyGroupEntity entity)
        {
            FamilyLocalName = entity.FamilyLocalName;
            FamilyName = entity.FamilyName;
            Notice = entity.Notice;
        }


        public string FamilyLocalName { get; set; }
        public string Notice { get; set; }
    }
}
