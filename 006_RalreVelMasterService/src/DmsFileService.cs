using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Report;
using RalreVel.Core.Service;
using RalreVel.Master.Data;
using RalreVel.Master.Entity;
using RalreVel.Master.SearchCriteria;
using RalreVel.Security;
using RalreVel.Security.Entity;
using RalreVel.Security.Policy;
using RalreVel.Security.Service;
using RalreVel.Master;
using Microsoft.AspNetCore.Http;
using System.Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Processing;
using Microsoft.AspNetCore.Mvc;
using CliWrap;

namespace RalreVel.Master.Service
{
	public class DmsFileService : IDmsFileService
	{
		/// <summary>
		/// Supplies repositories, configuration, the current UserId and the service provider that
		/// resolves the number generator; UserId is read at each use rather than stored here.
		/// </summary>
		private readonly IApplicationService service;

		/// <summary>
		/// Gives the upload entry points access to the request's form files and to its optional
		/// FilePath header.
		/// </summary>
		private readonly IHttpContextAccessor httpContextAccessor;

		/// <summary>
		/// Root repository for file records; every other entity repository in this class is
		/// obtained from it with GetRepository, and its GetDbContext supplies the provider name for
		/// the view instances.
		/// </summary>
		private IRepository<DmsFileEntity> repository;

		public DmsFileService(IApplicationService service, IHttpContextAccessor httpContextAccessor)
		{
			this.service = service;
			this.httpContextAccessor = httpContextAccessor;
			repository = service.GetRepository<IRepository<DmsFileEntity>>();
		}
		#region 浏览
		/// <summary>
		/// Returns the file record with the given FileId, or null; unlike Delete or DownloadFile it
		/// does not filter on the creator.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.View)]
		public DmsFileEntity FindByKey(long key)
        {
			return repository.DetachedEntities.Where(x => x.FileId == key).FirstOrDefault();
		}
		[PermissionOperate("DmsFile", Operate.Print)]
		public object PrintBySearchCriteria(DmsFileSearchCriteria criteria)
		{
			// The Excel export uses the same upload view as the listing, a view instance chosen by
			// the database provider name, and a row filter that keeps only rows the current user
			// created.
			return new DataToExcelHelper<DmsFileUploadViewEntity>(service).Print(repository.GetRepository<IRepository<DmsFileUploadViewEntity>>(),
				DmsFileUploadViewEntity.GetInstance(repository.GetDbContext().Database.ProviderName), criteria,
				rows => rows.Where(x => x.CreatedBy == service.UserId));
		}
		[PermissionOperate("DmsFile", Operate.Insert)]
		[UnitOfWork]
		public DmsFileEntity Insert(DmsFileEntity data)
		{
			// Inserting goes through CreateDmsFile, so an empty FilePath places the record in the
			// user's root folder, which is created on first use.
			return CreateDmsFile(data);
		}
		[PermissionOperate("DmsFile", Operate.Edit)]
		[UnitOfWork]
		public DmsFileEntity Update(DmsFileEntity data)
		{
			// Update is a rename: UpdateDmsFolder throws when the upload row does not belong to
			// the current user, and the record is read again afterwards so the caller gets the
			// stored state.
			UpdateDmsFolder(data);
			return FindByKey(data.FileId);
		}
		/// <summary>
		/// Pages the current user's files and folders from the upload view; a failing query is
		/// reported in ErrorMessage instead of being thrown.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.View)]
		public DmsFileResultData FindBySearchCriteria(DmsFileSearchCriteria criteria)
		{
			DmsFileResultData dmsFileResult = new DmsFileResultData();

			DmsFileUploadViewEntity[] datas = null;
			long totalRowCount = 0;
			string whereClause = null;
			// Appending to a null string in C# yields only the appended text, so with no filters
			// the clause holds nothing but the created_by condition.
			if (criteria.Filter != null && criteria.Filter.Count() > 0)
			{
				whereClause = SearchFilter.ComposeWhereClause(criteria.Filter);
			}
			// Doubling single quotes keeps the user id inside the SQL literal, so an id a'b is
			// written as 'a''b'; a null UserId formats as an empty literal.
			whereClause += string.Format(" and {0} ='{1}' ", "created_by", service.UserId?.Replace("'", "''"));
			// The view instance is chosen from the database provider name so that the paging SQL
			// it generates fits that provider.
			DmsFileUploadViewEntity instance = DmsFileUploadViewEntity.GetInstance(repository.GetDbContext().Database.ProviderName);
			// limit and page drive the paging, and the order field is turned into a column name by
			// StringToDbField before it reaches the SQL.
			string sql = instance.GetSelectTopFrom(criteria.limit, criteria.page, criteria.orderby.StringToDbField(), criteria.orderbytag, whereClause);
			var repository1 = repository.GetRepository<IRepository<DmsFileUploadViewEntity>>();
			string errorMessage = null;
			try
			{
				// A failing query leaves datas null, which skips the count and the URL step below,
				// so the result carries Total 0, no Datas and the exception message.
				datas = repository1.FromSql(sql).ToArray();
			}
			catch (Exception ex)
			{
				errorMessage = ex.Message;
			}
			// The count query runs only when the page returned rows; a page past the end therefore
			// reports Total 0 instead of the full count.
			if (datas != null && datas.Length > 0)
			{
				// The count reuses the same where clause, so Total counts exactly the rows the
				// filters and the creator condition admit.
				sql = instance.GetSelectCountFrom(whereClause);
				totalRowCount = Convert.ToInt64(repository.ExecuteScalar(sql));
				//格式化返回值
				string requestPath = service.Configuration["FileServiceSettings:RequestPath"];
				string physicalPath = service.Configuration["FileServiceSettings:PhysicalFileDirectory"];
				string rootPath = FileTypePolicy.StripPhysicalRoot(ServiceSettingsPolicy.GetDmsFileScaleDirectory(service), physicalPath);
				List<string> movePaths = new List<string>();
				foreach (var data in datas)
				{
					// Each row's Url is built from its creator, OrderKey and TranscodeIndc before
					// the rows are wrapped for display.
					data.Url = FileTypePolicy.PackUrl(service, data.CreatedBy, data.OrderKey, data.TranscodeIndc);
				}
				// Each row is wrapped in a display object whose FormattedPic is built from the
				// creator and OrderKey by PackPicUrl.
				dmsFileResult.Datas = datas.Select(x => new DmsFileUploadViewDisplayData(x) { FormattedPic = FileTypePolicy.PackPicUrl(service, x.CreatedBy, x.OrderKey) }).ToArray();
			}
			// Limit and Page are echoed back even when the query failed or found nothing.
			dmsFileResult.Limit = criteria.limit;
			dmsFileResult.Page = criteria.page;
			dmsFileResult.Total = totalRowCount;
			dmsFileResult.ErrorMessage = errorMessage;
			return dmsFileResult;
		}

		/// <summary>
		/// Same paging as FindBySearchCriteria, but folder records are excluded by requiring
		/// is_directory_indc = 'N', so only plain files are listed.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.View)]
		public DmsFileResultData FindDatasBySearchCriteria(DmsFileSearchCriteria criteria)
		{
			DmsFileResultData dmsFileResult = new DmsFileResultData();

			DmsFileUploadViewEntity[] datas = null;
			long totalRowCount = 0;
			string whereClause = null;
			if (criteria.Filter != null && criteria.Filter.Count() > 0)
			{
				whereClause = SearchFilter.ComposeWhereClause(criteria.Filter);
			}
			// With user u1 and no filters this produces " and created_by ='u1' and
			// is_directory_indc ='N' ".
			whereClause += string.Format(" and {0} ='{1}' and {2} ='{3}' "
				, "created_by", service.UserId?.Replace("'", "''")
				, "is_directory_indc", "N"
				);
			DmsFileUploadViewEntity instance = DmsFileUploadViewEntity.GetInstance(repository.GetDbContext().Database.ProviderName);
			string sql = instance.GetSelectTopFrom(criteria.limit, criteria.page, criteria.orderby.StringToDbField(), criteria.orderbytag, whereClause);
			var repository1 = repository.GetRepository<IRepository<DmsFileUploadViewEntity>>();
			string errorMessage = null;
			try
			{
				datas = repository1.FromSql(sql).ToArray();
			}
			catch (Exception ex)
			{
				errorMessage = ex.Message;
			}
			if (datas != null && datas.Length > 0)
			{
				sql = instance.GetSelectCountFrom(whereClause);
				totalRowCount = Convert.ToInt64(repository.ExecuteScalar(sql));
				//格式化返回值
				string requestPath = service.Configuration["FileServiceSettings:RequestPath"];
				string physicalPath = service.Configuration["FileServiceSettings:PhysicalFileDirectory"];
				string rootPath = FileTypePolicy.StripPhysicalRoot(ServiceSettingsPolicy.GetDmsFileScaleDirectory(service), physicalPath);
				List<string> movePaths = new List<string>();
				foreach (var data in datas)
				{
					data.Url = FileTypePolicy.PackUrl(service, data.CreatedBy, data.OrderKey, data.TranscodeIndc);
				}
				dmsFileResult.Datas = datas.Select(x => new DmsFileUploadViewDisplayData(x) { FormattedPic = FileTypePolicy.PackPicUrl(service, x.CreatedBy, x.OrderKey) }).ToArray()
					;
			}
			dmsFileResult.Limit = criteria.limit;
			dmsFileResult.Page = criteria.page;
			dmsFileResult.Total = totalRowCount;
			dmsFileResult.ErrorMessage = errorMessage;
			return dmsFileResult;
		}

