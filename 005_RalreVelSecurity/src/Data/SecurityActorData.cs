/*
 * Bundles one SecurityActorEntity with arrays of actor-group view rows and user-actor view rows,
 * so all three travel in one object.
 */
using RalreVel.Core.Authorization;
using RalreVel.Security.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace RalreVel.Security.Data
{
    [TypeScript]
    public class SecurityActorData
    {
        public SecurityActorEntity SecurityActor { get; set; }

        public SecurityActorGroupViewEntity[] SecurityActorGroups { get; set; }

        public SecurityUserActorViewEntity[] SecurityUserActors { get; set; }

    }

}
