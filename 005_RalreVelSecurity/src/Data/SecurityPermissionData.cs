/*
 * Pairs one SecurityPermissionEntity with an array of SecurityPermissionDependentEntity rows, so a
 * permission and its dependents move as one object.
 */
using RalreVel.Core.Authorization;
using RalreVel.Security.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace RalreVel.Security.Data
{
    [TypeScript]
    public class SecurityPermissionData
    {
        public SecurityPermissionEntity SecurityPermission { get; set; }

        public SecurityPermissionDependentEntity[] SecurityPermissionDependents { get; set; }

    }
}
