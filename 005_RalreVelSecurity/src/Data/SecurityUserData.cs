/*
 * Pairs a user display row with user-actor view rows. SecurityUserDisplayData adds an
 * OrgUserPassword string to SecurityUserEntity, and its second constructor fills the inherited
 * fields through CopyFrom.
 */
using RalreVel.Core.Authorization;
using RalreVel.Security.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace RalreVel.Security.Data
{
    [TypeScript]
    public class SecurityUserData
    {
        public SecurityUserDisplayData SecurityUser { get; set; }

        public SecurityUserActorViewEntity[] SecurityUserActors { get; set; }

    }
    /// <summary>
    /// NotMapped keeps this subclass out of database mapping, so it serves only as a data carrier.
    /// </summary>
    [NotMapped]
    [TypeScript]
    public class SecurityUserDisplayData : SecurityUserEntity
    {

        public SecurityUserDisplayData() {}
        public SecurityUserDisplayData(SecurityUserEntity entity)
        {
            this.CopyFrom(entity);
        }

        public string OrgUserPassword { get; set; }


    }

}