		/// <summary>
		/// Pages the current user's delete-log entries through the delete-log upload view and
		/// returns them in Logs rather than Datas.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.View)]
		public DmsFileResultData FindDeleteLogBySearchCriteria(DmsFileSearchCriteria criteria)
		{
			DmsFileResultData dmsFileResult = new DmsFileResultData();

			DmsFileUploadDeleteLogViewEntity[] datas = null;
			long totalRowCount = 0;
			string whereClause = null;
			if (criteria.Filter != null && criteria.Filter.Count() > 0)
			{
				whereClause = SearchFilter.ComposeWhereClause(criteria.Filter);
			}
			whereClause += string.Format(" and {0} ='{1}' ", "created_by", service.UserId?.Replace("'", "''"));
			DmsFileUploadDeleteLogViewEntity instance = DmsFileUploadDeleteLogViewEntity.GetInstance(repository.GetDbContext().Database.ProviderName);
			string sql = instance.GetSelectTopFrom(criteria.limit, criteria.page, criteria.orderby.StringToDbField(), criteria.orderbytag, whereClause);
			var repository1 = repository.GetRepository<IRepository<DmsFileUploadDeleteLogViewEntity>>();
			string errorMessage = null;
			try
			{
				datas = repository1.FromSql(sql).ToArray();
			}
			catch (Exception ex)
			{
				errorMessage = ex.Message;
			}
			if (datas != null && datas.Length > 0)
			{
				sql = instance.GetSelectCountFrom(whereClause);
				totalRowCount = Convert.ToInt64(repository.ExecuteScalar(sql));
				//格式化返回值
				string requestPath = service.Configuration["FileServiceSettings:RequestPath"];
				string physicalPath = service.Configuration["FileServiceSettings:PhysicalFileDirectory"];
				string rootPath = FileTypePolicy.StripPhysicalRoot(ServiceSettingsPolicy.GetDmsFileScaleDirectory(service), physicalPath);
				foreach (var data in datas)
				{
					data.Url = FileTypePolicy.PackUrl(service, data.CreatedBy, data.OrderKey, data.TranscodeIndc);
				}
				dmsFileResult.Logs = datas.Select(x => new DmsFileUploadDeleteLogViewDisplayData(x) { FormattedPic = FileTypePolicy.PackPicUrl(service, x.CreatedBy, x.OrderKey) }).ToArray();
			}
			dmsFileResult.Limit = criteria.limit;
			dmsFileResult.Page = criteria.page;
			dmsFileResult.Total = totalRowCount;
			dmsFileResult.ErrorMessage = errorMessage;
			return dmsFileResult;
		}
		/// <summary>
		/// Pages entries of family folders, marks each with the current user's permission and
		/// favorite flags, and returns them in Families.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.View)]
		public DmsFileResultData FindFamilyBySearchCriteria(DmsFileSearchCriteria criteria)
		{
			DmsFileResultData dmsFileResult = new DmsFileResultData();

			FamilyDmsFileViewEntity[] datas = null;
			long totalRowCount = 0;
			string whereClause = null;
			if (criteria.Filter != null && criteria.Filter.Count() > 0)
			{
				whereClause = SearchFilter.ComposeWhereClause(criteria.Filter);
			}
			// The creator condition is added when UserIdIndc is set or when no filter names the
			// family_name column; filtering by family_name without UserIdIndc lists entries that
			// any family member created.
			if (criteria.UserIdIndc || criteria.Filter == null || criteria.Filter.Where(x => x.Column == "family_name").Count() == 0)
			{
				whereClause += string.Format(" and {0} ='{1}' ", "created_by", service.UserId?.Replace("'", "''"));
			}
			// Reached only with an empty clause, for example when a family_name filter is present,
			// UserIdIndc is off and the filters compose to nothing; the fallback compares two
			// columns, and since CreateFamilyDmsFolder names a family's root folder after the
			// family, it keeps entries whose path is that root.
			if (string.IsNullOrEmpty(whereClause))
				whereClause = string.Format(" and {0} ={1} ", "family_name", "file_path");
			FamilyDmsFileViewEntity instance = FamilyDmsFileViewEntity.GetInstance(repository.GetDbContext().Database.ProviderName);
			string sql = instance.GetSelectTopFrom(criteria.limit, criteria.page, criteria.orderby.StringToDbField(), criteria.orderbytag, whereClause);
			var repository1 = repository.GetRepository<IRepository<FamilyDmsFileViewEntity>>();
			var repository2 = repository.GetRepository<IRepository<FamilyGroupPermissionEntity>>();
			var repository3 = repository.GetRepository<IRepository<FamilyFolderFavoriteEntity>>();
			// Permissions and favorites are loaded once, before the page query, and matched in
			// memory against each returned row.
			var permissions = repository2.DetachedEntities.Where(x => x.UserName == service.UserId).ToArray();
			var familyFolders = repository3.DetachedEntities.Where(x=>x.UserName==service.UserId).ToArray();

			string errorMessage = null;
			try
			{
				datas = repository1.FromSql(sql).ToArray();
			}
			catch (Exception ex)
			{
				errorMessage = ex.Message;
			}
			if (datas != null && datas.Length > 0)
			{
				sql = instance.GetSelectCountFrom(whereClause);
				totalRowCount = Convert.ToInt64(repository.ExecuteScalar(sql));

				foreach (var data in datas)
				{
					//格式化返回值
					if (permissions != null && permissions.Length > 0)
					{
						foreach (var permission in permissions)
						{
							// A row gets PermissionIndc "Y" when its TopFolderName matches any
							// permission folder of the user; subfolders made by
							// CreateFamilyGroupFolder inherit TopFolderName, so one grant on a top
							// folder marks its whole tree.
							if (data.TopFolderName == permission.FolderName)
							{
								data.PermissionIndc = "Y";
								break;
							}
						}
					}
					if (familyFolders!=null && familyFolders.Length>0)
                    {
						foreach (var familyFolder in familyFolders)
						{
							// Favorites match on the row's own FolderName, so a favorite on a
							// folder does not mark its subfolders.
							if (data.FolderName == familyFolder.FolderName)
							{
								data.FavoriteIndc = "Y";
								break;
							}
						}
					}
				}
				//格式化返回值
				string requestPath = service.Configuration["FileServiceSettings:RequestPath"];
				string physicalPath = service.Configuration["FileServiceSettings:PhysicalFileDirectory"];
				string rootPath = FileTypePolicy.StripPhysicalRoot(ServiceSettingsPolicy.GetDmsFileScaleDirectory(service), physicalPath);
				foreach (var data in datas)
				{
					data.Url = FileTypePolicy.PackUrl(service, data.CreatedBy, data.OrderKey, data.TranscodeIndc);
				}
				// Family entries also get FileType, derived by FileTypePolicy.GetType from
				// OrderKey.
				dmsFileResult.Families = datas.Select(x => new FamilyDmsFileViewDisplayData(x) { FileType= FileTypePolicy.GetType(x.OrderKey), FormattedPic = FileTypePolicy.PackPicUrl(service, x.CreatedBy, x.OrderKey) }).ToArray();
			}
			dmsFileResult.Limit = criteria.limit;
			dmsFileResult.Page = criteria.page;
			dmsFileResult.Total = totalRowCount;
			dmsFileResult.ErrorMessage = errorMessage;
			return dmsFileResult;
		}

		/// <summary>
		/// Looks up one delete-log entry by id without filtering on the creator.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.View)]
		public DmsFileDeleteLogEntity FindDmsFileDeleteLogByKey(long key)
		{
			var repository1 = repository.GetRepository<IRepository<DmsFileDeleteLogEntity>>();
			return repository1.DetachedEntities.Where(x => x.FileId == key).FirstOrDefault();
		}
		#endregion

		#region 删除
		/// <summary>
		/// The public delete first copies the record into the delete log and then removes the live
		/// rows.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.Remove)]
		[UnitOfWork]
		public void Delete(long key)
		{
			Delete(key, false);
		}
		/// <summary>
		/// hasCreateDmsFileDeleteLog true means an outer call already wrote the delete log;
		/// DeleteFolder passes true because CreateDmsFileDeleteLogByDirectory logged the folder's
		/// children recursively when the top folder was logged.
		/// </summary>
		private void Delete(long key, bool hasCreateDmsFileDeleteLog)
		{
			// Only the caller's own record is found; an unknown or foreign key returns without
			// changes.
			var dmsFile = repository.DetachedEntities.Where(x => x.FileId == key && x.CreatedBy == service.UserId).FirstOrDefault();
			if (dmsFile == null)
				return;
			// The log has to be written before the live upload row is deleted, since
			// CreateDmsFileDeleteLog reads OrgFileName from that row.
			if (!hasCreateDmsFileDeleteLog)
				CreateDmsFileDeleteLog(dmsFile, null);
			var repository1 = repository.GetRepository<IRepository<DmsFileUploadEntity>>();
			var repository2 = repository.GetRepository<IRepository<DmsFolderMapEntity>>();
			var repository3 = repository.GetRepository<IRepository<DmsFolderEntity>>();
			// The row is removed immediately; dmsFile stays in memory and its FileName drives the
			// clean-up below.
			repository.DeleteNow(dmsFile);
			var dmsFileUpload = repository1.DetachedEntities.Where(x => x.FileId == key).FirstOrDefault();
			if (dmsFileUpload != null)
            {
				repository1.DeleteNow(dmsFileUpload);
			}
			// A folder's record has the folder's generated name as FileName, as CreateDmsFolder
			// sets it, which is how the folder row and its links are found.
			if (dmsFile.IsDirectoryIndc == "Y")
			{
				var folder = repository3.DetachedEntities.Where(x => x.FolderName == dmsFile.FileName).FirstOrDefault();
				// Without a folder row, the links and children of this directory are left in
				// place.
				if (folder == null)
					return;
				if (folder != null)
				{
					repository3.DeleteNow(folder);
				}
				// Links where this folder is the son tie it to its parent; links where it is the
				// parent lead to its children.
				var folderMaps = repository2.DetachedEntities.Where(x => x.FolderNameSon == dmsFile.FileName || x.FolderNameParent == dmsFile.FileName).ToArray();
				if (folderMaps != null && folderMaps.Length > 0)
				{
					foreach (var folderMap in folderMaps)
					{
						repository2.DeleteNow(folderMap);
						// The link to its own parent is only removed; each child link is removed
						// and then followed, and DeleteFolder deletes the child record whose
						// FileName is the son name, recursing through subfolders.
						if (folderMap.FolderNameSon == folder.FolderName)
						{
							continue;
						}
						DeleteFolder(folderMap.FolderNameSon);
					}
				}
			}
			else
			{
				// A plain file only has its link under its parent folder to remove.
				var folderMap = repository2.DetachedEntities.Where(x => x.FolderNameSon == dmsFile.FileName).FirstOrDefault();
				if (folderMap != null)
					repository2.DeleteNow(folderMap);
			}
		}

