/*
 * Manages family groups (each with folders, membership rows and per-user folder permissions) and
 * users' folder favorites, using repositories reached through the FamilyGroupEntity repository.
 * FindByKey builds a FamilyGroupData shaped for the current user (service.UserId): managers get
 * everything including pending join requests, while other members see folders with share flags and
 * only their own membership. The three search methods append raw SQL conditions to a composed
 * filter, run a paged query, run a count query only when the page has rows, and return any
 * database error as ErrorMessage. Insert and Update validate and write the group row, reconcile
 * folders, permissions and members through the private Save helpers, ask IDmsFileService to create
 * folders, and return a fresh FindByKey result. In membership rows, ValidIndc "N" marks a pending
 * request, "Y" an accepted member, and ManagerIndc "Y" a manager.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Authorization;
using RalreVel.Core;
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Report;
using RalreVel.Core.Service;
using RalreVel.Master.Data;
using RalreVel.Master.Entity;
using RalreVel.Security;
using RalreVel.Security.Service;

using RalreVel.Master.SearchCriteria;
using RalreVel.Security.Utility;

namespace RalreVel.Master.Service
{
    /// <summary>
    /// 定义家庭群服务接口的实现。
    /// </summary>
    public class FamilyGroupService : IFamilyGroupService
    {
        /// <summary>
        /// Supplies the current UserId, the ServiceProvider used for the number generator and the
        /// DMS file service, and repository access.
        /// </summary>
        private readonly IApplicationService service;
        /// <summary>
        /// Repository for group rows; every other repository in this class is obtained from it
        /// through GetRepository.
        /// </summary>
        private IRepository<FamilyGroupEntity> repository;

        public FamilyGroupService(IApplicationService service)
        {
            this.service = service;
            // Resolved once here, so each instance keeps the repository from the service it was
            // built with.
            this.repository = service.GetRepository<IRepository<FamilyGroupEntity>>();
        }

        /// <summary>
        /// 依据条件选择家庭群表记录。
        /// </summary>
        /// <param name="key">有效的唯一索引.家庭群名称</param>
        [PermissionOperate("FamilyGroup", Operate.Read)]
        public FamilyGroupData FindByKey(string key)
        {
            // Member and per-user folder views; they are used only to attach local display names
            // to manager, request and permission rows.
            FamilyGroupManagerUserViewEntity[] users;
            FamilyGroupPermissionUserFolderViewEntity[] userFolders;
            // Missing, deactivated and hidden groups all return an empty FamilyGroupData rather
            // than null, so callers must check FamilyGroup.
            FamilyGroupData data = new FamilyGroupData();
            // The key is compared with FamilyName, the generated identifier set in Insert, not
            // with the display name FamilyLocalName.
            FamilyGroupEntity g = repository.DetachedEntities.Where(x => x.FamilyName == key).FirstOrDefault();
            if (g == null)
            {
                return data;
            }
            // Delete sets ValidIndc to "N", so deactivated groups look the same as missing ones
            // here.
            if (YesNoPolicy.IsYes(g.ValidIndc) == false)
            {
                return data;
            }
            data.FamilyGroup=g;
            // Both flags are stored as "Y"/"N" strings; Insert and Update convert the booleans
            // back the same way.
            data.IsAdd=g.AddIndc=="Y";
            data.IsOpen=g.OpenIndc=="Y";

            //目录和文件夹的对应
            IRepository<DmsFolderMapEntity> folderMaprepository = repository.GetRepository<IRepository<DmsFolderMapEntity>>();
            // Folder-map rows whose parent is this group; their child names decide which group
            // folders are returned.
            DmsFolderMapEntity[] dmsFolderMaps = folderMaprepository.DetachedEntities.Where(x => x.FolderNameParent == key).ToArray();

            //群组定义的文件夹
			IRepository<FamilyGroupFolderEntity> familyGroupFolderRepository = repository.GetRepository<IRepository<FamilyGroupFolderEntity>>();
			FamilyGroupFolderEntity[] fs = familyGroupFolderRepository.DetachedEntities.Where(x => x.FamilyName == key).ToArray();
            // Keeps only group folders listed as a child in the map. For example, folders FG1 and
            // FG2 with a single map row whose child is FG1 leave only FG1. The break stops a
            // folder from being added twice when several map rows match it.
            List<FamilyGroupFolderEntity> filterList = new List<FamilyGroupFolderEntity>();
            foreach (FamilyGroupFolderEntity f in fs)
            {
                foreach (DmsFolderMapEntity entity in dmsFolderMaps)
                {
                    if (f.FolderName == entity.FolderNameSon)
                    {
                        filterList.Add(f);
                        break;
                    }
                }
            }
            fs = filterList.ToArray();
            
			//管理员
			IRepository<FamilyGroupManagerUserViewEntity> repoUser = repository.GetRepository<IRepository<FamilyGroupManagerUserViewEntity>>();
			// Member view rows for this group, used to look up UserLocalName by UserName.
			users = repoUser.DetachedEntities.Where(x => x.FamilyName == key).ToArray();

			IRepository<FamilyGroupPermissionUserFolderViewEntity> userFolderRepository = repository.GetRepository<IRepository<FamilyGroupPermissionUserFolderViewEntity>>();
			// Per-user folder view, used to look up FolderLocalName for each permission row.
			userFolders = userFolderRepository.DetachedEntities.Where(x => x.FamilyName == key).ToArray();

			// With no member rows, the result carries only the group row and flags; managers,
			// permissions and folders are left unset.
			if (users == null || users.Length == 0)
			{
                return data;
            }


            // isMgr means the current user is an accepted manager; isInManager means the user has
            // any accepted membership row.
            bool isMgr = false;
            bool isInManager = false;
			//管理员
			IRepository<FamilyGroupManagerEntity> managerRepository = repository.GetRepository<IRepository<FamilyGroupManagerEntity>>();
            // Only accepted rows are loaded here; pending requests are read later, and only for
            // managers.
            FamilyGroupManagerEntity[] managers = managerRepository.DetachedEntities.Where(x => x.FamilyName == key && x.ValidIndc=="Y").ToArray();
            if (managers != null && managers.Length > 0)
            {
                // Each accepted row is wrapped in display data with the member's local name taken
                // from the member view.
                data.FamilyGroupManagers = managers.Select(x => new FamilyGroupManagerDisplayData(x)
                { UserLocalName = users.Where(y => y.UserName == x.UserName).FirstOrDefault().UserLocalName })
                                                    .ToArray();
                // Managers were already filtered to ValidIndc "Y", so isMgr depends only on
                // ManagerIndc and isInManager on the existence of the user's own row.
                FamilyGroupManagerEntity[] infos = data.FamilyGroupManagers.Where(x => x.ManagerIndc == "Y" && x.UserName == service.UserId).ToArray();
                if (infos != null && infos.Length > 0)
                {
                    isMgr = true;
                }
                infos = data.FamilyGroupManagers.Where(x => x.ValidIndc == "Y" && x.UserName == service.UserId).ToArray();
                if (infos != null && infos.Length > 0)
                {
                    isInManager = true;
                }

            }

            // A closed group is hidden from anyone without an accepted row: a new empty object is
            // returned and the header filled above is discarded.
            if(g.OpenIndc == "N" && isInManager == false )
            {
                return new FamilyGroupData();
            }
			

			IRepository<FamilyGroupPermissionEntity> permissionRepository = repository.GetRepository<IRepository<FamilyGroupPermissionEntity>>();
			// Permission rows for every user and folder of the group, loaded before the result is
			// trimmed for non-managers.
			FamilyGroupPermissionEntity[] permissions = permissionRepository.DetachedEntities.Where(x => x.FamilyName == key).ToArray();
			if (permissions != null && permissions.Length > 0)
            {
				// Each permission gets the user's local name and the folder's local name, the
				// latter matched on both user and folder.
				data.FamilyGroupPermissions = permissions.Select(x => new FamilyGroupPermissionDisplayData(x)
                {
                    UserLocalName = users.Where(y => y.UserName == x.UserName).FirstOrDefault().UserLocalName,
                    FolderLocalName = userFolders.Where(y=>y.UserName==x.UserName && y.FolderName == x.FolderName).FirstOrDefault().FolderLocalName
                })
				                                    .ToArray();
				// For non-managers, folder share flags come from the user's own permission rows.
				// After that, the full permission list is cleared, and the manager list is cleared
				// too unless the user is a member.
				if(isMgr==false)
                {
					FamilyGroupPermissionDisplayData[] infos = data.FamilyGroupPermissions.Where(x => x.UserName == service.UserId).ToArray();
					if (infos == null || infos.Length == 0)
					{
						// The user has no permission rows, so every listed folder gets
						// IsSharePermission false.
						data.FamilyGroupFolders = fs.Select(x => new FamilyGroupFolderDisplayData(x) { IsSharePermission=false }).ToArray();
					}
					else
					{
                        // When the group has no permission rows at all, this whole block is
                        // skipped and a non-manager receives no folder list.
                        if(fs != null && fs.Length > 0)
                        {
							List<FamilyGroupFolderDisplayData> l = new List<FamilyGroupFolderDisplayData>();
							FamilyGroupFolderDisplayData display;
							foreach (var item in fs)
							{
                                display = new FamilyGroupFolderDisplayData(item);
                                // For example, with permission on FG1 only and folders FG1 and
                                // FG2, FG1 is flagged true and FG2 stays false.
                                if(infos.Where(x=>x.FolderName == item.FolderName).Count()>0)
                                {
                                    display.IsSharePermission = true;
                                }
                                l.Add(display);
							}
							data.FamilyGroupFolders = l.ToArray();
						}
					}
					if (isInManager == false)
						data.FamilyGroupManagers = null;
					data.FamilyGroupPermissions = null;
				}
			}
            // Managers also receive pending join requests (ValidIndc "N") and every folder flagged
            // as shareable, which replaces any list built above.
            if(isMgr == true)
            {
				managers = managerRepository.DetachedEntities.Where(x => x.FamilyName == key && x.ValidIndc == "N")
                                                            .ToArray();
                if (managers != null && managers.Length > 0)
                {
                    data.FamilyGroupRequests = managers.Select(x => new FamilyGroupManagerDisplayData(x)
                    { UserLocalName = users.Where(y => y.UserName == x.UserName).FirstOrDefault().UserLocalName })
                                                        .ToArray();
                }

                data.FamilyGroupFolders = fs.Select(x => new FamilyGroupFolderDisplayData(x) { IsSharePermission = true }).ToArray();
            }
            else
            {
                // The manager list is rebuilt from the user's own rows only. An accepted row goes
                // to FamilyGroupManagers and a pending row goes to FamilyGroupRequests, which lets
                // a user see the state of their own join request.
                data.FamilyGroupManagers = null;

                managers = managerRepository.DetachedEntities.Where(x => x.FamilyName == key && x.UserName == service.UserId)
                                                            .ToArray();
                if (managers != null && managers.Length > 0)
                {
                    data.FamilyGroupManagers = managers.Where(x => x.ValidIndc == "Y")
                                                        .Select(x => new FamilyGroupManagerDisplayData(x)
                                                        { UserLocalName = users.Where(y => y.UserName == x.UserName).FirstOrDefault().UserLocalName})
                                                        .ToArray();

                    data.FamilyGroupRequests = managers.Where(x => x.ValidIndc == "N")
                                                        .Select(x => new FamilyGroupManagerDisplayData(x)
                                                        { UserLocalName = users.Where(y => y.UserName == x.UserName).FirstOrDefault().UserLocalName})
                                                        .ToArray();
				}
                
            }
            // Set last, so the flag reflects ManagerIndc of the user's accepted row.
            data.IsManager = isMgr;
            return data;
			
		}

		
        /// <summary>
        /// Exports matching groups through DataToExcelHelper. The predicate repeats the visibility
        /// rule of FindBySearchCriteria: the group must be valid and either open or have a
        /// membership row of any status for the current user.
        /// </summary>
        [PermissionOperate("FamilyGroup", Operate.Print)]
        public object PrintBySearchCriteria(FamilyGroupSearchCriteria criteria)
        {
            var managers = repository.GetRepository<IRepository<FamilyGroupManagerEntity>>().DetachedEntities;
            return new DataToExcelHelper<FamilyGroupEntity>(service).Print(repository,
                FamilyGroupEntity.GetInstance(repository.GetDbContext().Database.ProviderName), criteria,
                rows => rows.Where(x => x.ValidIndc == "Y" && (x.OpenIndc == "Y"
                    || managers.Any(m => m.FamilyName == x.FamilyName && m.UserName == service.UserId))));
        }

		/// <summary>
		/// Returns one page of groups visible to the current user, together with the total count
		/// for paging.
		/// </summary>
		[PermissionOperate("FamilyGroup", Operate.Read)]
        public FamilyGroupResultData FindBySearchCriteria(FamilyGroupSearchCriteria criteria)
        {
            FamilyGroupResultData resultData = new FamilyGroupResultData();
            FamilyGroupEntity[] items = null;
            long total = 0;
            string filter = null;

            // When no filter is given, filter stays null; C# concatenation treats null as empty,
            // so the conditions below start with " and ".
            if (criteria.Filter != null && criteria.Filter.Length > 0)
            {
                filter = SearchFilter.ComposeWhereClause(criteria.Filter);
            }

            // Doubles each single quote so the id fits inside a quoted SQL literal; for example,
            // O'Neil becomes O''Neil.
            string userId = service.UserId?.Replace("'", "''");
            string subFilter = $@"select family_name from family_group_manager where user_name='{userId}'  ";
            // The subquery has no valid_indc condition, so a pending join request is enough to see
            // a closed group in the list.
            filter += $@" and  valid_indc='Y'  and ( open_indc='Y' or (open_indc='N' and family_name in ({subFilter})))";

            FamilyGroupEntity instance = FamilyGroupEntity.GetInstance(repository.GetDbContext().Database.ProviderName);

            // Paging, sort column and direction come from criteria; StringToDbField maps the
            // requested order field to a column name.
            string sql = instance.GetSelectTopFrom(criteria.limit, criteria.page, criteria.orderby.StringToDbField(), criteria.orderbytag, filter);
            string errorMessage = null;
            // A failing query does not throw here. Items stays null, Total stays 0, and the
            // message is returned in ErrorMessage.
            try
            {
                items = repository.FromSql(sql).ToArray();

            }
            catch (Exception e)
            {
                errorMessage = e.Message;
            }

            // Counting runs only when the page has rows, so an empty page, including one past the
            // end, reports Total 0.
            if (items != null && items.Length > 0)
            {
                sql = instance.GetSelectCountFrom(filter);
                total = Convert.ToInt64(repository.ExecuteScalar(sql));
            }

            resultData.Limit = criteria.limit;
            resultData.Page = criteria.page;
            resultData.Datas = items;
            resultData.Total = total;
            resultData.ErrorMessage = errorMessage;

            return resultData;
        }

		/// <summary>
		/// Lists accepted members of the given family who have no permission row yet for the given
		/// folder, which are the users a permission could still be granted to.
		/// </summary>
		[PermissionOperate("FamilyGroup", Operate.Read)]
		public FamilyGroupResultData FindFamilyUserBySearchCriteria(FamilyGroupManagerUserSearchCriteria criteria)
		{
			FamilyGroupResultData resultData = new FamilyGroupResultData();
			FamilyGroupManagerUserViewEntity[] items = null;
			long total = 0;
			string filter = null;

			if (criteria.Filter != null && criteria.Filter.Length > 0)
			{
				filter = SearchFilter.ComposeWhereClause(criteria.Filter);
			}

			// Both values are embedded in quoted literals below, so each single quote is doubled
			// first.
			string familyName = criteria.FamilyName?.Replace("'", "''");
			string folderName = criteria.FolderName?.Replace("'", "''");
			string subFilter = $@"select user_name from family_group_permission_user_folder_view where family_name='{familyName}' and folder_name='{folderName}' ";
            // Excludes users who already appear in the permission view for this family and folder.
            filter = filter + " and user_name not in (" + subFilter + ")";
			filter += @" and valid_indc='Y' ";
            // The family condition applies to the member view itself; the subquery above restricts
            // only the excluded names.
            filter += $@" and family_name= '{familyName}' ";

            IRepository<FamilyGroupManagerUserViewEntity> userRepository = repository.GetRepository<IRepository<FamilyGroupManagerUserViewEntity>>();

			FamilyGroupManagerUserViewEntity view = FamilyGroupManagerUserViewEntity.GetInstance(repository.GetDbContext().Database.ProviderName);

			// Paging and ordering follow the same pattern as FindBySearchCriteria, but run against
			// the member view.
			string sql = view.GetSelectTopFrom(criteria.limit, criteria.page, criteria.orderby.StringToDbField(), criteria.orderbytag, filter);
			string errorMessage = null;
			try
			{
				// Errors are reported through ErrorMessage instead of being thrown.
				items = userRepository.FromSql(sql).ToArray();

			}
			catch (Exception e)
			{
				errorMessage = e.Message;
			}

			// Total is counted only when the page is non-empty.
			if (items != null && items.Length > 0)
			{
				sql = view.GetSelectCountFrom(filter);
				total = Convert.ToInt64(repository.ExecuteScalar(sql));
			}

			resultData.Limit = criteria.limit;
			resultData.Page = criteria.page;
			// Results are placed in Users; Datas stays unset for this query.
			resultData.Users = items;
			resultData.Total = total;
			resultData.ErrorMessage = errorMessage;

			return resultData;
		}

		/// <summary>
		/// Returns one page of the current user's folder favorites, with the same paging and error
		/// handling as the other searches.
		/// </summary>
		[PermissionOperate("FamilyGroup", Operate.Read)]
		public FamilyGroupResultData FamilyFolderFavoriteBySearchCriteria(FamilyGroupManagerUserSearchCriteria criteria)
		{
			FamilyGroupResultData resultData = new FamilyGroupResultData();
			FamilyFolderFavoriteViewEntity[] items = null;
			long total = 0;
			string filter = null;

			if (criteria.Filter != null && criteria.Filter.Length > 0)
			{
				filter = SearchFilter.ComposeWhereClause(criteria.Filter);
			}

			string userId = service.UserId?.Replace("'", "''");
			// Restricts the view to rows whose user_name is the current user, quoted the same way
			// as in FindBySearchCriteria.
			filter += $@" and user_name='{userId}' ";

			IRepository<FamilyFolderFavoriteViewEntity> favoriteRepository = repository.GetRepository<IRepository<FamilyFolderFavoriteViewEntity>>();

			FamilyFolderFavoriteViewEntity view = FamilyFolderFavoriteViewEntity.GetInstance(repository.GetDbContext().Database.ProviderName);

			string sql = view.GetSelectTopFrom(criteria.limit, criteria.page, criteria.orderby.StringToDbField(), criteria.orderbytag, filter);
			string errorMessage = null;
			try
			{
				items = favoriteRepository.FromSql(sql).ToArray();

			}
			catch (Exception e)
			{
				errorMessage = e.Message;
			}

			if (items != null && items.Length > 0)
			{
				sql = view.GetSelectCountFrom(filter);
				total = Convert.ToInt64(repository.ExecuteScalar(sql));
			}

			resultData.Limit = criteria.limit;
			resultData.Page = criteria.page;
			// Results are placed in Favorites.
			resultData.Favorites = items;
			resultData.Total = total;
			resultData.ErrorMessage = errorMessage;

			return resultData;
		}

        /// <summary>
        /// 插入指定的记录到家庭群表中。
        /// </summary>
        /// <param name="data">家庭群数据</param>
        [PermissionOperate("FamilyGroup", Operate.Insert)]
        [UnitOfWork]
        public FamilyGroupData Insert(FamilyGroupData data)
        {
            // The display name must be unique. The check compares FamilyLocalName, whereas
            // FamilyName is the generated key assigned below.
            FamilyGroupEntity entity = repository.DetachedEntities.Where(x => x.FamilyLocalName == data.FamilyGroup.FamilyLocalName).FirstOrDefault();
            if (entity != null)
            {
                throw new ValidatedException("群组名称已存在.");
            }

            // Validation runs before any row is written.
            ValidateHelper.Validate(service, data.FamilyGroup, "family_group");


            entity = new FamilyGroupEntity();
            ObjectCopyHelper.Copy(data.FamilyGroup,entity);
            // FamilyName comes from the number generator, so any FamilyName sent by the caller is
            // overwritten.
            entity.FamilyName = service.ServiceProvider.GetService<ISecurityGeneratorNumberService>().GetNo("DMS_FOLDER", "FAMILY_NAME", "FM", "N", "000000");
            entity.ValidIndc = "Y";
            entity.ExpireDatetime = null;
            entity.AddIndc = data.IsAdd ? "Y" : "N";
            entity.OpenIndc = data.IsOpen ? "Y" : "N";
            // Written immediately, so the manager row and folders below can refer to the new
            // FamilyName.
            repository.InsertNow(entity);

            // The creator becomes an accepted manager. This must happen before
            // SaveFamilyGroupFolders, because it calls InsertFamilyGroupPermission, which throws
            // when IsFamilyManager is false.
            FamilyGroupManagerEntity manager = new FamilyGroupManagerEntity();
            manager.FamilyName = entity.FamilyName;
            manager.ValidIndc = "Y";
            manager.ManagerIndc = "Y";
            manager.UserName=service.UserId;
            manager.Notice = "创建群用户";
            IRepository<FamilyGroupManagerEntity> familyGroupManagerRepository = repository.GetRepository<IRepository<FamilyGroupManagerEntity>>();
            familyGroupManagerRepository.InsertNow(manager);

            // SaveFamilyGroupFolders writes the generated FolderName back into each new element of
            // data.FamilyGroupFolders, and CreateFamilyDmsFolder receives that same array next.
            SaveFamilyGroupFolders(entity.FamilyName, data.FamilyGroupFolders);
			IDmsFileService dmsFileService = service.ServiceProvider.GetService<IDmsFileService>();
			dmsFileService.CreateFamilyDmsFolder(entity, data.FamilyGroupFolders);

			// Returns the stored state as the creator sees it, which includes manager-only data.
			return FindByKey(entity.FamilyName);
        }

        /// <summary>
        /// Reconciles a group's folders with the incoming array. Existing rows matched by FolderId
        /// are updated, unmatched ones are removed together with their DMS folder and permissions,
        /// and elements without CreatedBy are inserted as new root folders.
        /// </summary>
        private void SaveFamilyGroupFolders(string familyName, FamilyGroupFolderEntity[] familyGroupFolders)
        {
            IRepository<FamilyGroupFolderEntity> familyGroupFolderRepository = repository.GetRepository<IRepository<FamilyGroupFolderEntity>>();
			
            ISecurityGeneratorNumberService noGenerator = service.ServiceProvider.GetService<ISecurityGeneratorNumberService>();
			IRepository<DmsFolderMapEntity> dmsFolderMapRepository = repository.GetRepository<IRepository<DmsFolderMapEntity>>();

			IRepository<DmsFolderEntity> dmsFolderRepository = repository.GetRepository<IRepository<DmsFolderEntity>>();
			IDmsFileService dmsFileService = service.ServiceProvider.GetService<IDmsFileService>();

			// Existing rows are loaded through Entities because they are updated or deleted in
			// place below.
			FamilyGroupFolderEntity[] olds = familyGroupFolderRepository.Entities.Where(x => x.FamilyName == familyName).ToArray();

			if (olds != null && olds.Length > 0)
            {
                foreach (FamilyGroupFolderEntity old in olds)
                {
                    // A kept folder takes only FolderLocalName and Notice from the incoming data;
                    // its name and hierarchy stay as stored.
                    if (familyGroupFolders != null && familyGroupFolders.Length > 0 && familyGroupFolders.Where(x => x.FolderId == old.FolderId).Count() > 0)
                    {
                        //保留
                        FamilyGroupFolderEntity temp = familyGroupFolders.Where(x => x.FolderId == old.FolderId).FirstOrDefault();
						old.FolderLocalName = temp.FolderLocalName;
						old.Notice = temp.Notice;
                        familyGroupFolderRepository.UpdateNow(old);
                        continue;
                    }

                    // Removing a folder also deletes the DMS folder with the same name, if it
                    // exists, and every permission row for that folder in this family.
                    familyGroupFolderRepository.DeleteNow(old);
                    //级联删除文件夹
                    DmsFolderEntity folder = dmsFolderRepository.DetachedEntities.Where(x => x.FolderName == old.FolderName).FirstOrDefault();
                    if (folder != null)
                    {
                        dmsFileService.DeleteFolder(folder.FolderName);
                    }

					IRepository<FamilyGroupPermissionEntity> familyGroupPermissionRepository = repository.GetRepository<IRepository<FamilyGroupPermissionEntity>>();
                    FamilyGroupPermissionEntity[] ps = familyGroupPermissionRepository.DetachedEntities.Where(x => x.FamilyName == old.FamilyName && x.FolderName == old.FolderName).ToArray();
                    if(ps != null && ps.Length > 0 )
                    {
                        foreach (FamilyGroupPermissionEntity p in ps)
                        {
                            familyGroupPermissionRepository.DeleteNow(p);
                        }
                    }
                }
            }



            // A null or empty array therefore removes every existing folder and inserts none.
            if (familyGroupFolders == null || familyGroupFolders.Length == 0)
                return;

            //新建的插入，这是根目录，非创建用户属性
            List<FamilyGroupPermissionEntity> permissions = new List<FamilyGroupPermissionEntity>();

			foreach (FamilyGroupFolderEntity entity in familyGroupFolders)
            {
                // Elements with CreatedBy set are existing rows already handled above; only new
                // elements reach the insert.
                if (string.IsNullOrEmpty(entity.CreatedBy)==false)
                {
                    continue;
                }
                ValidateHelper.Validate(service, entity, "family_group_folder");
                // Each new folder gets a generated name and is its own TopFolderName, which makes
                // it a root folder.
                FamilyGroupFolderEntity newFolder = new FamilyGroupFolderEntity()
                {
                    FolderName = noGenerator.GetNo("DMS_FOLDER", "FOLDER_NAME", "FG", "N", "00000000"),
                    FamilyName = familyName,
                    FolderLocalName = entity.FolderLocalName,
                    Notice = entity.Notice
                };
                newFolder.TopFolderName = newFolder.FolderName;
                familyGroupFolderRepository.InsertNow(newFolder);

                // Writing the name back lets the caller pass the same array to
                // CreateFamilyDmsFolder.
                entity.FolderName = newFolder.FolderName;

                // The current user gets a permission on each new folder;
                // InsertFamilyGroupPermission then sets both flags to "Y".
                FamilyGroupPermissionEntity p = new FamilyGroupPermissionEntity();
                p.FamilyName = familyName;
                p.FolderName = entity.FolderName;
                p.UserName = service.UserId;
                permissions.Add(p);
			}

            InsertFamilyGroupPermission(permissions.ToArray());
        }

		/// <summary>
		/// Reconciles permission rows keyed by user and folder. Matches copy DeleteIndc and
		/// CreateIndc, unmatched rows are deleted, and elements without CreatedBy are inserted with
		/// both flags "Y" whatever flags they carry. A null or empty array removes every permission
		/// of the group.
		/// </summary>
		private void SavePermissions(string familyName, FamilyGroupPermissionEntity[] permissions)
		{
			IRepository<FamilyGroupPermissionEntity> familyGroupPermissionRepository = repository.GetRepository<IRepository<FamilyGroupPermissionEntity>>();

			FamilyGroupPermissionEntity[] olds = familyGroupPermissionRepository.Entities.Where(x => x.FamilyName == familyName).ToArray();
			if (olds != null && olds.Length > 0)
			{
				foreach (FamilyGroupPermissionEntity old in olds)
				{
					if (permissions != null && permissions.Length > 0 && permissions.Where(x => x.UserName == old.UserName && x.FolderName == old.FolderName).Count() > 0)
					{
						//保留
						FamilyGroupPermissionEntity temp = permissions.Where(x => x.UserName == old.UserName && x.FolderName == old.FolderName).FirstOrDefault();
						old.DeleteIndc = temp.DeleteIndc;
                        old.CreateIndc = temp.CreateIndc;
                        familyGroupPermissionRepository.UpdateNow(old);
						continue;
					}

					familyGroupPermissionRepository.DeleteNow(old);
				}
			}



            if (permissions == null || permissions.Length == 0)
                return;
			foreach (FamilyGroupPermissionEntity entity in permissions)
			{
                if (string.IsNullOrEmpty(entity.CreatedBy) == false)
                {
                    continue;
                }
                ValidateHelper.Validate(service, entity, "family_group_permission");

				familyGroupPermissionRepository.InsertNow(new FamilyGroupPermissionEntity()
                {
                    FamilyName = familyName,
                    UserName=entity.UserName,
                    FolderName = entity.FolderName,
                    CreateIndc="Y",
                    DeleteIndc = "Y"
                });
			}

        }

		/// <summary>
		/// Reconciles member rows by UserName without inserting any. Kept rows take ManagerIndc
		/// from IsManager. An absent row is deleted with its permissions only if it is accepted;
		/// pending requests missing from the array are left untouched. For example, if the array
		/// lacks both accepted user A and pending user B, only A's row and permissions are removed.
		/// </summary>
		private void SaveFamilyGroupManagers(string familyName, FamilyGroupManagerDisplayData[] managers)
		{
			IRepository<FamilyGroupManagerEntity> familyGroupManagerRepository = repository.GetRepository<IRepository<FamilyGroupManagerEntity>>();

			FamilyGroupManagerEntity[] olds = familyGroupManagerRepository.Entities.Where(x => x.FamilyName == familyName).ToArray();
			if (olds != null && olds.Length > 0)
			{
				foreach (FamilyGroupManagerEntity old in olds)
				{
					if (managers != null && managers.Length > 0 && managers.Where(x => x.UserName == old.UserName).Count() > 0)
					{
						//保留
						FamilyGroupManagerDisplayData temp = managers.Where(x => x.UserName == old.UserName).FirstOrDefault();
						old.ManagerIndc = temp.IsManager?"Y":"N";
						familyGroupManagerRepository.UpdateNow(old);
						continue;
					}

                    if (old.ValidIndc != "Y")
                        continue;
					familyGroupManagerRepository.DeleteNow(old);
					DeleteFamilyGroupPermissions(old);
				}
			}



			
		}

		/// <summary>
		/// Deletes every permission row the member holds in that family, across all folders.
		/// </summary>
		private void DeleteFamilyGroupPermissions(FamilyGroupManagerEntity old)
		{
			IRepository<FamilyGroupPermissionEntity> familyGroupPermissionRepository = repository.GetRepository<IRepository<FamilyGroupPermissionEntity>>();
			FamilyGroupPermissionEntity[] ps = familyGroupPermissionRepository.DetachedEntities.Where(x => x.FamilyName == old.FamilyName && x.UserName == old.UserName).ToArray();
			if (ps != null && ps.Length > 0)
			{
				foreach (FamilyGroupPermissionEntity p in ps)
				{
					familyGroupPermissionRepository.DeleteNow(p);
				}
			}
		}
		/// <summary>
		/// True only for an accepted row with ManagerIndc "Y" belonging to the current user in the
		/// given family.
		/// </summary>
		private bool IsFamilyManager(string familyName)
		{
			IRepository<FamilyGroupManagerEntity> managerRepository = repository.GetRepository<IRepository<FamilyGroupManagerEntity>>();
			return managerRepository.DetachedEntities.Any(x => x.ManagerIndc == "Y" && x.UserName == service.UserId && x.FamilyName == familyName && x.ValidIndc == "Y");
		}

		/// <summary>
		/// Updates a group, but only for its managers. The display name must stay unique among
		/// other groups.
		/// </summary>
		[PermissionOperate("FamilyGroup", Operate.Update)]
        [UnitOfWork]
        public FamilyGroupData Update(FamilyGroupData data)
        {
            FamilyGroupEntity entity = repository.DetachedEntities
                                    .Where(x => x.FamilyName == data.FamilyGroup.FamilyName)
                                    .FirstOrDefault();
            if (entity == null)
            {
                throw new ValidatedException("记录不存在.");
            }

            if (IsFamilyManager(data.FamilyGroup.FamilyName) == false)
            {
                throw new ValidatedException("您不是管理员");
            }

            // Excluding the group's own FamilyName lets the name stay unchanged on update.
            entity = repository.DetachedEntities.Where(x => x.FamilyName != data.FamilyGroup.FamilyName && x.FamilyLocalName == data.FamilyGroup.FamilyLocalName).FirstOrDefault();
            if (entity != null)
            {
                throw new ValidatedException("群组名称已存在.");
            }

            ValidateHelper.Validate(service, data.FamilyGroup, "family_group");
            // The entity is rebuilt from data.FamilyGroup rather than from the stored row, so
            // UpdateNow writes what the caller sent; only AddIndc and OpenIndc are derived from
            // the booleans.
            entity = new FamilyGroupEntity();
            
            ObjectCopyHelper.Copy(data.FamilyGroup,entity);
            ISecurityGeneratorNumberService noGenerator = service.ServiceProvider.GetService<ISecurityGeneratorNumberService>();
            
            entity.AddIndc = data.IsAdd ? "Y" : "N";
            entity.OpenIndc = data.IsOpen ? "Y" : "N";

            repository.UpdateNow(entity);


            // The order matters. Permissions are reconciled first, then folders, which drops
            // permissions of removed folders and adds the creator's permissions on new folders
            // without SavePermissions deleting them. Members come last, which drops permissions of
            // removed members.
            SavePermissions(entity.FamilyName, data.FamilyGroupPermissions);
            SaveFamilyGroupFolders(entity.FamilyName, data.FamilyGroupFolders);
            SaveFamilyGroupManagers(entity.FamilyName, data.FamilyGroupManagers);

			IDmsFileService dmsFileService = service.ServiceProvider.GetService<IDmsFileService>();
			dmsFileService.CreateFamilyDmsFolder(entity, data.FamilyGroupFolders);


			// Returns the stored state re-read for the current user.
			return FindByKey(entity.FamilyName);
        }

        /// <summary>
        /// 依据传入的关键字删除家庭群表的记录。
        /// </summary>
        /// <param name="key">家庭群名称</param>
        [PermissionOperate("FamilyGroup", Operate.Delete)]
        [UnitOfWork]
        public void Delete(string key)
        {
            // Only an existing group can be dissolved, and only by one of its managers.
            FamilyGroupEntity entity = repository.DetachedEntities
                                   .Where(x => x.FamilyName == key)
                                   .FirstOrDefault();
            if (entity == null)
            {
                throw new ValidatedException("记录不存在.");
            }

            bool isMgr = false;
            //管理员
            if (IsFamilyManager(key) == false)
            {
                throw new ValidatedException("您不是管理员,不能解散");
            }

            //不真正删除
            entity.ValidIndc = "N";
            repository.UpdateNow(entity);
		}

        /// <summary>
        /// Records a join request from the current user. The row is pending and not a manager, and
        /// UserName always comes from the current user, not from the argument.
        /// </summary>
        [PermissionOperate("FamilyGroup", Operate.Update)]
		[UnitOfWork]
		public void InsertFamilyGroupManager(FamilyGroupManagerEntity manager)
        {
			IRepository<FamilyGroupManagerEntity> repo = repository.GetRepository<IRepository<FamilyGroupManagerEntity>>();


			// Any existing row blocks a new request, whether it is pending or accepted, so a user
			// has at most one row per family.
			FamilyGroupManagerEntity r = repo.DetachedEntities.Where(x => x.FamilyName == manager.FamilyName &&  x.UserName == service.UserId).FirstOrDefault();
			if (r != null)
			{
				throw new ValidatedException("您已申请加入,耐心等待审核。");
			}

			r = new FamilyGroupManagerEntity();            
            r.FamilyName = manager.FamilyName;
            r.UserName = service.UserId;
            r.ManagerIndc = "N";
            r.ValidIndc = "N";
            r.Notice = manager.Notice;

			repo.InsertNow(r);
		}

		/// <summary>
		/// Inserts permission rows, forcing both flags to "Y". Each element is checked against its
		/// own FamilyName, so the current user must manage every family named in the array.
		/// </summary>
		[PermissionOperate("FamilyGroup", Operate.Insert)]
		[UnitOfWork]
		public void InsertFamilyGroupPermission(FamilyGroupPermissionEntity []permissions)
		{
			IRepository<FamilyGroupPermissionEntity> repo = repository.GetRepository<IRepository<FamilyGroupPermissionEntity>>();


			if (permissions == null || permissions.Length == 0)
			{
				return;
			}

			foreach (FamilyGroupPermissionEntity entity in permissions)
			{
                if (IsFamilyManager(entity.FamilyName) == false)
                {
                    throw new ValidatedException("您不是管理员");
                }
                entity.DeleteIndc = "Y";
                entity.CreateIndc = "Y";
				repo.InsertNow(entity);
			}
		}

		/// <summary>
		/// Approves or revokes a membership by copying only ValidIndc onto the stored row; if no
		/// row exists for that user, nothing happens.
		/// </summary>
		[PermissionOperate("FamilyGroup", Operate.Update)]
		[UnitOfWork]
		public void UpdateFamilyGroupManager(FamilyGroupManagerEntity manager)
		{
			
			IRepository<FamilyGroupManagerEntity> repo = repository.GetRepository<IRepository<FamilyGroupManagerEntity>>();
			if (IsFamilyManager(manager.FamilyName) == false)
			{
				throw new ValidatedException("您不是管理员");
			}
			FamilyGroupManagerEntity r = repo.DetachedEntities.Where(x => x.FamilyName == manager.FamilyName && x.UserName == manager.UserName).FirstOrDefault();
			if (r != null)
			{
				r.ValidIndc = manager.ValidIndc;
				repo.UpdateNow(r);
			}
		}


        /// <summary>
        /// Removes a member's row and then every permission the member held in that family.
        /// </summary>
        [PermissionOperate("FamilyGroup", Operate.Update)]
        [UnitOfWork]
        public void DeleteFamilyGroupManager(FamilyGroupManagerEntity manager)
        {

            IRepository<FamilyGroupManagerEntity> repo = repository.GetRepository<IRepository<FamilyGroupManagerEntity>>();
            if (IsFamilyManager(manager.FamilyName) == false)
            {
                throw new ValidatedException("您不是管理员");
            }
            FamilyGroupManagerEntity r = repo.DetachedEntities.Where(x => x.FamilyName == manager.FamilyName && x.UserName == manager.UserName).FirstOrDefault();
            if (r != null)
            {
                repo.DeleteNow(r);
                DeleteFamilyGroupPermissions(r);
            }
        }

		/// <summary>
		/// Adds a favorite for the current user and the given folder; no check is made for an
		/// existing favorite.
		/// </summary>
		[PermissionOperate("FamilyGroup", Operate.Insert)]
		public void InsertFamilyFolderFavorite(string folderName)
		{
			IRepository<FamilyFolderFavoriteEntity> repo = repository.GetRepository<IRepository<FamilyFolderFavoriteEntity>>();

			FamilyFolderFavoriteEntity r = new FamilyFolderFavoriteEntity();
			r.FolderName = folderName;
			r.UserName = service.UserId;


			repo.InsertNow(r);
		}

		/// <summary>
		/// Deletes by passing a new entity that carries only the folder name and the current user,
		/// without loading the row first.
		/// </summary>
		[PermissionOperate("FamilyGroup", Operate.Update)]
		public void DeleteFamilyFolderFavorite(string folderName)
		{
			IRepository<FamilyFolderFavoriteEntity> repo = repository.GetRepository<IRepository<FamilyFolderFavoriteEntity>>();
			FamilyFolderFavoriteEntity r = new FamilyFolderFavoriteEntity();
			r.FolderName = folderName;
			r.UserName = service.UserId;
			repo.DeleteNow(r);
		}

		/// <summary>
		/// Deletes each supplied favorite entity as given; null or empty input returns at once.
		/// </summary>
		[PermissionOperate("FamilyGroup", Operate.Update)]
		public void DeleteFamilyFolderFavorites(FamilyFolderFavoriteEntity[] familyFolderFavorites)
		{
            if (familyFolderFavorites == null||familyFolderFavorites.Length==0) return;
			IRepository<FamilyFolderFavoriteEntity> repo = repository.GetRepository<IRepository<FamilyFolderFavoriteEntity>>();
			foreach(FamilyFolderFavoriteEntity item in familyFolderFavorites)
			{
				repo.DeleteNow(item);
			}
		}
	}
}
