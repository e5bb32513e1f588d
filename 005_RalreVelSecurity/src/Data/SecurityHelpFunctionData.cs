/*
 * Bundles one help-function entity with arrays of help features, feature groups, functions,
 * function-feature rows and steps. Every property is a plain settable reference with no default,
 * so any array left unfilled stays null.
 */
using RalreVel.Core.Authorization;
using RalreVel.Security.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace RalreVel.Security.Data
{
    [TypeScript]
    public class SecurityHelpFunctionData
    {
        public SecurityHelpFunctionEntity SecurityHelpFunction { get; set; }

        public SecurityHelpFeatureEntity[] SecurityHelpFeatures { get; set; }

        public SecurityHelpFeatureGroupEntity[] SecurityHelpFeatureGroups { get; set; }

        public SecurityHelpFunctionEntity[] SecurityHelpFunctions { get; set; }

        public SecurityHelpFunctionFeatureEntity[] SecurityHelpFunctionFeatures { get; set; }

        public SecurityHelpStepEntity[] SecurityHelpSteps { get; set; }

    }
}