		/// <summary>
		/// Copies one folder into the delete log under the log folder passed in: a fresh log folder
		/// with a newly generated name, its link under that parent, a log copy of the folder record
		/// and a log upload row, after which the folder's live children are logged into the new log
		/// folder.
		/// </summary>
		private void CreateDmsFileDeleteLogByDirectory(DmsFileEntity dmsFile, DmsFolderDeleteLogEntity folder)
		{
			var repository1 = repository.GetRepository<IRepository<DmsFolderDeleteLogEntity>>();
			var sequence = service.ServiceProvider.GetService<ISecurityGeneratorNumberService>();
			// The parent's name is saved before the parameter is reused for the newly created log
			// folder.
			string parentFolderName = folder.FolderName;
			folder = new DmsFolderDeleteLogEntity();
			folder.FolderName = sequence.GetNo("DMS_FOLDER_DELETE_LOG", "FOLDER_NAME", "DR", "N", "00000000");
			// The log folder keeps the folder's display name from OrgFileName.
			folder.FolderLocalName = dmsFile.OrgFileName;

			repository1.InsertNow(folder);
			var folderMap = new DmsFolderMapDeleteLogEntity();
			var repository2 = repository.GetRepository<IRepository<DmsFolderMapDeleteLogEntity>>();
			folderMap.FolderNameParent = parentFolderName;
			folderMap.FolderNameSon = folder.FolderName;
			repository2.InsertNow(folderMap);

			var repository3 = repository.GetRepository<IRepository<DmsFileDeleteLogEntity>>();
			var dmsFileDeleteLog = new DmsFileDeleteLogEntity();
			ObjectCopyHelper.Copy(dmsFile, dmsFileDeleteLog);
			// OrderKey and FileName both take the new log folder name, the naming rule live
			// folders follow, so DeleteLog and RestoreDmsFileByDirectory can find the log folder
			// and its children by this FileName.
			dmsFileDeleteLog.OrderKey = dmsFileDeleteLog.FileName = folder.FolderName;
			// Resetting FileId to 0 lets the insert assign a new id; the log upload row below
			// takes that id, so the insert has to come first.
			dmsFileDeleteLog.FileId = 0;
			dmsFileDeleteLog.FilePath = parentFolderName;
			repository3.InsertNow(dmsFileDeleteLog);
			var uploadDelog = new DmsFileUploadDeleteLogEntity();
			uploadDelog.FileId = dmsFileDeleteLog.FileId;
			uploadDelog.FileCategory = "MASTER";
			uploadDelog.UploadName = sequence.GetNo("DMS_FOLDER_DELETE_LOG", "UPLOAD_NAME", "DR", "N", "00000000");
			uploadDelog.OrgFileName = dmsFileDeleteLog.OrgFileName;
			var repository4 = repository.GetRepository<IRepository<DmsFileUploadDeleteLogEntity>>();
			repository4.InsertNow(uploadDelog);

			// Children are the live records whose FilePath is the original folder's name; they are
			// logged under the new log folder, not under the original one.
			var dmsFiles = repository.DetachedEntities.Where(x => x.FilePath == dmsFile.FileName).ToArray();
			if (dmsFiles == null || dmsFiles.Length == 0)
				return;
			foreach (var file in dmsFiles)
			{
				CreateDmsFileDeleteLog(file, folder);
			}
		}
		/// <summary>
		/// Copies one live record into the delete log under folderLog; with a null folderLog the
		/// user's delete-log root, identified by FolderLocalName equal to the user id, is used and
		/// created when missing, so each top-level deletion lands directly in that root whatever
		/// folder it came from.
		/// </summary>
		private void CreateDmsFileDeleteLog(DmsFileEntity dmsFile, DmsFolderDeleteLogEntity folderLog)
		{
			var repository1 = repository.GetRepository<IRepository<DmsFileDeleteLogEntity>>();
			var repository2 = repository.GetRepository<IRepository<DmsFileUploadDeleteLogEntity>>();
			var repository3 = repository.GetRepository<IRepository<DmsFolderDeleteLogEntity>>();
			var repository4 = repository.GetRepository<IRepository<DmsFolderMapDeleteLogEntity>>();
			var sequence = service.ServiceProvider.GetService<ISecurityGeneratorNumberService>();
			if (folderLog == null)
				folderLog = repository3.DetachedEntities.Where(x => x.FolderLocalName == service.UserId).FirstOrDefault();
			if (folderLog == null)
			{
				folderLog = new DmsFolderDeleteLogEntity();
				folderLog.FolderName = sequence.GetNo("DMS_FOLDER_DELETE_LOG", "FOLDER_NAME", null, "N", "00000000");
				folderLog.FolderLocalName = service.UserId;
				repository3.InsertNow(folderLog);
			}
			// Name of the log folder the copy is attached to, used both as FilePath and as the
			// link's parent.
			string parentFolder = folderLog.FolderName;
			if (dmsFile.IsDirectoryIndc == "Y")
			{
				CreateDmsFileDeleteLogByDirectory(dmsFile, folderLog);
			}
            else
            {
				var repository5 = repository.GetRepository<IRepository<DmsFileUploadEntity>>();
				// The live upload row supplies the original display name, so it must still exist
				// when this runs.
				var fileUpload=repository5.DetachedEntities.Where(x=>x.FileId==dmsFile.FileId).FirstOrDefault();

				DmsFileUploadDeleteLogEntity dmsFileUpload = new DmsFileUploadDeleteLogEntity();
				dmsFileUpload.FileCategory = "MASTER";
				dmsFileUpload.UploadName = sequence.GetNo("DMS_FOLDER_DELETE_LOG", "UPLOAD_NAME", "FL", "N", "00000000");
				dmsFileUpload.OrgFileName = fileUpload.OrgFileName;

				DmsFileDeleteLogEntity dmsFileDeleteLog = new DmsFileDeleteLogEntity();
				ObjectCopyHelper.Copy(dmsFile, dmsFileDeleteLog);
				dmsFileDeleteLog.FilePath = parentFolder;
				// The log entry gets its own id on insert, and the log upload row is linked to
				// that new id rather than to the live FileId.
				dmsFileDeleteLog.FileId = 0;
				repository1.InsertNow(dmsFileDeleteLog);
				dmsFileUpload.FileId = dmsFileDeleteLog.FileId;
				repository2.InsertNow(dmsFileUpload);
				DmsFolderMapDeleteLogEntity folderMap = new DmsFolderMapDeleteLogEntity();
				folderMap.FolderNameParent = parentFolder;
				// The link's son is the copied FileName, the key DeleteLog later uses to find the
				// link of a plain file.
				folderMap.FolderNameSon = dmsFileDeleteLog.FileName;
				repository4.InsertNow(folderMap);
			}
		}

		/// <summary>
		/// Restoring runs DeleteLog in restore mode: the logged entry is recreated as live rows in
		/// the user's root folder, and the log rows are removed afterwards.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.Insert)]
		[UnitOfWork]
		public void RestoreDmsFile(long key)
		{
			DeleteLog(key, true);
		}

		/// <summary>
		/// Counterpart of CreateDmsFileDeleteLogByDirectory for restore: creates a live folder with
		/// a fresh name under the given parent, its link, a folder record and an upload row, then
		/// restores the logged children into it.
		/// </summary>
		private void RestoreDmsFileByDirectory(DmsFileDeleteLogEntity dmsFile, DmsFolderEntity folder)
		{
			var repository1 = repository.GetRepository<IRepository<DmsFolderEntity>>();
			var sequence = service.ServiceProvider.GetService<ISecurityGeneratorNumberService>();
			string parentFolderName = folder.FolderName;
			folder = new DmsFolderEntity();
			// The restored folder gets a newly generated name, which differs from both the log
			// folder's name and the name it had before deletion.
			folder.FolderName = sequence.GetNo("DMS_FOLDER", "FOLDER_NAME", "DR", "N", "00000000");
			folder.FolderLocalName = dmsFile.OrgFileName;

			repository1.InsertNow(folder);
			var folderMap = new DmsFolderMapEntity();
			var repository2 = repository.GetRepository<IRepository<DmsFolderMapEntity>>();
			folderMap.FolderNameParent = parentFolderName;
			folderMap.FolderNameSon = folder.FolderName;
			repository2.InsertNow(folderMap);

			var repository3 = repository.GetRepository<IRepository<DmsFileEntity>>();
			var restoredFile = new DmsFileEntity();
			ObjectCopyHelper.Copy(dmsFile, restoredFile);
			restoredFile.OrderKey = restoredFile.FileName = folder.FolderName;
			restoredFile.FileId = 0;
			restoredFile.FilePath = parentFolderName;
			repository3.InsertNow(restoredFile);

			var upload = new DmsFileUploadEntity();
			upload.FileId = restoredFile.FileId;
			upload.FileCategory = "MASTER";
			upload.UploadName = sequence.GetNo("UPLOAD_DMS_FILE", "UPLOAD_NAME", "DR", "N", "00000000"); ;
			upload.OrgFileName = restoredFile.OrgFileName;
			var repository4 = repository.GetRepository<IRepository<DmsFileUploadEntity>>();
			repository4.InsertNow(upload);

			var repository5 = repository.GetRepository<IRepository<DmsFileDeleteLogEntity>>();
			// Children are the log entries whose FilePath is the log folder's name.
			var dmsFiles = repository5.DetachedEntities.Where(x => x.FilePath == dmsFile.FileName).ToArray();
			if (dmsFiles == null || dmsFiles.Length == 0)
				return;
			foreach (var file in dmsFiles)
			{
				RestoreDmsFile(file, folder);
			}
		}
		/// <summary>
		/// Restores one log entry into the live tables under folder; a null folder means the user's
		/// live root, created when missing, so a top-level restore lands in the root rather than in
		/// the folder the item came from.
		/// </summary>
		private void RestoreDmsFile(DmsFileDeleteLogEntity dmsFile, DmsFolderEntity folder)
		{
			var repository1 = repository.GetRepository<IRepository<DmsFileEntity>>();
			var repository2 = repository.GetRepository<IRepository<DmsFileUploadEntity>>();
			var repository3 = repository.GetRepository<IRepository<DmsFolderEntity>>();
			var repository4 = repository.GetRepository<IRepository<DmsFolderMapEntity>>();
			var sequence = service.ServiceProvider.GetService<ISecurityGeneratorNumberService>();
			if (folder == null)
				folder = repository3.DetachedEntities.Where(x => x.FolderLocalName == service.UserId).FirstOrDefault();
			if (folder == null)
			{
				folder = new DmsFolderEntity();
				folder.FolderName = sequence.GetNo("DMS_FOLDER", "FOLDER_NAME", null, "N", "00000000");
				folder.FolderLocalName = service.UserId;
				repository3.InsertNow(folder);
			}
			string parentFolder = folder.FolderName;
			if (dmsFile.IsDirectoryIndc == "Y")
			{
				RestoreDmsFileByDirectory(dmsFile, folder);
			}
			else
			{

				var repository5 = repository.GetRepository<IRepository<DmsFileUploadDeleteLogEntity>>();
				// The log upload row, found by the log entry's FileId, supplies the display name;
				// DeleteLog calls this before it removes that row.
				var fileUpload = repository5.DetachedEntities.Where(x => x.FileId == dmsFile.FileId).FirstOrDefault();

				DmsFileUploadEntity dmsFileUpload = new DmsFileUploadEntity();
				dmsFileUpload.FileCategory = "MASTER";
				dmsFileUpload.UploadName = sequence.GetNo("UPLOAD_DMS_FILE", "UPLOAD_NAME", "FL", "N", "00000000");
				dmsFileUpload.OrgFileName = fileUpload.OrgFileName;

				DmsFileEntity restoredFile = new DmsFileEntity();
				ObjectCopyHelper.Copy(dmsFile, restoredFile);
				restoredFile.FilePath = parentFolder;
				// The restored record gets a new id on insert, and the upload row below is linked
				// to that id.
				restoredFile.FileId = 0;
				repository1.InsertNow(restoredFile);
				dmsFileUpload.FileId = restoredFile.FileId;
				repository2.InsertNow(dmsFileUpload);
				DmsFolderMapEntity folderMap = new DmsFolderMapEntity();
				folderMap.FolderNameParent = parentFolder;
				folderMap.FolderNameSon = restoredFile.FileName;
				repository4.InsertNow(folderMap);

			}
		}
		/// <summary>
		/// Permanently removes a delete-log entry of the current user together with its log upload
		/// row and links and, for folders, the logged subtree.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.Remove)]
		[UnitOfWork]
		public void DeleteLog(long key)
        {
			DeleteLog(key, false);
		}
		/// <summary>
		/// isRestore first copies the entry back into the live tables; the recursion into children
		/// passes false, because the restore has already walked the subtree.
		/// </summary>
		private void DeleteLog(long key,bool isRestore)
        {
			var repository1 = repository.GetRepository<IRepository<DmsFileDeleteLogEntity>>();
			var dmsFile = repository1.DetachedEntities.Where(x => x.FileId == key && x.CreatedBy == service.UserId).FirstOrDefault();
			if (dmsFile == null)
				return;
			// Restore must run before the log rows are deleted, since it reads the log upload row
			// for the display name.
			if (isRestore)
				RestoreDmsFile(dmsFile, null);
			repository1.DeleteNow(dmsFile);
			var repository2 = repository.GetRepository<IRepository<DmsFileUploadDeleteLogEntity>>();
			var dmsFileUpload = repository2.DetachedEntities.Where(x => x.FileId == key).FirstOrDefault();
			var repository4 = repository.GetRepository<IRepository<DmsFolderMapDeleteLogEntity>>();

			if (dmsFileUpload != null)
			{
				repository2.DeleteNow(dmsFileUpload);
			}
			if (dmsFile.IsDirectoryIndc == "Y")
			{
				var repository3 = repository.GetRepository<IRepository<DmsFolderDeleteLogEntity>>();
				// Log folders follow the live naming rule, so the entry's FileName is the log
				// folder's name.
				var folder = repository3.DetachedEntities.Where(x => x.FolderName == dmsFile.FileName).FirstOrDefault();
				if (folder == null)
					return;
				if (folder != null)
				{
					repository3.DeleteNow(folder);
				}
				var folderMaps = repository4.DetachedEntities.Where(x => x.FolderNameSon == dmsFile.FileName || x.FolderNameParent == dmsFile.FileName).ToArray();
				if (folderMaps != null && folderMaps.Length > 0)
				{
					foreach (var folderMap in folderMaps)
					{
						repository4.DeleteNow(folderMap);
						// As in Delete, the link to the parent is dropped without recursion, while
						// each child link leads to DeleteFolderDeleteLog for that child.
						if (folderMap.FolderNameSon == folder.FolderName)
						{
							continue;
						}
						DeleteFolderDeleteLog(folderMap.FolderNameSon);
					}
				}
			}
			else
			{
				var folderMap = repository4.DetachedEntities.Where(x => x.FolderNameSon == dmsFile.FileName).FirstOrDefault();
				if (folderMap != null)
					repository4.DeleteNow(folderMap);
			}
		}

