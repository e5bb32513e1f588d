/*
 * Groups locale rows into insert, update and delete arrays. Each element is a LocaleDisplayData,
 * which extends LocaleEntity with the group name, language and name taken from the source entity.
 */
using RalreVel.Core.Authorization;
using RalreVel.Security.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace RalreVel.Security.Data
{
    [TypeScript]
    public class LocaleData
    {
        public LocaleDisplayData[] Inserts { get; set; }

        public LocaleDisplayData[] Updates { get; set; }

        public LocaleDisplayData[] Deletes { get; set; }
    }
    [NotMapped]
    public class LocaleDisplayData : LocaleEntity
    {
        public LocaleDisplayData() { }
        /// <summary>
        /// Stores the entity's GroupName, Lang and Name in separate Org properties, so later edits
        /// to those fields leave the Org copies unchanged.
        /// </summary>
        public LocaleDisplayData(LocaleEntity entity)
        {
            this.OrgGroupName = entity.GroupName;
            this.OrgLang = entity.Lang;
            this.OrgName = entity.Name;
            this.CopyFrom(entity);
        }

        public string OrgGroupName { get; set; }
        public string OrgLang { get; set; }

        public string OrgName { get; set; }


    }
}
