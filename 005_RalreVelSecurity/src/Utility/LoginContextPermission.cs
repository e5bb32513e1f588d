/*
 * Answers yes-or-no permission questions for the current login. Each check fetches the permission
 * info from the IContext resolved at construction and casts it to SecurityUserPermissionInfo. It
 * then searches the Permissions or PermissionDependents rows by name, adding an IsYes test on the
 * indicator for the requested operation. Page-name overloads first turn a page name into a
 * permission name through PermissionFunctionMaps and then run the same checks. String overloads
 * parse the operation into Operate first, and a null row list yields false.
 */
namespace RalreVel.Security.Utility
{
    using RalreVel.Core.DependencyInjection.Form;
    using RalreVel.Core.DependencyInjection.Request;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.Extensions.DependencyInjection;
    using System;
    using System.Linq;

    public class LoginContextPermission
    {
        private IServiceProvider ServiceProvider { get; }
        private readonly IContext loginContext;

        /// <summary>
        /// ApplicationServiceContext.ServiceProvider must already be set when this runs. If
        /// IContext is not registered, GetService returns null and every later check throws.
        /// </summary>
        public LoginContextPermission()
        {
            ServiceProvider = ApplicationServiceContext.ServiceProvider;
            loginContext = ServiceProvider.GetService<IContext>();
        }
        public bool Assert(string permissionName)
        {
            // Retrieve passes only if any permission row has this name, whatever its action flags.
            return Assert(permissionName, Operate.Retrieve);
        }

        /// <summary>
        /// 是否具有某一權限
        /// </summary>
        /// <param name="permissionName">權限名稱</param>
        /// <param name="operate">ex：Create,Retrieve</param>
        public bool Assert(string permissionName, string operate)
        {
            // Enum.Parse is case-sensitive here and throws ArgumentException for an unknown name,
            // so "create" fails where "Create" parses.
            Operate enumOperate = Enum.Parse<Operate>(operate);
            return Assert(permissionName, enumOperate);
        }
        public bool Assert(string permissionName, Operate operate)
        {
            // The permission info is fetched again on each call. The dynamic result must convert
            // to SecurityUserPermissionInfo, or the runtime binder throws. If it is null, reading
            // Permissions throws instead of returning false.
            dynamic permissionInfo = this.loginContext.GetPermissionInfo();
            Data.SecurityUserPermissionInfo permissionInfoObj = permissionInfo;

            //判斷權限
            switch (operate)
            {
                // Retrieve and the default branch share a name-only test, so an Operate value
                // without its own case is checked like Retrieve.
                case Operate.Retrieve:
                    return permissionInfoObj.Permissions?.Any(x => x.PermissionName == permissionName) ?? false;
                case Operate.View:
                    // The name must match exactly (ordinal ==), and only that row's flag counts. A
                    // row with ViewIndc yes and CreateIndc not yes passes View but fails Create.
                    return permissionInfoObj.Permissions?.Any(x => x.PermissionName == permissionName && x.ViewIndc.IsYes()) ?? false;
                case Operate.Create:
                    return permissionInfoObj.Permissions?.Any(x => x.PermissionName == permissionName && x.CreateIndc.IsYes()) ?? false;
                case Operate.Amend:
                    return permissionInfoObj.Permissions?.Any(x => x.PermissionName == permissionName && x.AmendIndc.IsYes()) ?? false;
                case Operate.Delete:
                    return permissionInfoObj.Permissions?.Any(x => x.PermissionName == permissionName && x.DeleteIndc.IsYes()) ?? false;
                default:
                    return permissionInfoObj.Permissions?.Any(x => x.PermissionName == permissionName) ?? false;
            }
        }