        /// <summary>
        /// Removes each delete-log entry whose FileName is the given son name, recursing through
        /// DeleteLog without restoring.
        /// </summary>
        private void DeleteFolderDeleteLog(string folderName)
        {
			var repository1 = repository.GetRepository<IRepository<DmsFileDeleteLogEntity>>();
			var dmsFiles = repository1.DetachedEntities.Where(x => x.FileName == folderName).ToArray();
			if (dmsFiles == null || dmsFiles.Length == 0)
				return;
			foreach (var dmsFile in dmsFiles)
			{
                DeleteLog(dmsFile.FileId, false);
			}
		}

		/// <summary>
		/// Deletes each live record whose FileName equals folderName without writing the delete
		/// log; it is the recursion step of Delete, and each record is still deleted only if the
		/// current user created it.
		/// </summary>
		public void DeleteFolder(string folderName)
		{
			var dmsFiles = repository.DetachedEntities.Where(x => x.FileName == folderName).ToArray();
			if (dmsFiles == null || dmsFiles.Length == 0)
				return;
			foreach (var file in dmsFiles)
			{
				Delete(file.FileId, true);
			}
		}
		#endregion

		#region 创建文件夹
		/// <summary>
		/// Creates a folder named dmsFile.FileName under dmsFile.FilePath, or under the user's root
		/// when FilePath is empty, and returns the generated folder name that later calls use as
		/// FilePath.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.Insert)]
		[UnitOfWork]
		public string CreateDmsFolder(DmsFileEntity dmsFile)
		{
			var repository1 = repository.GetRepository<IRepository<DmsFolderEntity>>();
			var sequence = service.ServiceProvider.GetService<ISecurityGeneratorNumberService>();
			DmsFolderEntity folder = null;
			string parentFolderName = dmsFile.FilePath;
			{
				// The root lookup runs even when a parent is given; its result becomes the parent
				// only when FilePath is empty.
				folder = repository1.DetachedEntities.Where(x => x.FolderLocalName == service.UserId).FirstOrDefault();
				if (folder == null)
				{
					folder = new DmsFolderEntity();
					folder.FolderName = sequence.GetNo("DMS_FOLDER", "FOLDER_NAME", "DR", "N", "00000000");
					folder.FolderLocalName = service.UserId;
					repository1.InsertNow(folder);
				}
				if (string.IsNullOrEmpty(dmsFile.FilePath))
				{
					parentFolderName = folder.FolderName;
				}
			}

			folder = new DmsFolderEntity();
			// The folder's key is a generated number; the requested name survives only as
			// FolderLocalName here and OrgFileName on the record.
			folder.FolderName = sequence.GetNo("DMS_FOLDER", "FOLDER_NAME", "DR", "N", "00000000");
			folder.FolderLocalName = dmsFile.FileName;
			repository1.InsertNow(folder);
			var folderMap = new DmsFolderMapEntity();
			var repository2 = repository.GetRepository<IRepository<DmsFolderMapEntity>>();
			folderMap.FolderNameParent = parentFolderName;
			folderMap.FolderNameSon = folder.FolderName;
			repository2.InsertNow(folderMap);
			var dmsFileNew = new DmsFileEntity();
			// The folder's file record uses the folder name as FileName and OrderKey, which
			// Delete, DeleteLog and UpdateDmsFolder rely on to get from the record to the folder
			// row.
			dmsFileNew.OrderKey = dmsFileNew.FileName = folder.FolderName;
			dmsFileNew.OrgFileName = dmsFile.FileName;
			// The chained assignment sets all three flags to "Y".
			dmsFileNew.AllowRenameIndc = dmsFileNew.IsDirectoryIndc = dmsFileNew.AllowDeleteIndc = "Y";
			dmsFileNew.FilePath = parentFolderName;
			dmsFileNew.OwerId = service.UserId;
			dmsFileNew.IsLinkIndc = "N";
			repository.InsertNow(dmsFileNew);
			var dmsFileUpload = new DmsFileUploadEntity();
			// FileId is read after the record's insert, so the upload row points at the new
			// record.
			dmsFileUpload.FileId = dmsFileNew.FileId;
			dmsFileUpload.FileCategory = "MASTER";
			dmsFileUpload.UploadName = sequence.GetNo("UPLOAD_DMS_FILE", "UPLOAD_NAME", "DR", "N", "00000000");
			dmsFileUpload.OrgFileName = dmsFileNew.OrgFileName;
			var repository3 = repository.GetRepository<IRepository<DmsFileUploadEntity>>();
			repository3.InsertNow(dmsFileUpload);
			return folder.FolderName;
		}
		/// <summary>
		/// Ensures a root folder for the family, keyed and displayed by the family name, then
		/// creates folder rows for the group's folders under it.
		/// </summary>
		public void CreateFamilyDmsFolder(FamilyGroupEntity familyGroup, FamilyGroupFolderEntity[] familyGroupFolders)
        {
			var sequence = service.ServiceProvider.GetService<ISecurityGeneratorNumberService>();
			var repository1 = repository.GetRepository<IRepository<DmsFolderEntity>>();
			// The root is found by display name, so an existing folder with the family name as its
			// display name is reused as the root.
			var folder = repository1.DetachedEntities.Where(x => x.FolderLocalName == familyGroup.FamilyName).FirstOrDefault();
			if (folder == null)
			{
				folder = new DmsFolderEntity();
				folder.FolderName = familyGroup.FamilyName;
				folder.FolderLocalName = familyGroup.FamilyName;
				repository1.InsertNow(folder);
			}
			// With a null or empty folder list only the root is ensured.
			if (familyGroupFolders != null &&familyGroupFolders.Length>0)
				CreateFamilyGroupFolderDetail(folder, familyGroupFolders);
		}

