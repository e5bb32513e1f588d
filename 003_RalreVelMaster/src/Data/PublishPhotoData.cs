/*
 * Carries one photo publication with its detail rows and family groups. Unlike the audio and video
 * types, it holds the groups as the display subclass.
 */
using RalreVel.Master.Entity;
using System.ComponentModel.DataAnnotations.Schema;

using RalreVel.Core.Authorization;

namespace RalreVel.Master.Data
{
    [TypeScript]
    public class PublishPhotoData
    {
        public PublishPhotoEntity PublishPhoto { get; set; }
        public PublishPhotoDetailEntity[] Details { get; set; }
        public PublishPhotoFamilyGroupDisplayData[] FamilyGroups { get; set; }
    }

    [NotMapped]
    [TypeScript]
    public class PublishPhotoFamilyGroupDisplayData : PublishPhotoFamilyGroupEntity
    {
        public PublishPhotoFamilyGroupDisplayData() { }

        /// <summary>
        /// Only the local name, name and notice are taken from the family group entity; NotMapped
        /// keeps this subclass out of the database mapping.
        /// </summary>
        public PublishPhotoFamilyGroupDisplayData(FamilyGroupEntity entity)
        {
            FamilyLocalName = entity.FamilyLocalName;
            FamilyName = entity.FamilyName;
            Notice = entity.Notice;
        }


        public string FamilyLocalName { get; set; }
        public string Notice { get; set; }
    }
}
