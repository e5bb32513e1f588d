/*
 * Pairs one help-feature group entity with an array of help-feature entities, so a group and a
 * feature list travel in one object.
 */
using RalreVel.Core.Authorization;
using RalreVel.Security.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace RalreVel.Security.Data
{
    [TypeScript]
    public class SecurityHelpFeatureData
    {
        public SecurityHelpFeatureGroupEntity SecurityHelpFeatureGroup { get; set; }

        public SecurityHelpFeatureEntity[] SecurityHelpFeatures { get; set; }

    }


}