		/// <summary>
		/// Removes one family folder entry; for a directory it also removes its folder row, the
		/// link to its parent, its file record and the favorites pointing at it, without visiting
		/// entries inside it.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.Insert)]
		[UnitOfWork]
		public void DeleteFamilyDmsFolder(FamilyDmsFileViewEntity familyDmsFile)
		{
			var sequence = service.ServiceProvider.GetService<ISecurityGeneratorNumberService>();
			var repository1 = repository.GetRepository<IRepository<FamilyGroupFolderEntity>>();
			var repository2 = repository.GetRepository<IRepository<DmsFolderEntity>>();
			var repository4 = repository.GetRepository<IRepository<DmsFolderMapEntity>>();

			// The group folder row goes first, so a plain entry stops right after this step.
			var familyGroupFolder = repository1.DetachedEntities.Where(x => x.FolderName == familyDmsFile.FolderName).FirstOrDefault();
			repository1.DeleteNow(familyGroupFolder);
			if (familyDmsFile.IsDirectoryIndc == "N")
				return;
			var folder = repository2.DetachedEntities.Where(x => x.FolderName == familyDmsFile.FolderName).FirstOrDefault();
			repository2.DeleteNow(folder);
			var folderMap = repository4.DetachedEntities.Where(x => x.FolderNameSon == folder.FolderName).FirstOrDefault();
			repository4.DeleteNow(folderMap);

			var folderfile = repository.DetachedEntities.Where(x => x.FileName == folder.FolderName).FirstOrDefault();
			repository.DeleteNow(folderfile);
			var repository5 = repository.GetRepository<IRepository<FamilyFolderFavoriteEntity>>();
			var familyFolders = repository5.DetachedEntities.Where(x => x.FolderName == folder.FolderName).ToArray();
			// Favorites on this folder are removed for all users, not just the current one.
			repository5.DeleteNow(familyFolders);


		}
		/// <summary>
		/// Adds a subfolder inside an existing family group folder; it returns silently when
		/// FilePath names no group folder or the new folder has no display name.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.Insert)]
		[UnitOfWork]
		public void CreateFamilyDmsFolder(FamilyDmsFileViewEntity familyDmsFile)
		{
			var sequence = service.ServiceProvider.GetService<ISecurityGeneratorNumberService>();
			var repository1 = repository.GetRepository<IRepository<FamilyGroupFolderEntity>>();
			var familyGroupFolder = repository1.DetachedEntities.Where(x => x.FolderName == familyDmsFile.FilePath).FirstOrDefault();
			if (familyGroupFolder == null)
				return;
			if (string.IsNullOrEmpty(familyDmsFile.FolderLocalName))
				return;
			CreateFamilyGroupFolder(familyGroupFolder, familyDmsFile);

		}
		/// <summary>
		/// Writes the group folder row, the folder row, the link under the parent and the file
		/// record for one new family subfolder.
		/// </summary>
		private void CreateFamilyGroupFolder(FamilyGroupFolderEntity dmsFolder, FamilyDmsFileViewEntity familyDmsFile)
        {
			var sequence = service.ServiceProvider.GetService<ISecurityGeneratorNumberService>();
			var repository1 = repository.GetRepository<IRepository<DmsFolderEntity>>();
			var repository2 = repository.GetRepository<IRepository<DmsFolderMapEntity>>();
			var familyGroupFolderSon = new FamilyGroupFolderEntity();

			familyGroupFolderSon.FamilyName = familyDmsFile.FamilyName;
			// The new group folder and its folder row share this generated name, which the file
			// record also uses as FileName and OrderKey.
			familyGroupFolderSon.FolderName = sequence.GetNo("DMS_FOLDER", "FOLDER_NAME", "FG", "N", "00000000");
			familyGroupFolderSon.FolderLocalName = familyDmsFile.FolderLocalName;
			familyGroupFolderSon.Notice = familyDmsFile.Notice;
			// TopFolderName is inherited from the parent, so permissions granted on the top folder
			// apply to the new subfolder too.
			familyGroupFolderSon.TopFolderName = dmsFolder.TopFolderName;
			var repository3 = repository.GetRepository<IRepository<FamilyGroupFolderEntity>>();
			repository3.InsertNow(familyGroupFolderSon);
			var folder = new DmsFolderEntity();
			folder.FolderName = familyGroupFolderSon.FolderName;
			folder.FolderLocalName = familyGroupFolderSon.FolderLocalName;
			repository1.InsertNow(folder);
			var folderMap = new DmsFolderMapEntity();
			folderMap.FolderNameParent = dmsFolder.FolderName;
			folderMap.FolderNameSon = folder.FolderName;
			repository2.InsertNow(folderMap);
			var dmsFileNew = new DmsFileEntity();
			dmsFileNew.OrderKey = dmsFileNew.FileName = familyGroupFolderSon.FolderName;
			dmsFileNew.OrgFileName = folder.FolderLocalName;
			dmsFileNew.AllowRenameIndc = dmsFileNew.IsDirectoryIndc = dmsFileNew.AllowDeleteIndc = "Y";
			dmsFileNew.FilePath = folderMap.FolderNameParent;
			// OwerId is the folder's own name here, not a user id as in CreateDmsFolder.
			dmsFileNew.OwerId = folder.FolderName;
			dmsFileNew.IsLinkIndc = "N";
			repository.InsertNow(dmsFileNew);

		}
		/// <summary>
		/// Adds folder rows, links under the family root and file records for the given group
		/// folders, skipping entries whose CreatedBy is non-empty; each new folder row keeps the
		/// group folder's name.
		/// </summary>
		private void CreateFamilyGroupFolderDetail(DmsFolderEntity dmsFolder, FamilyGroupFolderEntity[] familyGroupFolders)
		{
			var sequence = service.ServiceProvider.GetService<ISecurityGeneratorNumberService>();
			var repository1 = repository.GetRepository<IRepository<DmsFolderEntity>>();
			var repository2 = repository.GetRepository<IRepository<DmsFolderMapEntity>>();
			foreach (var familyGroupFolder in familyGroupFolders)
			{
				if (!string.IsNullOrEmpty(familyGroupFolder.CreatedBy))
					continue;
				var folder = new DmsFolderEntity();
				folder.FolderName = familyGroupFolder.FolderName;
				folder.FolderLocalName = familyGroupFolder.FolderLocalName;
				repository1.InsertNow(folder);
				var folderMap = new DmsFolderMapEntity();
				folderMap.FolderNameParent = dmsFolder.FolderName;
				folderMap.FolderNameSon = folder.FolderName;
				repository2.InsertNow(folderMap);
				var dmsFileNew = new DmsFileEntity();
				dmsFileNew.OrderKey = dmsFileNew.FileName = familyGroupFolder.FolderName;
				dmsFileNew.OrgFileName = folder.FolderLocalName;
				dmsFileNew.AllowRenameIndc = dmsFileNew.IsDirectoryIndc = dmsFileNew.AllowDeleteIndc = "Y";
				dmsFileNew.FilePath = folderMap.FolderNameParent;
				dmsFileNew.OwerId = folder.FolderName;
				dmsFileNew.IsLinkIndc = "N";
				repository.InsertNow(dmsFileNew);
			}
		}
		/// <summary>
		/// Renames a file or folder: the new display name arrives in dmsFile.FileName and is
		/// written to the upload row, and when the record is a folder the folder row's display name
		/// follows.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.Edit)]
		[UnitOfWork]
		public void UpdateDmsFolder(DmsFileEntity dmsFile)
		{
			var repository1 = repository.GetRepository<IRepository<DmsFileUploadEntity>>();
			// Ownership is checked on the upload row; a missing or foreign row raises
			// ValidatedException, which Update's callers also receive.
			var dmsFileUpload = repository1.DetachedEntities.Where(x => x.FileId == dmsFile.FileId && x.CreatedBy == service.UserId).FirstOrDefault();
			if (dmsFileUpload == null)
			{
				throw new ValidatedException("记录不存在.");
			}
			dmsFileUpload.OrgFileName = dmsFile.FileName;
			repository1.UpdateNow(dmsFileUpload);
			var dbFile = repository.DetachedEntities.Where(x => x.FileId == dmsFile.FileId).FirstOrDefault();
			var repository2 = repository.GetRepository<IRepository<DmsFolderEntity>>();
			// Folders are found by the record's FileName; when no folder row has that name, only
			// the upload row is renamed.
			var folder = repository2.DetachedEntities.Where(x => x.FolderName == dbFile.FileName).FirstOrDefault();
			if (folder == null)
				return;
			folder.FolderLocalName = dmsFileUpload.OrgFileName;
			repository2.UpdateNow(folder);
		}

