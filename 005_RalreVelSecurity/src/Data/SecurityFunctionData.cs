/*
 * Bundles a function display row with two arrays of function-map view rows, named parents and
 * sons. SecurityFunctionDisplayData extends SecurityFunctionEntity with a parent function name, an
 * ordering number, a permission name and a list of son function names.
 */
using RalreVel.Core.Authorization;
using RalreVel.Security.Entity;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace RalreVel.Security.Data
{
    [TypeScript]
    public class SecurityFunctionData
    {
        public SecurityFunctionDisplayData SecurityFunction { get; set; }

        public SecurityFunctionMapViewEntity[] SecurityFunctionMapParents { get; set; }

        public SecurityFunctionMapViewEntity[] SecurityFunctionMapSons { get; set; }
    }
    [NotMapped]
    [TypeScript]
    public class SecurityFunctionDisplayData : SecurityFunctionEntity
    {
        /// <summary>
        /// Holds the name of the PermissionName property as a string, matching the property
        /// declared below.
        /// </summary>
        public const string PERMISSION_NAME = "PermissionName";

        public SecurityFunctionDisplayData() {}
        public SecurityFunctionDisplayData(SecurityFunctionEntity entity)
        {
            this.CopyFrom(entity);
        }

        public string FunctionNameParent { get; set; }
        public int Orderby { get; set; }
        public string PermissionName { get; set; }
        public List<string> SonSecurityFunctions { get; set; }

    }
}
