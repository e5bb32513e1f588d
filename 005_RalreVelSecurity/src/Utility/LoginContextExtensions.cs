/*
 * Answers permission checks on a LoginContext: each Assert overload funnels into the Operate-typed
 * one, which reads the SecurityUserPermissionInfo and searches Permissions by name and, for some
 * operations, by indicator; AssertDependents searches PermissionDependents instead.
 */
namespace RalreVel.Security.Utility;

using System;
using System.Linq;
using RalreVel.Core.DependencyInjection.Request;
using RalreVel.Security.Entity;
using RalreVel.Security.Data;
using Microsoft.AspNetCore.Authorization;


public static class LoginContextExtensions 
{
    public static bool Assert(this LoginContext loginContext, string permissionName)
    {
        // default(Operate) is the enum's zero value, which goes through the same switch as any
        // other member.
        return Assert(loginContext, permissionName, default(Operate));
    } 

    /// <summary>
    /// Enum.Parse is case-sensitive here and throws on null or an unknown name; a numeric string
    /// such as "99" parses even if undefined and then falls to the default branch.
    /// </summary>
    public static bool Assert(this LoginContext loginContext, string permissionName, string operate)
    {
        // Throw exception if operate was incorrect
        Operate o = Enum.Parse<Operate>(operate);

        return Assert(loginContext, permissionName, o);
    }

    /// <summary>
    /// Holds for a permission when any granted entry has that name and, for View, Create, Amend or
    /// Delete, that operation's indicator holds "Y". A null permission list gives false.
    /// </summary>
    public static bool Assert(this LoginContext loginContext, string permissionName, Operate operate)
    {
        dynamic dynamicContext;

        dynamicContext = loginContext.GetPermissionInfo();

        SecurityUserPermissionInfo permissionInfo;

        // GetPermissionInfo must return a non-null SecurityUserPermissionInfo for this conversion
        // and the member access below to succeed.
        permissionInfo = dynamicContext;

        switch (operate)
        {
            case Operate.Read:
                // Read needs only an entry with that name, whatever its indicators; names compare
                // ordinally.
                return permissionInfo.Permissions?.Any(x => x.PermissionName == permissionName) ?? false;
            case Operate.View:
                // An indicator counts as set when it holds "Y", as in LoginContextPermission.
                return permissionInfo.Permissions?.Any(x => x.PermissionName == permissionName && x.ViewIndc.IsYes()) ?? false;
            case Operate.Create:
                return permissionInfo.Permissions?.Any(x => x.PermissionName == permissionName && x.CreateIndc.IsYes()) ?? false;
            case Operate.Amend:
                return permissionInfo.Permissions?.Any(x => x.PermissionName == permissionName && x.AmendIndc.IsYes()) ?? false;
            case Operate.Delete:
                return permissionInfo.Permissions?.Any(x => x.PermissionName == permissionName && x.DeleteIndc.IsYes()) ?? false;
            default:
                // Any other Operate value behaves like Read.
                return permissionInfo.Permissions?.Any(x => x.PermissionName == permissionName) ?? false;
        }
    }

    public static bool AssertDependents(this LoginContext loginContext, string permissionName, string dependent)
    {
        dynamic dynamicContext;

        dynamicContext = loginContext.GetPermissionInfo();


        SecurityUserPermissionInfo permissionInfo;

        permissionInfo = dynamicContext;

        // Both names must match on one and the same entry, so a match split across two entries
        // does not count; a null list gives false.
        return permissionInfo.PermissionDependents?.Any(x => (x.PermissionName == permissionName && x.DependentDetailName == dependent)) ?? false;
    } 
}