		/// <summary>
		/// Builds the folder picker for the current user: a first option with an empty value, then
		/// the root folder when it exists, then the user's folders whose names start with "DR"
		/// other than the root.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.View)]
		public SelectOption[] FindDmsFolders()
		{
			var repository1 = repository.GetRepository<IRepository<DmsFolderEntity>>();
			var folders = repository1.DetachedEntities.Where(x => x.FolderName.StartsWith("DR") && x.CreatedBy == service.UserId && x.FolderLocalName != service.UserId).ToArray();
			List<SelectOption> options = new List<SelectOption>();
			var folder = repository1.DetachedEntities.Where(x => x.CreatedBy == service.UserId && x.FolderLocalName == service.UserId).FirstOrDefault();
			SelectOption option = new SelectOption();
			// The first option's label depends on whether the root exists; without a root it shows
			// the label that the root option itself uses otherwise.
			option.BindValue =string.Empty;
			if (folder ==null)
				option.DisplayName = "我的网盘";
			else
				option.DisplayName = "所有文件(夹)";
			options.Add(option);

			if (folder != null)
			{
				option = new SelectOption();
				option.BindValue = folder.FolderName;
				option.DisplayName = "我的网盘";
				options.Add(option);
			}
			if (folders == null || folders.Length == 0)
				return options.ToArray();
			else
			{
				foreach (var childFolder in folders)
				{
					option = new SelectOption();
					option.BindValue = childFolder.FolderName;
					option.DisplayName = childFolder.FolderLocalName;
					options.Add(option);
				}
				return options.ToArray();
			}
		}
		/// <summary>
		/// Same picker built from the delete-log folder table, for choosing among folders of
		/// deleted items.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.View)]
		public SelectOption[] FindDmsFolderDeleteLogs()
		{
			var repository1 = repository.GetRepository<IRepository<DmsFolderDeleteLogEntity>>();
			var folders = repository1.DetachedEntities.Where(x => x.FolderName.StartsWith("DR") && x.CreatedBy == service.UserId && x.FolderLocalName != service.UserId).ToArray();
			List<SelectOption> options = new List<SelectOption>();
			var folder = repository1.DetachedEntities.Where(x => x.CreatedBy == service.UserId && x.FolderLocalName == service.UserId).FirstOrDefault();
			SelectOption option = new SelectOption();
			option.BindValue = string.Empty;
			if (folder == null)
				option.DisplayName = "我的网盘";
			else
				option.DisplayName = "所有文件(夹)";
			options.Add(option);

			if (folder != null)
			{
				option = new SelectOption();
				option.BindValue = folder.FolderName;
				option.DisplayName = "我的网盘";
				options.Add(option);
			}
			if (folders == null || folders.Length == 0)
				return options.ToArray();
			else
			{
				foreach (var childFolder in folders)
				{
					option = new SelectOption();
					option.BindValue = childFolder.FolderName;
					option.DisplayName = childFolder.FolderLocalName;
					options.Add(option);
				}
				return options.ToArray();
			}

		}
		/// <summary>
		/// Returns all folder rows and all links the current user created, leaving the tree to be
		/// assembled by the caller.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.View)]
		public DmsFolderData FindDmsFolderData()
		{
			DmsFolderData dmsFolderData = new DmsFolderData();
			var repository1 = repository.GetRepository<IRepository<DmsFolderEntity>>();
			var folders = repository1.DetachedEntities.Where(x => x.CreatedBy == service.UserId).ToArray();
			dmsFolderData.DmsFolders = folders;
			var repository2 = repository.GetRepository<IRepository<DmsFolderMapEntity>>();
			var folderMaps = repository2.DetachedEntities.Where(x => x.CreatedBy == service.UserId).ToArray();
			dmsFolderData.DmsFoldersMaps = folderMaps;
			return dmsFolderData;
		}
		/// <summary>
		/// Moves a record of the current user to another parent by changing FilePath and replacing
		/// its link; moving to the same parent does nothing.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.Edit)]
		[UnitOfWork]
		public void MoveDmsFolder(DmsFileEntity dmsFile)
		{
			var dbFile = repository.DetachedEntities.Where(x => x.FileId == dmsFile.FileId && x.CreatedBy == service.UserId).FirstOrDefault();
			if (dbFile == null)
				return;
			if (dbFile.FilePath == dmsFile.FilePath)
				return;
			dbFile.FilePath = dmsFile.FilePath;
			repository.UpdateNow(dbFile);
			var repository1 = repository.GetRepository<IRepository<DmsFolderMapEntity>>();
			// The link is found through Entities rather than DetachedEntities and replaced by a
			// delete plus an insert; when no link exists, FilePath has already been changed and no
			// new link is written.
			var folderMap = repository1.Entities.Where(x => x.FolderNameSon == dbFile.FileName).FirstOrDefault();
			if (folderMap == null)
				return;
			repository1.DeleteNow(folderMap);

			folderMap = new DmsFolderMapEntity();
			folderMap.FolderNameSon = dbFile.FileName;
			folderMap.FolderNameParent = dmsFile.FilePath;
			repository1.InsertNow(folderMap);
		}
		#endregion
		#region 上传文件
		/// <summary>
		/// Stores an uploaded chunk under the generic upload directory without creating any record;
		/// only the first form file is handled, and the optional FilePath header names a
		/// subdirectory.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.Insert)]
		[UnitOfWork]
		public void UploadFile()
		{
			DmsFileEntity dmsFile = null;
			IFormFileCollection formFiles = httpContextAccessor.HttpContext.Request.Form.Files;
			DateTime start = DateTime.Now;
			if (formFiles.Any())
			{
				foreach (var file in formFiles)
				{
					string folderName = null;
					if (httpContextAccessor.HttpContext.Request.Headers.ContainsKey("FilePath"))
						folderName = httpContextAccessor.HttpContext.Request.Headers["FilePath"].ToString();
					PackUploadFile(file, folderName);
					break;
				}
			}

		}
		/// <summary>
		/// Writes one chunk to uploadDir/folderName/extension and, when the last chunk arrives,
		/// assembles all chunks into the backup directory; chunk names end in -index-total.ext, for
		/// example report-2-3.pdf.
		/// </summary>
		public void PackUploadFile(IFormFile file, string folderName)
		{
			var physicalfileDirectory = ServiceSettingsPolicy.GetUploadFileDirectory(service);

			// IFormFile.Name is the form field name, so the extension and directory come from the
			// field name while the file is stored under FileName; an empty extension becomes
			// "ext".
			string extension = Path.GetExtension(file.Name.Replace(" ", "")).ToLower();
			if (string.IsNullOrEmpty(extension))
				extension = "ext";
			// Path.Combine skips empty segments, so this is folderName/ext, or just ext when
			// folderName is null or empty.
			string physicalPath = Path.Combine(folderName ?? "", extension.Replace(".", ""), "");
			// CombineInside rejects a header folder name that would lead outside the upload
			// directory.
			string uploadDirectory = CombineInside(physicalfileDirectory, physicalPath);
			if (!Directory.Exists(uploadDirectory))
			{
				Directory.CreateDirectory(uploadDirectory);
			}
			long fileSize = file.Length;
			// 1024 * 1024 * 100 is 104,857,600 bytes; a larger chunk returns here after its
			// directory was created, and nothing is written.
			if (fileSize > 1024 * 1024 * 100 * 1)
			{
				return;
			}
			string fullPath = CombineInside(uploadDirectory, file.FileName);
			// A chunk with the same name is overwritten, so a resent chunk replaces the earlier
			// copy.
			if (File.Exists(fullPath))
				File.Delete(fullPath);
			using (FileStream fs = File.Create(fullPath))
			{
				file.CopyTo(fs);
				fs.Flush();
			}
			var fileNames = file.FileName.Split('-');
			// The second-to-last part is the chunk index and the last part before the extension is
			// the total; for report-2-3.pdf they differ and the method stops, for report-3-3.pdf
			// they match and assembly starts. A name without '-' has a single part, and this
			// indexing throws.
			if (fileNames[fileNames.Length - 2] != fileNames[fileNames.Length - 1].Split('.')[0])
			{
				return;
			}
			string backupfileDirectory = ServiceSettingsPolicy.GetBackupFileDirectory(service);
			string backupDirectory = CombineInside(backupfileDirectory, physicalPath);
			string backupName = CombineInside(backupDirectory, file.FileName);

			if (!Directory.Exists(backupDirectory))
			{
				Directory.CreateDirectory(backupDirectory);
			}
			// A one-chunk upload is copied to the backup as is.
			if (fileNames[fileNames.Length - 1].Split('.')[0] == "1")
			{
				if (File.Exists(backupName))
					File.Delete(backupName);
				File.Copy(fullPath, backupName, true);
			}
			else
			{
				List<string> chunkPaths = new List<string>();
				// Each chunk name is rebuilt by replacing the index part, giving report-1-3.pdf,
				// report-2-3.pdf and report-3-3.pdf; all chunks must already be in the upload
				// directory, otherwise ReadAllBytes throws.
				for (int index = 1; index <= Convert.ToInt32(fileNames[fileNames.Length - 1].Split('.')[0]); index++)
				{
					fileNames[fileNames.Length - 2] = index.ToString();
					string fileName = fileNames.ToDelimiteredList('-');
					chunkPaths.Add(CombineInside(uploadDirectory, fileName));
				}
				if (File.Exists(backupName))
					File.Delete(backupName);
				// Chunks are appended in index order, each read whole into memory.
				using (FileStream fileStream = File.Create(backupName))
				{
					foreach (var chunkPath in chunkPaths)
					{
						var chunk = File.ReadAllBytes(chunkPath);
						fileStream.Write(chunk, 0, chunk.Length);
					}
				}
			}

		}
		/// <summary>
		/// Resolves relativePath against baseDirectory, or the current directory when base is
		/// empty, and throws ValidatedException when the result lies outside it: with base
		/// /data/up, x.txt gives /data/up/x.txt, while ../x.txt gives /data/x.txt and throws; the
		/// separator in the prefix stops /data/upload2 from passing as inside /data/up.
		/// </summary>
		private static string CombineInside(string baseDirectory, string relativePath)
		{
			string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDirectory) ? Directory.GetCurrentDirectory() : baseDirectory);
			string combined = Path.GetFullPath(Path.Combine(basePath, relativePath));
			string prefix = Path.EndsInDirectorySeparator(basePath) ? basePath : basePath + Path.DirectorySeparatorChar;
			// A result equal to the base itself is allowed; the comparison is ordinal and
			// therefore case-sensitive.
			if (combined != basePath && !combined.StartsWith(prefix, StringComparison.Ordinal))
				throw new ValidatedException("文件路径无效.");
			return combined;
		}
		/// <summary>
		/// Same flow as UploadFile, but chunks go under the user's document directory and the final
		/// chunk yields a record saved through CreateDmsFile; earlier chunks create nothing.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.Insert)]
		[UnitOfWork]
		public void UploadDmsFile()
		{
			DmsFileEntity dmsFile = null;
			IFormFileCollection formFiles = httpContextAccessor.HttpContext.Request.Form.Files;
			DateTime start = DateTime.Now;
			if (formFiles.Any())
			{
				foreach (var file in formFiles)
				{
					string folderName = null;
					if (httpContextAccessor.HttpContext.Request.Headers.ContainsKey("FilePath"))
						folderName = httpContextAccessor.HttpContext.Request.Headers["FilePath"].ToString();
					dmsFile = PackUploadDmsFile(file, folderName);
					break;
				}
			}
			if (dmsFile != null)
			{
				CreateDmsFile(dmsFile);
			}
		}
		/// <summary>
		/// Writes one chunk for the current user and, on the final chunk, assembles the backup
		/// copy, makes an image thumbnail or queues video processing, and returns a filled but
		/// unsaved file record; any other chunk, or one over the size limit, returns null.
		/// </summary>
		public DmsFileEntity PackUploadDmsFile(IFormFile file, string folderName)
		{
			var physicalfileDirectory = ServiceSettingsPolicy.GetDmsFileUploadDirectory(service);
			DmsFileEntity dmsFile = new DmsFileEntity();
			// OrgFileName comes from the form field name with spaces removed; CreateDmsFile copies
			// it to the upload row.
			dmsFile.OrgFileName = file.Name.Replace(" ", "");
			dmsFile.FilePath = folderName;
			string extension = Path.GetExtension(file.Name.Replace(" ", "")).ToLower();
			if (string.IsNullOrEmpty(extension))
				extension = "ext";
			// Files are kept per user and per extension, for example uploadDir/u1/mp4.
			string physicalPath = Path.Combine(service.UserId, extension.Replace(".", ""), "");
			string uploadDirectory = CombineInside(physicalfileDirectory, physicalPath);
			if (!Directory.Exists(uploadDirectory))
			{
				Directory.CreateDirectory(uploadDirectory);
			}
			long fileSize = file.Length;
			if (fileSize > 1024 * 1024 * 100 * 1)
			{
				return null;
			}
			string fullPath = CombineInside(uploadDirectory, file.FileName);
			if (File.Exists(fullPath))
				File.Delete(fullPath);
			using (FileStream fs = File.Create(fullPath))
			{
				file.CopyTo(fs);
				fs.Flush();
			}
			var fileNames = file.FileName.Split('-');
			if (fileNames[fileNames.Length - 2] != fileNames[fileNames.Length - 1].Split('.')[0])
			{
				dmsFile = null;
				return null;
			}
			// OrderKey is the final chunk's name, e.g. clip-3-3.mp4; thumbnails, URLs, the file
			// type and download paths are derived from it later.
			dmsFile.OrderKey = file.FileName;
			if (fileNames[fileNames.Length - 1].Split('.')[0] == "1")
			{
				dmsFile.OrderKey = file.FileName;
				dmsFile.FileName = file.FileName; ;
				// Integer division gives whole kilobytes: 5,000 bytes becomes 4.
				dmsFile.FileSize = Convert.ToInt32(fileSize / 1024);
				string backupfileDirectory = ServiceSettingsPolicy.GetDmsFileBackupDirectory(service);
				string backupDirectory = CombineInside(backupfileDirectory, physicalPath);
				string backupName = CombineInside(backupDirectory, dmsFile.FileName);
				if (!Directory.Exists(backupDirectory))
				{
					Directory.CreateDirectory(backupDirectory);
				}
				if (File.Exists(backupName))
					File.Delete(backupName);
				File.Copy(fullPath, backupName, true);
				// Images are thumbnailed from the upload copy; videos get a snapshot and a queued
				// transcode from the backup copy, with the snapshot path made by replacing the
				// extension in the backup path with .jpg.
				if (FileTypePolicy.GetType(extension.ToLower()) == "P")
				{
					ImageToScare(fullPath, dmsFile);
				}
				else if (FileTypePolicy.GetType(extension.ToLower()) == "V")
				{
					TsToM3u8(dmsFile.OrderKey, backupName, backupName.Replace(extension, ".jpg"), 6);
				}
			}
			else
			{
				List<string> chunkPaths = new List<string>();
				// Same chunk-name rebuild as in PackUploadFile.
				for (int index = 1; index <= Convert.ToInt32(fileNames[fileNames.Length - 1].Split('.')[0]); index++)
				{
					fileNames[fileNames.Length - 2] = index.ToString();
					string fileName = fileNames.ToDelimiteredList('-');
					chunkPaths.Add(CombineInside(uploadDirectory, fileName));
				}
				// FileName is the final chunk's name, which is also the name of the assembled
				// backup file.
				dmsFile.FileName = Path.GetFileName(fullPath); ;
				string backupfileDirectory = ServiceSettingsPolicy.GetDmsFileBackupDirectory(service);
				string backupDirectory = CombineInside(backupfileDirectory, physicalPath);
				string backupName = CombineInside(backupDirectory, dmsFile.FileName);
				if (!Directory.Exists(backupDirectory))
				{
					Directory.CreateDirectory(backupDirectory);
				}
				if (File.Exists(backupName))
					File.Delete(backupName);
				using (FileStream fileStream = File.Create(backupName))
				{
					foreach (var chunkPath in chunkPaths)
					{
						var chunk = File.ReadAllBytes(chunkPath);
						fileStream.Write(chunk, 0, chunk.Length);
						// FileSize first sums the chunk lengths in bytes and is converted to
						// kilobytes once all chunks are written.
						dmsFile.FileSize += chunk.Length;
					}
					dmsFile.FileSize = Convert.ToInt32(dmsFile.FileSize / 1024);
				}
				// The type here is taken from the backup path, while the single-chunk branch uses
				// the extension from the form field name.
				if (FileTypePolicy.GetType(backupName.ToLower()) == "P")
				{
					ImageToScare(backupName, dmsFile);
				}
				else if (FileTypePolicy.GetType(backupName.ToLower()) == "V")
				{
					// For videos the chunk files are deleted once assembled; image chunks stay in
					// the upload directory.
					foreach (var chunkPath in chunkPaths)
					{
						if (File.Exists(chunkPath)) File.Delete(chunkPath);
					}
					string thumbnailName = backupName.Replace(extension, ".jpg");
					TsToM3u8(dmsFile.OrderKey, backupName, thumbnailName, 6);
				}
			}
			return dmsFile;
		}
        /// <summary>
        /// Returns the playback URL for the user's own record, passing its TranscodeIndc to
        /// PackSourceVideoUrl.
        /// </summary>
        [PermissionOperate("DmsFile", Operate.View)]
        public string FindM3u8Path(long fileId)
        {
			var data = repository.DetachedEntities.Where(x => x.FileId == fileId && x.CreatedBy == service.UserId).FirstOrDefault();
			return FileTypePolicy.PackSourceVideoUrl(service, data.CreatedBy, data.OrderKey, data.TranscodeIndc);
		}
		/// <summary>
		/// Passes "N" in place of the record's TranscodeIndc.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.View)]
		public string FindSourceVideoPath(long fileId)
        {
			var data = repository.DetachedEntities.Where(x => x.FileId == fileId && x.CreatedBy == service.UserId).FirstOrDefault();
			return FileTypePolicy.PackSourceVideoUrl(service, data.CreatedBy, data.OrderKey, "N");
		}
		/// <summary>
		/// Same as FindM3u8Path for a delete-log entry of the current user.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.View)]
		public string FindDeleteLogM3u8Path(long fileId)
        {
			var repository1 = repository.GetRepository<IRepository<DmsFileDeleteLogEntity>>();
			var data = repository1.DetachedEntities.Where(x => x.FileId == fileId && x.CreatedBy == service.UserId).FirstOrDefault();
			return FileTypePolicy.PackSourceVideoUrl(service, data.CreatedBy, data.OrderKey, data.TranscodeIndc);
		}
		private string PackParameters(DmsFileEntity dmsFile)
		{
			List<string> requestLines = new List<string>();

			requestLines.Add("task:ImageSharpTask");
			requestLines.Add("uid:" + service.UserId);
			requestLines.Add("file_size:" + dmsFile.FileSize.ToString());
			requestLines.Add("file_name:" + dmsFile.FileName);
			requestLines.Add("order_key:" + dmsFile.OrderKey);
			return requestLines.ToArray().ToDelimiteredList(' ');

		}
		/// <summary>
		/// Runs the snapshot command right away, then queues the segmenting command as a schedule
		/// task instead of running it; documentId is the OrderKey and names the playlist, and its
		/// callers pass the snapshot path as m3u8Url.
		/// </summary>
		public void TsToM3u8(string documentId, string mp4Url, string m3u8Url, int videoLength = 6)
		{
			// The "Ffmpeg:Pictrue" setting is formatted with {0} as the source and {1} as the
			// snapshot path.
			var call = FormatArguments(service.Configuration["Ffmpeg:Pictrue"], mp4Url, m3u8Url);
			try
			{
				// A failure of the snapshot step is logged and does not stop the task from being
				// queued.
				RunMyProcess(service.Configuration["Ffmpeg:Path"], call);
			}
			catch (Exception ex)
			{
				FileLog fileLog = new FileLog(service.Configuration);
				fileLog.WriteToFile(ex.Message);
			}
			var backupfileDirectory = ServiceSettingsPolicy.GetDmsFileBackupDirectory(service);
			var extension = "m3u8";
			var physicalPath= Path.Combine(service.UserId, extension.Replace(".", ""), "");
			var orgExtension = Path.GetExtension(documentId);
			// The playlist goes to backupDir/user/m3u8 with the extension swapped, so clip-3-3.mp4
			// becomes clip-3-3.m3u8; documentId needs an extension, since string.Replace throws on
			// an empty search string.
			var m3u8Path = Path.Combine(backupfileDirectory, physicalPath, documentId.Replace(orgExtension, ".m3u8"));
			var folder = Path.GetDirectoryName(m3u8Path);
			if (!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}
			// In "Ffmpeg:Arguments", {0} is the source, {1} the segment length and {2} the
			// playlist path.
			call = FormatArguments(service.Configuration["Ffmpeg:Arguments"], mp4Url, videoLength, m3u8Path);
			var repository1 = repository.GetRepository<IRepository<SecurityScheduleTaskQueueEntity>>();
			SecurityScheduleTaskQueueEntity scheduleTask = new SecurityScheduleTaskQueueEntity();
			scheduleTask.DocumentId = documentId;

			// TaskId holds the executable path and TaskParam the formatted arguments, while
			// DocumentId ties the task to the file's OrderKey.
			scheduleTask.TaskId = service.Configuration["Ffmpeg:Path"];
			scheduleTask.TaskParam = call;
			repository1.InsertNow(scheduleTask);

		}
		// Each space-separated word of the setting is formatted alone and passed as one argument,
		// so a path with spaces or quotes stays one argument.
		private static string FormatArguments(string format, params object[] values)
		{
			// Quotes around a word are trimmed before formatting, since ArgumentsBuilder adds its
			// own quoting; "-i {0}" with clip a.mp4 gives -i and "clip a.mp4". A placeholder
			// beyond the given values, or a stray brace, makes string.Format throw.
			return new CliWrap.Builders.ArgumentsBuilder().Add(format.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(x => string.Format(x.Trim('"'), values))).Build();
		}

		/// <summary>
		/// Saves a preview of an image under scaleDir/user/extension/OrderKey, scaled so its long
		/// side is 932 pixels with a centred crop when the scaled width exceeds the limit, and
		/// records the orientation on dmsFile.
		/// </summary>
		public void ImageToScare(string fullName, DmsFileEntity dmsFile)
		{
			//创建缩略图
			string extension = Path.GetExtension(fullName).ToLower();
			if (string.IsNullOrEmpty(extension))
				extension = "ext";
			string fileDirectory = Path.Combine(service.UserId, extension.Replace(".", ""), "");
			string scaledImageName = Path.Combine(ServiceSettingsPolicy.GetDmsFileScaleDirectory(service), fileDirectory, dmsFile.OrderKey);
			if (!Directory.Exists(Path.GetDirectoryName(scaledImageName)))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(scaledImageName));
			}
			using (var image = SixLabors.ImageSharp.Image.Load(fullName))
			{
				// An image at most 932 pixels on both sides, or a square one, is saved unscaled
				// and LandscapeIndc is left unset.
				decimal ratio = 1;
				// Landscape case: for 1864×1000 the ratio is 2 and the image becomes 932×500; the
				// crop to 932×430 runs only if the scaled width still exceeds 932.
				if (image.Width > 932 && image.Width > image.Height)
				{
					if (dmsFile != null)
					{
						dmsFile.LandscapeIndc = "Y";
					}
					ratio = (decimal)image.Width / 932;
					var width = Convert.ToInt32(image.Width / ratio);
					var height = Convert.ToInt32(image.Height / ratio);
					image.Mutate(x => x.Resize(width, height, KnownResamplers.Lanczos3));
					if (width>932)
						image.Mutate(a => a.Crop(new SixLabors.ImageSharp.Rectangle((width - 932) / 2,0, 932, 430)));
				}
				else if (image.Height > 932 && image.Height > image.Width)
				{
					if (dmsFile != null)
					{
						dmsFile.LandscapeIndc = "N";
					}
					// Portrait case: for 1000×1864 the ratio is 2, giving 500×932, and since 500 >
					// 430 a 430×932 window starting at x = 35 is kept.
					ratio = (decimal)image.Height / 932;
					var width = Convert.ToInt32(image.Width / ratio);
					var height = Convert.ToInt32(image.Height / ratio);
					image.Mutate(x => x.Resize(width, height, KnownResamplers.Lanczos3));
					if (width > 430)
						image.Mutate(a => a.Crop(new SixLabors.ImageSharp.Rectangle((width - 430 )/2,0, 430, 932)));
				}
				// The save path ends in OrderKey, so ImageSharp picks the output format from that
				// name's extension.
				image.Save(scaledImageName);//缩小的存储路径
			}
		}
		/// <summary>
		/// Logs the command, skips running when no executable is configured, and starts the process
		/// without waiting for it to finish; an exception thrown here is logged and rethrown as
		/// ValidatedException.
		/// </summary>
		public void RunMyProcess(string exePath, string Parameters)
		{
			FileLog fileLog = new FileLog(service.Configuration);
			try
			{
				fileLog.WriteToFile(exePath + Parameters);
				if (string.IsNullOrEmpty(exePath))
					return;
				CliWrap.Cli.Wrap(exePath)
								.WithArguments(Parameters)
								.ExecuteAsync();
			}
			catch (Exception ex)
			{
				fileLog.WriteToFile(ex.Message);
				throw new ValidatedException(ex.Message);
			}
		}


		/// <summary>
		/// Saves a file record for an uploaded or supplied file: the parent is FilePath or the
		/// user's root folder, created on first use, and an upload row and a parent link are
		/// written with it before the inserted record is returned.
		/// </summary>
		public DmsFileEntity CreateDmsFile(DmsFileEntity dmsFile)
		{
			var repository1 = repository.GetRepository<IRepository<DmsFolderEntity>>();
			var sequence = service.ServiceProvider.GetService<ISecurityGeneratorNumberService>();
			DmsFolderEntity folder = null;
			string parentFolderName = dmsFile.FilePath;
			if (string.IsNullOrEmpty(dmsFile.FilePath))
			{
				folder = repository1.DetachedEntities.Where(x => x.FolderLocalName == service.UserId).FirstOrDefault();
				if (folder == null)
				{
					folder = new DmsFolderEntity();
					folder.FolderName = sequence.GetNo("DMS_FOLDER", "FOLDER_NAME", null, "N", "00000000");
					folder.FolderLocalName = service.UserId;
					repository1.InsertNow(folder);
				}
				parentFolderName = folder.FolderName;
			}
			var upload = new DmsFileUploadEntity();
			upload.FileCategory = "MASTER";
			// The generated upload name doubles as the record's FileName, so it is the son key in
			// the folder link and the key Delete uses for clean-up.
			upload.UploadName = sequence.GetNo("UPLOAD_DMS_FILE", "UPLOAD_NAME", "FL", "N", "00000000");
			upload.OrgFileName = dmsFile.OrgFileName;
			var dmsFileNew = new DmsFileEntity();
			// OrderKey keeps the on-disk name from the upload and also decides FileType.
			dmsFileNew.OrderKey = dmsFile.OrderKey;
			dmsFileNew.FileName = upload.UploadName;
			dmsFileNew.FileType = FileTypePolicy.GetType(dmsFileNew.OrderKey);
			// The record's display name comes from dmsFile.FileName, while the upload row takes
			// dmsFile.OrgFileName.
			dmsFileNew.OrgFileName = dmsFile.FileName;
			dmsFileNew.FileSize = dmsFile.FileSize;
			dmsFileNew.LandscapeIndc = dmsFile.LandscapeIndc;
			dmsFileNew.AllowDeleteIndc = dmsFileNew.AllowRenameIndc = "Y";
			dmsFileNew.IsDirectoryIndc = "N";
			dmsFileNew.FilePath = parentFolderName;
			dmsFileNew.OwerId = service.UserId;
			dmsFileNew.IsLinkIndc = "N";
			// The record is inserted first so that its FileId can be copied to the upload row.
			repository.InsertNow(dmsFileNew);
			var repository2 = repository.GetRepository<IRepository<DmsFileUploadEntity>>();
			upload.FileId = dmsFileNew.FileId;
			repository2.InsertNow(upload);
			var folderMap = new DmsFolderMapEntity();
			var repository3 = repository.GetRepository<IRepository<DmsFolderMapEntity>>();
			folderMap.FolderNameParent = parentFolderName;
			folderMap.FolderNameSon = dmsFileNew.FileName;
			repository3.InsertNow(folderMap);
			return dmsFileNew;
		}
		/// <summary>
		/// Streams a file of the current user as a download named after the upload row's display
		/// name, the name that renaming changes.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.View)]
		public object DownloadFile(long fileId)
		{
			var dmsFile = repository.DetachedEntities.Where(x => x.FileId == fileId && x.CreatedBy == service.UserId).FirstOrDefault();
			if (dmsFile == null)
				throw new ValidatedException("文件不存在.");
			string extension = Path.GetExtension(dmsFile.OrderKey);
			string physicalPath = FileTypePolicy.PackFilePath(service, dmsFile.CreatedBy, dmsFile.OrderKey);
			var repository1 = repository.GetRepository<IRepository<DmsFileUploadEntity>>();
			var uploadFile = repository1.DetachedEntities.Where(x => x.FileId == fileId).FirstOrDefault();
			// Both the upload row and the file on disk must exist; if either is missing,
			// ValidatedException is raised.
			if (uploadFile == null || !File.Exists(physicalPath))
				throw new ValidatedException("文件不存在.");
			var fileStream = File.OpenRead(physicalPath);

			string contentType = "application/octet-stream";
			// The content type follows OrderKey's extension, case-insensitively; unlisted or empty
			// extensions keep application/octet-stream, and images and videos get wildcard types.
			switch (extension.Replace(".", "").ToLower())
			{
				case "xls":
				case "xlt":
				case "xla":
					contentType = "application/vnd.ms-excel";
					break;
				case "xlsx":
				case "xltx":
					contentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
					break;
				case "doc":
					contentType = "application/msword";
					break;
				case "docx":
					contentType = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
					break;
				case "txt":
					contentType = "text/plain";
					break;
				case "png":
				case "jpg":
				case "jpeg":
				case "gif":
					contentType = "image/*";
					break;
				case "mp4":
				case "mpg":
				case "mpeg":
				case "avi":
					contentType = "video/*";
					break;
				case "pdf":
					contentType = "application/pdf";
					break;
			}
			// FileStreamResult takes over the open stream and disposes it after the response is
			// written.
			return new FileStreamResult(fileStream, contentType)
			{
				FileDownloadName = uploadFile.OrgFileName
			};
		}
		/// <summary>
		/// Streams the thumbnail ImageToScare saved for dmsFile.OrderKey in the current user's
		/// folder; no record is looked up, and CombineInside keeps the caller-supplied OrderKey
		/// inside the scale directory.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.View)]
		public object DownloadFilePreview(DmsFileEntity dmsFile)
		{
			var scaleDirectory = ServiceSettingsPolicy.GetDmsFileScaleDirectory(service);
			string extension = Path.GetExtension(dmsFile.OrderKey);
			string fileDirectory = Path.Combine(service.UserId, extension.Replace(".", ""), "");
			string physicalPath = CombineInside(scaleDirectory, Path.Combine(fileDirectory, dmsFile.OrderKey));
			if (!File.Exists(physicalPath))
				throw new ValidatedException("文件不存在.");
			var fileStream = File.OpenRead(physicalPath);

			string contentType = "application/octet-stream";

			return new FileStreamResult(fileStream, contentType)
			{
				FileDownloadName = dmsFile.OrderKey
			};
		}
		/// <summary>
		/// Streams a chunk or single-part upload where PackUploadDmsFile wrote it, at
		/// uploadDir/user/extension/fileName.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.View)]
		public object DownloadFileCombine(string fileName)
		{
			var physicalfileDirectory = ServiceSettingsPolicy.GetDmsFileUploadDirectory(service);
			string extension = Path.GetExtension(fileName);
			string fileDirectory = Path.Combine(service.UserId, extension.Replace(".", ""), "");
			// Only fileName passes through CombineInside; the user and extension folders are
			// joined beforehand.
			string physicalPath = CombineInside(Path.Combine(physicalfileDirectory, fileDirectory), fileName);
			if (!File.Exists(physicalPath))
				throw new ValidatedException("文件不存在.");
			var fileStream = File.OpenRead(physicalPath);

			string contentType = "application/octet-stream";

			return new FileStreamResult(fileStream, contentType)
			{
				FileDownloadName = fileName
			};
		}
		#endregion
		#region 家庭网盘
		/// <summary>
		/// Lists the families in which the current user has a valid membership, binding each option
		/// to the family name.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.View)]
		public SelectOption[] FindFamilyDmsFolders()
		{
			var repository1 = repository.GetRepository<IRepository<FamilyGroupManagerUserViewEntity>>();
			var memberships = repository1.DetachedEntities.Where(x => x.UserName == service.UserId && x.ValidIndc == "Y").ToArray();
			List<SelectOption> options = new List<SelectOption>();
			if (memberships == null || memberships.Length == 0)
				return options.ToArray();
			SelectOption option = null;
			foreach (var membership in memberships)
			{
				option = new SelectOption();
				option.BindValue = membership.FamilyName;
				option.DisplayName = membership.FamilyLocalName;
				options.Add(option);
			}
			return options.ToArray();
		}

		/// <summary>
		/// Lists a valid family as the first option, followed by its top-level group folders, those
		/// with an empty FilePath; an empty or unknown family gives an empty list.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.View)]
		public SelectOption[] FindFamilyDmsFoldersByFamilyName(string familyName)
		{
			List<SelectOption> options = new List<SelectOption>();
			if (string.IsNullOrEmpty(familyName))
				return options.ToArray();
			SelectOption option = null;
			var repository1 = repository.GetRepository<IRepository<FamilyGroupEntity>>();
			var family = repository1.DetachedEntities.Where(x => x.FamilyName == familyName && x.ValidIndc == "Y").FirstOrDefault();
			if (family == null)
				return options.ToArray();
			option = new SelectOption();
			option.BindValue = family.FamilyName;
			option.DisplayName = family.FamilyLocalName;
			options.Add(option);
			var repository2 = repository.GetRepository<IRepository<FamilyGroupFolderEntity>>();
			var familyFolders = repository2.DetachedEntities.Where(x => x.FamilyName == familyName && string.IsNullOrEmpty(x.FilePath)).ToArray();
			if (familyFolders == null || familyFolders.Length == 0)
				return options.ToArray();

			foreach (var childFolder in familyFolders)
			{
				option = new SelectOption();
				option.BindValue = childFolder.FolderName;
				option.DisplayName = childFolder.FolderLocalName;
				options.Add(option);
			}
			return options.ToArray();
		}

		/// <summary>
		/// Counts the links whose parent is folderName, that is its direct children; an unknown
		/// name also gives 0.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.View)]
		public int FindDmsFolderMapByFolderName(string folderName)
		{
			var repository1 = repository.GetRepository<IRepository<DmsFolderMapEntity>>();
			return repository1.DetachedEntities.Where(x => x.FolderNameParent == folderName).Count();
		}
		/// <summary>
		/// Returns the parent of folderName from its link, or an empty string when it has none;
		/// with several links the first one found wins.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.View)]
		public string FindFolderNameParentByFolderName(string folderName)
		{
			var repository1 = repository.GetRepository<IRepository<DmsFolderMapEntity>>();
			if (repository1.DetachedEntities.Where(x => x.FolderNameSon == folderName).Count() == 0)
				return string.Empty;
			return repository1.DetachedEntities.Where(x => x.FolderNameSon == folderName).FirstOrDefault().FolderNameParent;
		}

		/// <summary>
		/// Inserts the given group folder rows, skipping any that already exist with the same
		/// folder name, family and FilePath; only FolderName, FamilyName, TopFolderName,
		/// FolderLocalName and FilePath are copied from each input.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.Insert)]
		public void CreateFamilyGroupFolder(FamilyGroupFolderEntity[] familyGroupFolder)
		{
			var repository1 = repository.GetRepository<IRepository<FamilyGroupFolderEntity>>();
			FamilyGroupFolderEntity folder = null;
			foreach (var item in familyGroupFolder)
			{
				folder = repository1.DetachedEntities.Where(x => x.FolderName == item.FolderName && x.FamilyName == item.FamilyName && x.FilePath == item.FilePath).FirstOrDefault();
				if (folder != null)
				{
					continue;
				}
				folder = new FamilyGroupFolderEntity();
				folder.FolderName = item.FolderName;
				folder.FamilyName = item.FamilyName;
				folder.TopFolderName = item.TopFolderName;
				folder.FolderLocalName = item.FolderLocalName;
				folder.FilePath = item.FilePath;
				repository1.InsertNow(folder);
			}
		}
		/// <summary>
		/// Deletes the given group folder rows, each only when the current user holds a permission
		/// on that folder's top folder in the same family.
		/// </summary>
		[PermissionOperate("DmsFile", Operate.Remove)]
		public void DeleteFamilyGroupFolder(FamilyGroupFolderEntity[] familyGroupFolder)
		{
			var repository1 = repository.GetRepository<IRepository<FamilyGroupFolderEntity>>();
			var repository2 = repository.GetRepository<IRepository<FamilyGroupPermissionEntity>>();
			FamilyGroupFolderEntity folder;
			FamilyGroupPermissionEntity familyGroupPermission;
			foreach (var item in familyGroupFolder)
			{
				// An empty FilePath is searched as null, so input with "" or null matches rows
				// stored with a null path.
				folder = repository1.DetachedEntities.Where(x => x.FolderName == item.FolderName && x.FamilyName == item.FamilyName && x.FilePath == (string.IsNullOrEmpty(item.FilePath) ? null : item.FilePath)).FirstOrDefault();
				if (folder == null)
				{
					continue;
				}
				familyGroupPermission = repository2.DetachedEntities.Where(x => x.FamilyName == folder.FamilyName && x.FolderName == folder.TopFolderName && x.UserName == service.UserId).FirstOrDefault();
				// The first folder without permission throws, after the folders before it in the
				// array have already been passed to DeleteNow.
				if (familyGroupPermission == null)
					throw new ValidatedException("你没有权限删除.");
				repository1.DeleteNow(folder);
			}
		}
		#endregion
	}
}
