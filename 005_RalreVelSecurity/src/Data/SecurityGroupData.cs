/*
 * Bundles a security group with its permission view rows, dependent-permission view rows and
 * actor-group rows. The two display classes wrap view entities and turn each indicator string into
 * a bool that is true only when the indicator equals "Y". Each class also carries string constants
 * naming its four bool properties: view, create, amend and delete.
 */
using RalreVel.Core.Authorization;
using RalreVel.Security.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace RalreVel.Security.Data
{
    [TypeScript]
    public class SecurityGroupData
    {
        public SecurityGroupEntity SecurityGroup { get; set; }

        public SecurityGroupPermissionViewDisplayData[] SecurityGroupPermissionViews { get; set; }

        public SecurityGroupPermissionDependentViewDisplayData[] SecurityGroupPermissionDependentViews { get; set; }

        public SecurityActorGroupViewEntity[] SecurityActorGroups { get; set; }


    }
    [NotMapped]
    [TypeScript]
    public class SecurityGroupPermissionViewDisplayData : SecurityGroupPermissionViewEntity
    {
        /// <summary>
        /// String names of the four bool properties below, for code that refers to those properties
        /// by name.
        /// </summary>
        public const string IS_VIEW = "IsView";
        public const string IS_CREATE = "IsCreate";
        public const string IS_AMEND = "IsAmend";
        public const string IS_DELETE = "IsDelete";
        public SecurityGroupPermissionViewDisplayData() {}
        /// <summary>
        /// Copies the entity, then derives each flag. For example, a ViewIndc of "Y" gives IsView
        /// true, while "N", "y", null or any other value gives false.
        /// </summary>
        public SecurityGroupPermissionViewDisplayData(SecurityGroupPermissionViewEntity entity)
        {
            this.CopyFrom(entity);
            this.IsView = entity.ViewIndc == "Y";
            this.IsCreate = entity.CreateIndc == "Y";
            this.IsAmend = entity.AmendIndc == "Y";
            this.IsDelete = entity.DeleteIndc == "Y";
        }

        public bool IsView { get; set; }
        public bool IsCreate { get; set; }
        public bool IsAmend { get; set; }
        public bool IsDelete { get; set; }


    }
    [NotMapped]
    [TypeScript]
    public class SecurityGroupPermissionDependentViewDisplayData : SecurityGroupPermissionDependentViewEntity
    {
        public const string IS_VIEW = "IsView";
        public const string IS_CREATE = "IsCreate";
        public const string IS_AMEND = "IsAmend";
        public const string IS_DELETE = "IsDelete";
        public SecurityGroupPermissionDependentViewDisplayData() {}
        public SecurityGroupPermissionDependentViewDisplayData(SecurityGroupPermissionDependentViewEntity entity)
        {
            // Unlike the permission view class, this constructor passes true as the second
            // CopyFrom argument. The flags are then derived the same way, by comparing each
            // indicator to "Y" case-sensitively.
            this.CopyFrom(entity, true);
            this.IsView = entity.ViewIndc == "Y";
            this.IsCreate = entity.CreateIndc == "Y";
            this.IsAmend = entity.AmendIndc == "Y";
            this.IsDelete = entity.DeleteIndc == "Y";
        }

        public bool IsView { get; set; }
        public bool IsCreate { get; set; }
        public bool IsAmend { get; set; }
        public bool IsDelete { get; set; }


    }

}