        /// <summary>
        /// 是否具有某一權限的依附屬性
        /// </summary>
        /// <param name="permissionName">權限名稱</param>
        /// <param name="dependent">依附屬性名稱</param>
        public bool AssertDependents(string permissionName, string dependent)
        {
            dynamic permissionInfo = this.loginContext.GetPermissionInfo();
            Data.SecurityUserPermissionInfo permissionInfoObj = permissionInfo;

            // No indicator is checked, so this matches the three-argument overload with
            // Operate.Retrieve.
            return permissionInfoObj.PermissionDependents?.Any(x => x.PermissionName == permissionName && x.DependentDetailName == dependent) ?? false;
        }
        public bool AssertDependents(string permissionName, string dependent, Operate operate)
        {
            dynamic permissionInfo = this.loginContext.GetPermissionInfo();
            Data.SecurityUserPermissionInfo permissionInfoObj = permissionInfo;

            //判斷權限
            switch (operate)
            {
                case Operate.Retrieve:
                    // Both names must match on the same dependent row; a dependent under a
                    // different permission name never counts.
                    return permissionInfoObj.PermissionDependents?.Any(x => x.PermissionName == permissionName && x.DependentDetailName == dependent) ?? false;
                case Operate.View:
                    return permissionInfoObj.PermissionDependents?.Any(x => x.PermissionName == permissionName && x.DependentDetailName == dependent && x.ViewIndc.IsYes()) ?? false;
                case Operate.Create:
                    return permissionInfoObj.PermissionDependents?.Any(x => x.PermissionName == permissionName && x.DependentDetailName == dependent && x.CreateIndc.IsYes()) ?? false;
                case Operate.Amend:
                    return permissionInfoObj.PermissionDependents?.Any(x => x.PermissionName == permissionName && x.DependentDetailName == dependent && x.AmendIndc.IsYes()) ?? false;
                case Operate.Delete:
                    return permissionInfoObj.PermissionDependents?.Any(x => x.PermissionName == permissionName && x.DependentDetailName == dependent && x.DeleteIndc.IsYes()) ?? false;
                default:
                    return permissionInfoObj.PermissionDependents?.Any(x => x.PermissionName == permissionName && x.DependentDetailName == dependent) ?? false;
            }
        }

        /// <summary>
        /// 是否具有功能導覽列權限
        /// </summary>
        /// <param name="pageName">功能導覽列pageName</param>
        public bool AssertByFunctionName(string pageName)
        {
            dynamic permissionInfo = this.loginContext.GetPermissionInfo();
            Data.SecurityUserPermissionInfo permissionInfoObj = permissionInfo;

            // When several maps share the page name, the first one wins. An unknown page gives a
            // null name, which passes only if some permission row also has a null name. A null
            // PermissionFunctionMaps makes Where throw rather than return false.
            var permissionName = permissionInfoObj.PermissionFunctionMaps.Where(x => x.PageName == pageName)?.FirstOrDefault()?.PermissionName;
            return Assert(permissionName);
        }

        /// <summary>
        /// 是否具有功能導覽列權限
        /// </summary>
        /// <param name="pageName">功能導覽列pageName</param>
        /// <param name="operate">Create,Retrieve</param>
        public bool AssertByFunctionName(string pageName, string operate)
        {
            dynamic permissionInfo = this.loginContext.GetPermissionInfo();
            Data.SecurityUserPermissionInfo permissionInfoObj = permissionInfo;

            var permissionName = permissionInfoObj.PermissionFunctionMaps.Where(x => x.PageName == pageName)?.FirstOrDefault()?.PermissionName;
            // The page lookup runs before parsing, so a bad operate string throws even when the
            // page is unknown.
            var enumOperate = Enum.Parse<Operate>(operate);
            return Assert(permissionName, enumOperate);
        }
        /// <summary>
        /// Same lookup as the other overloads, with the Operate value passed straight through to
        /// Assert.
        /// </summary>
        public bool AssertByFunctionName(string pageName, Operate operate)
        {
            dynamic permissionInfo = this.loginContext.GetPermissionInfo();
            Data.SecurityUserPermissionInfo permissionInfoObj = permissionInfo;

            var permissionName = permissionInfoObj.PermissionFunctionMaps.Where(x => x.PageName == pageName)?.FirstOrDefault()?.PermissionName;
            return Assert(permissionName, operate);
        }

        /// <summary>
        /// 是否具有功能導覽列某一權限的依附屬性
        /// </summary>
        /// <param name="pageName">功能導覽列pageName</param>
        /// <param name="dependent">依附屬性名稱</param>
        public bool AssertDependentsByFunctionName(string pageName, string dependent)
        {
            dynamic permissionInfo = this.loginContext.GetPermissionInfo();
            Data.SecurityUserPermissionInfo permissionInfoObj = permissionInfo;

            // A page with no map yields a null name here, so the dependent test below looks for
            // rows whose PermissionName is null.
            var permissionName = permissionInfoObj.PermissionFunctionMaps.Where(x => x.PageName == pageName)?.FirstOrDefault()?.PermissionName;

            // Like AssertDependents without an operation, no indicator is checked, so any
            // dependent row with the right names passes.
            return permissionInfoObj.PermissionDependents?.Any(x => x.PermissionName == permissionName && x.DependentDetailName == dependent) ?? false;
        }
    }
}
