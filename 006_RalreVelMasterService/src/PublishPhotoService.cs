/*
 * Serves publish-photo records, each a header row owned by a user with ordered photo detail rows
 * and links to family groups, all reached through repositories taken from the injected application
 * service. Reads limit rows to the caller's own records or open ones; FindByKey also admits valid
 * managers of a linked family group. Photo file names are rewritten into URL paths before they are
 * returned. Insert and Update run under UnitOfWork: they validate, clear the caller's other
 * defaults, save the header and sync family-group links (Update also syncs details), then reload
 * through FindByKey. Photo details are added separately from stored files, with download paths
 * built from configuration.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;
using System.Diagnostics;

using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Security.Service;
using RalreVel.Core.Report;
using RalreVel.Core.Service;
using RalreVel.Master.Service;
using RalreVel.Master.Data;
using RalreVel.Master.SearchCriteria;
using RalreVel.Master.Entity;
using RalreVel.Security.Utility;
using RalreVel.Security.Policy;
using CliWrap.Buffered;

namespace RalreVel.Master.Service
{
    public class PublishPhotoService : IPublishPhotoService
    {
        private readonly IApplicationService service;
        /// <summary>
        /// Header repository set once in the constructor; the detail, family-group, manager and
        /// file repositories are all obtained from it with GetRepository.
        /// </summary>
        private IRepository<PublishPhotoEntity> repository;

        public PublishPhotoService(IApplicationService service)
        {
            this.service = service;
            this.repository = service.GetRepository<IRepository<PublishPhotoEntity>>();
        }

        /// <summary>
        /// Loads one record by PublishName with its family groups and details. An empty key or
        /// unknown name returns an empty PublishPhotoData. Access is granted to the owner, to
        /// anyone when OpenIndc passes YesNoPolicy.IsYes, or else to a manager with ValidIndc "Y"
        /// of a linked family group.
        /// </summary>
        [PermissionOperate("PublishPhoto", Operate.Get)]
        public PublishPhotoData FindByKey(string key)
        {
            const string NOT_ALLOW = "没有权限.";

            PublishPhotoData data = new PublishPhotoData();
            if (String.IsNullOrEmpty(key)) return data;

            var publish = repository.DetachedEntities.Where(x => x.PublishName == key).FirstOrDefault();
            if (publish == null) return data;

            var pfRepository = repository.GetRepository<IRepository<PublishPhotoFamilyGroupEntity>>();
            var fgRepository = repository.GetRepository<IRepository<FamilyGroupEntity>>();
            // Joins link rows to family groups on FamilyName, so each item carries group fields
            // plus the link's audit columns; the link's CreatedBy is what
            // SavePublishPhotoFamilyGroup uses to tell stored links from new ones.
            var detailFamilyGroups = from e in pfRepository.DetachedEntities
                                     join fg in fgRepository.DetachedEntities on e.FamilyName equals fg.FamilyName
                                     where e.PublishName == key
                                     select new PublishPhotoFamilyGroupDisplayData(fg)
                                     {
                                         CreatedBy = e.CreatedBy,
                                         CreatedDatetime = e.CreatedDatetime,
                                         UpdatedBy = e.UpdatedBy,
                                         UpdatedDatetime = e.UpdatedDatetime,
                                         PublishName = e.PublishName
                                     };
            data.FamilyGroups = detailFamilyGroups.ToArray();
            // A non-owner on a record that is not open and has no linked groups has no way in, so
            // the call is refused without querying managers.
            if (publish.OwnerName != service.UserId && !YesNoPolicy.IsYes(publish.OpenIndc) && data.FamilyGroups.Length == 0)
            {
                throw new ValidatedException(NOT_ALLOW);
            }
            if (publish.OwnerName != service.UserId && !YesNoPolicy.IsYes(publish.OpenIndc) && data.FamilyGroups.Length != 0)
            {
                var familyGroupManagerRepository = repository.GetRepository<IRepository<FamilyGroupManagerEntity>>();
                // Only the caller's own manager rows are counted, so managing any one linked group
                // is enough. For example, links to groups A and B and a valid manager row for B
                // pass.
                var managers = familyGroupManagerRepository.DetachedEntities.Where(e => e.UserName == service.UserId && e.ValidIndc == "Y" &&
                                                                  data.FamilyGroups.Select(x => x.FamilyName).Contains(e.FamilyName)).Select(e => e.UserName);
                if (managers.Count() == 0) throw new ValidatedException(NOT_ALLOW);
            }

            data.PublishPhoto = publish;

            var detailRepository = repository.GetRepository<IRepository<PublishPhotoDetailEntity>>();
            // Details come back in OrderBy order, the 1..n sequence written by
            // SavePublishPhotoDetails.
            data.Details = detailRepository.DetachedEntities.Where(x => x.PublishName == publish.PublishName)
                                                            .OrderBy(x=>x.OrderBy)
                                                            .ToArray();
            bool isAttached = Debugger.IsAttached;
            if (data.Details != null || data.Details.Length!=0)
            {
                foreach(var d in data.Details)
                {
                    // Every stored path goes through PackImageFileName; unlike the detail lookups
                    // below, names starting with "http" are not skipped here.
                    d.FileName = PackImageFileName(isAttached, d.FileName);
                }
            }
            return data;
        }

        /// <summary>
        /// Backslashes become forward slashes, and the configured ApplicationUrl is prefixed only
        /// while a debugger is attached. For example, "\photos\a.jpg" gives "/photos/a.jpg" without
        /// a debugger; a null name yields just the prefix or an empty string.
        /// </summary>
        private string? PackImageFileName(bool isAttached, string? fileName)
        {
            return (isAttached ? service.Configuration["ApplicationUrl"] : "") + fileName?.Replace("\\", "/");
        }

        /// <summary>
        /// Pages through records with a SQL string built from the criteria filter, the limit and
        /// page values and the order field.
        /// </summary>
        [PermissionOperate("PublishPhoto", Operate.Get)]
        public PublishPhotoResultData FindBySearchCriteria(PublishPhotoSearchCriteria criteria)
        {

            var searchResult = new PublishPhotoResultData();

            PublishPhotoEntity[] entities = null;
            long total = 0;
            string whereClause = null;

            if (criteria.Filter != null && criteria.Filter.Length != 0)
            {
                whereClause = SearchFilter.ComposeWhereClause(criteria.Filter);
            }
            // Single quotes in the user id are doubled because the id is placed inside SQL string
            // literals.
            var userId = this.service.UserId?.Replace("'", "''");
            // Limits rows to the caller's own or open records; with IsModal, open_indc is compared
            // to the user id instead of "Y". The clause is appended to the composed filter, or to
            // null when there is no filter.
            whereClause += $" and (owner_name ='{userId}' or open_indc ='{(criteria.IsModal == true ? userId : "Y")}') ";
            var publishPhotoEntity = PublishPhotoEntity.GetInstance(repository.GetDbContext().Database.ProviderName);
            var sql = publishPhotoEntity.GetSelectTopFrom(criteria.limit, criteria.page, criteria.orderby.StringToDbField(), criteria.orderbytag,  whereClause);
            string errorMessage = null;
            try
            {
                // A failing query is not rethrown: its message goes into ErrorMessage and Publishs
                // stays null.
                entities = repository.FromSql(sql).ToArray();
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }

            if (entities != null && entities.Length != 0)
            {
                // The count runs only when the page returned rows, so an empty or failed page
                // reports Total 0.
                sql = publishPhotoEntity.GetSelectCountFrom(whereClause);
                total = Convert.ToInt64(repository.ExecuteScalar(sql));
            }

            searchResult.Limit = criteria.limit;
            searchResult.Page = criteria.page;
            searchResult.Publishs = entities;
            searchResult.Total = total;
            searchResult.ErrorMessage = errorMessage;

            return searchResult;
        }

        /// <summary>
        /// Exports through DataToExcelHelper, passing the same owner-or-open row rule as the search
        /// as a predicate.
        /// </summary>
        [PermissionOperate("PublishPhoto", Operate.Export)]
        public object PrintBySearchCriteria(PublishPhotoSearchCriteria criteria)
        {
            return new DataToExcelHelper<PublishPhotoEntity>(service).Print(repository,
                PublishPhotoEntity.GetInstance(repository.GetDbContext().Database.ProviderName), criteria,
                rows => rows.Where(x => x.OwnerName == service.UserId || x.OpenIndc == (criteria.IsModal ? service.UserId : "Y")));
        }

        [PermissionOperate("PublishPhoto", Operate.Insert)]
        [UnitOfWork]
        public PublishPhotoData Insert(PublishPhotoData data)
        {
            // PublishLocalName must be unique across all records, not only the caller's; a match
            // stops the insert with a validation error.
            var entity = repository.DetachedEntities.Where(x => x.PublishLocalName == data.PublishPhoto.PublishLocalName).FirstOrDefault();
            if (entity != null)
            {
                throw new ValidatedException("[" + entity.PublishLocalName + "]已发布.");
            }

            Validate(data.PublishPhoto);

            if (data.PublishPhoto.DefaultIndc == "Y")
            {
                // Clears DefaultIndc on the caller's existing default records before the new
                // default is saved; null is passed because the new record has no PublishName yet.
                CancelDefaultIndc(null);
            }

            entity = new PublishPhotoEntity();
            data.PublishPhoto.Copy(entity);
            var numberService = service.ServiceProvider.GetService<ISecurityGeneratorNumberService>();
            // The key always comes from the number service and never from the input, and OwnerName
            // is always the caller.
            entity.PublishName = numberService.GetNo("PHOTO_PUBLISH", "PUBLISH_NAME", "PP", "Y", "yymmdd00000");
            entity.OwnerName = service.UserId;
            repository.InsertNow(entity);

            string publishName = entity.PublishName;
            var familyGroups = data.FamilyGroups;
            // Links are saved after InsertNow so they carry the generated PublishName; details are
            // not saved here and are added later through InsertPublishPhotoDetail.
            SavePublishPhotoFamilyGroup(publishName, familyGroups);

            // Returns the stored state reloaded through FindByKey, which also rewrites the file
            // names.
            return FindByKey(entity.PublishName);
        }
        /// <summary>
        /// Sets DefaultIndc to "N" on the caller's "Y" records, except the one whose PublishName
        /// equals the argument, and writes them in one UpdateNow only when any were found. Update
        /// passes the record's own PublishName, so that record is left alone.
        /// </summary>
        public void CancelDefaultIndc(string? publishLocalName)
        {
            var defaults = repository.DetachedEntities.Where(x => x.PublishName != publishLocalName && x.OwnerName == service.UserId && x.DefaultIndc == "Y").ToArray();
            foreach (var publish in defaults)
            {
                publish.DefaultIndc = "N";
            }
            if (defaults != null && defaults.Length != 0) repository.UpdateNow(defaults);
        }
        /// <summary>
        /// Checks the entity's string fields against the column schema stored for table
        /// publish_photo.
        /// </summary>
        private void Validate(PublishPhotoEntity publishPhoto)
        {
            var validateSchemas = service.ServiceProvider.GetRequiredService<ISysTableSchemaViewService>().FindByTableName("publish_photo");
            RalreVel.Security.Utility.ValidateHelper.ValidateString(publishPhoto, validateSchemas.ToArray());
        }

        [PermissionOperate("PublishPhoto", Operate.Update)]
        [UnitOfWork]
        public PublishPhotoData Update(PublishPhotoData data)
        {
            // Only the owner can update; another user's record and an unknown PublishName both
            // give the same not-found error.
            var entity = repository.DetachedEntities.Where(x => x.OwnerName == service.UserId && x.PublishName == data.PublishPhoto.PublishName).FirstOrDefault();
            if (entity == null)
            {
                throw new ValidatedException("记录不存在.");
            }
            RalreVel.Security.Utility.ValidateHelper.Validate(service, data.PublishPhoto, "publish_photo");

            if (data.PublishPhoto.DefaultIndc == "Y")
            {
                CancelDefaultIndc(data.PublishPhoto.PublishName);
            }

            // The stored row is replaced from a copy of the input rather than merged into the
            // loaded row, so every copied field comes from the caller; OwnerName is then reset to
            // the caller.
            entity = new PublishPhotoEntity();
            data.PublishPhoto.Copy(entity);
            entity.OwnerName = service.UserId;
            repository.UpdateNow(entity);

            // Details are synced first (renumbered, notes updated, missing ones deleted), then
            // family-group links, all inside the same unit of work.
            SavePublishPhotoDetails(entity.PublishName, data.Details);

            string publishName = entity.PublishName;
            var familyGroups = data.FamilyGroups;
            SavePublishPhotoFamilyGroup(publishName,familyGroups);


            return FindByKey(entity.PublishName);
        }

        /// <summary>
        /// Stored links whose FamilyName is absent from the incoming list are deleted, and incoming
        /// items with an empty CreatedBy are inserted as new. For example, stored {A, B} and
        /// incoming {B with CreatedBy, C without} delete A, keep B and insert C. A null or empty
        /// list deletes every link.
        /// </summary>
        private void SavePublishPhotoFamilyGroup(string publishName,PublishPhotoFamilyGroupEntity[] familyGroups)
        {
            var pfRepository = repository.GetRepository<IRepository<PublishPhotoFamilyGroupEntity>>();
            var existFamilyGroups = pfRepository.Entities.Where(x => x.PublishName == publishName).ToArray();
            if(existFamilyGroups!=null && existFamilyGroups.Length!=0)
            {
                foreach(var old in existFamilyGroups)
                {
                    if (familyGroups != null && familyGroups.Length != 0 && familyGroups.Where(x => x.FamilyName == old.FamilyName).Count() > 0) continue;

                    pfRepository.DeleteNow(old);
                }
            }
            if (familyGroups != null && familyGroups.Length != 0)
            {
                foreach(var fg in familyGroups)
                {
                    if (String.IsNullOrEmpty(fg.CreatedBy))
                        pfRepository.InsertNow(new PublishPhotoFamilyGroupEntity()
                        {
                            PublishName = publishName,
                            FamilyName = fg.FamilyName
                        });
                }
            }
        }
        /// <summary>
        /// Numbers incoming details 1..n by array position, copies OrderBy and Notice onto stored
        /// rows with a matching DetailId, and deletes stored rows not in the list. For example,
        /// incoming [D7, D3] sets D7 to 1 and D3 to 2. Incoming items with no stored match are not
        /// inserted here.
        /// </summary>
        private void SavePublishPhotoDetails(string publishName,PublishPhotoDetailEntity[] details)
        {
            if (details != null && details.Length != 0)
            {
                int i = 1;
                foreach(var e in details)
                {
                    e.OrderBy = i++;
                }
            }
            var detailRepository = repository.GetRepository<IRepository<PublishPhotoDetailEntity>>();
            var olds = detailRepository.Entities.Where(x => x.PublishName == publishName).ToArray();
            if (olds != null && olds.Length != 0)
            {
                foreach(var old in olds)
                {
                    if(details!=null && details.Length!=0 && details.Where(x=>x.DetailId == old.DetailId).Count()>0)
                    {
                        var data = details.Where(x => x.DetailId == old.DetailId).FirstOrDefault();
                        old.OrderBy = data.OrderBy;
                        old.Notice = data.Notice;
                        detailRepository.UpdateNow(old);
                        continue;
                    }
                    detailRepository.DeleteNow(old);
                }
            }
        }

        /// <summary>
        /// Removes an owned record, then its details and its family-group links; a non-owner gets
        /// the not-found error and nothing is deleted.
        /// </summary>
        [PermissionOperate("PublishPhoto", Operate.Delete)]
        [UnitOfWork]
        public void Delete(string key)
        {
            var entity = repository.DetachedEntities.Where(x => x.OwnerName == service.UserId && x.PublishName == key).FirstOrDefault();
            if (entity == null)
            {
                throw new ValidatedException("记录不存在.");
            }

            repository.DeleteNow(entity);

            var detailRepository = repository.GetRepository<IRepository<PublishPhotoDetailEntity>>();
            var details = detailRepository.Entities.Where(x => x.PublishName == key).ToArray();
            if (details != null && details.Length != 0)
            {
                foreach (var detail in details)
                {
                    detailRepository.DeleteNow(detail);
                }
            }

            var pfRepository = repository.GetRepository<IRepository<PublishPhotoFamilyGroupEntity>>();
            var familyGroups = pfRepository.Entities.Where(x => x.PublishName == key).ToArray();
            if(familyGroups!=null && familyGroups.Length!=0)
            {
                foreach(var familyGroup in familyGroups)
                {
                    pfRepository.DeleteNow(familyGroup);
                }
            }
        }

        /// <summary>
        /// Returns the ordered details of one of the caller's records. An empty name, a record
        /// owned by someone else or a record with no details gives an empty array rather than an
        /// error.
        /// </summary>
        [AllowAnonymous]
        public PublishPhotoDetailEntity[] FindPublishPhotoDetailByPublishName(string publishName)
        {
            var details = new List<PublishPhotoDetailEntity>();
            if (String.IsNullOrEmpty(publishName)) return details.ToArray();

            var publishPhoto = repository.DetachedEntities.Where(x => x.OwnerName == service.UserId && x.PublishName == publishName).FirstOrDefault();
            if (publishPhoto == null) return details.ToArray();


            var ppdRepository = repository.GetRepository<IRepository<PublishPhotoDetailEntity>>();
            var results = ppdRepository.DetachedEntities.Where(x => x.PublishName == publishName).OrderBy(x => x.OrderBy).ToArray();

            if (results == null || results.Length == 0) return details.ToArray();

            bool isAttached = Debugger.IsAttached;
            foreach (var result in results)
            {
                // Names starting with "http" in any case are kept as full URLs; all others go
                // through PackImageFileName.
                if (result.FileName.ToLower().StartsWith("http")) continue;
                result.FileName = PackImageFileName(isAttached, result.FileName);
            }
            return results;
        }

        /// <summary>
        /// Returns the details of the first caller record found with DefaultIndc "Y", or an empty
        /// array when there is none.
        /// </summary>
        [AllowAnonymous]
        public PublishPhotoDetailEntity[] FindPublishPhotoDetail()
        {
            var publishPhoto = repository.DetachedEntities.Where(x => x.OwnerName == service.UserId && x.DefaultIndc == "Y").FirstOrDefault();
            var details = new List<PublishPhotoDetailEntity>();
            if (publishPhoto == null) return details.ToArray();


            var ppdRepository = repository.GetRepository<IRepository<PublishPhotoDetailEntity>>();
            var results = ppdRepository.DetachedEntities.Where(x => x.PublishName == publishPhoto.PublishName).OrderBy(x => x.OrderBy).ToArray();

            if (results == null || results.Length == 0) return results;

            bool isAttached = System.Diagnostics.Debugger.IsAttached;
            foreach (var result in results)
            {
                if (result.FileName.ToLower().StartsWith("http")) continue;
                // Unlike PackImageFileName, backslashes are kept here; only the debugger-time
                // ApplicationUrl prefix is added.
                result.FileName = (isAttached ? service.Configuration["ApplicationUrl"] : "") + result.FileName;
            }
            return results;
        }

        /// <summary>
        /// Adds a stored file as a detail only if the caller owns both the file (by OwerId) and the
        /// record, and FileTypePolicy treats the file as a photo; any failed check returns
        /// silently.
        /// </summary>
        [PermissionOperate("PublishPhoto", Operate.Insert)]
        public void InsertPublishPhotoDetail(PublishData publishData)
        {
            var dmsFileRepository = repository.GetRepository<IRepository<DmsFileEntity>>();
            var dmsFile = dmsFileRepository.DetachedEntities.Where(x => x.FileId == publishData.FileId && x.OwerId == service.UserId).FirstOrDefault();
            if (dmsFile == null) return;
            if (!repository.DetachedEntities.Any(x => x.OwnerName == service.UserId && x.PublishName == publishData.PublishName)) return;

            if (!FileTypePolicy.IsPhoto(dmsFile.OrderKey)) return;

            InsertPublishPhotoDetail(dmsFile, publishData.PublishName);
        }

        /// <summary>
        /// Variant for files read through the family view. There is no file-ownership check, only
        /// record ownership, and the photo check is a case-insensitive substring test for .jpg,
        /// .png, .gif or .jpeg anywhere in OrderKey.
        /// </summary>
        [PermissionOperate("PublishPhoto", Operate.Insert)]
        public void InsertPublishPhotoDetailByFamilyGroup(PublishData publishData)
        {
            var dmsFileRepository = repository.GetRepository<IRepository<FamilyDmsFileViewEntity>>();
            var dmsFile = dmsFileRepository.DetachedEntities.Where(x => x.FileId == publishData.FileId).FirstOrDefault();
            if (dmsFile == null) return;
            if (!repository.DetachedEntities.Any(x => x.OwnerName == service.UserId && x.PublishName == publishData.PublishName)) return;

            if (!dmsFile.OrderKey.ToLower().Contains(".jpg") &&
                !dmsFile.OrderKey.ToLower().Contains(".png") &&
                !dmsFile.OrderKey.ToLower().Contains(".gif") &&
                !dmsFile.OrderKey.ToLower().Contains(".jpeg")) return;

            var entity = new DmsFileEntity();
            // The view row is copied into a DmsFileEntity so the shared private insert can be
            // reused.
            dmsFile.Copy(entity);

            InsertPublishPhotoDetail(entity, publishData.PublishName);
        }
        /// <summary>
        /// Builds the detail's web path from the request path, the backup directory relative to the
        /// physical root, the file creator and the extension without its dot, and skips names
        /// already in this record. For example, on a '/' platform, RequestPath "/files", a stripped
        /// backup directory "/backup", CreatedBy "u1" and OrderKey "a.jpg" give
        /// "/files/backup/u1/jpg/a.jpg".
        /// </summary>
        private void InsertPublishPhotoDetail(DmsFileEntity dmsFile,string publishName)
        {

            var detailRepository = repository.GetRepository<IRepository<PublishPhotoDetailEntity>>();
            var dmsDownloadPath = service.Configuration["FileServiceSettings:RequestPath"];
            var dmsPhysicalFileDirectory = service.Configuration["FileServiceSettings:PhysicalFileDirectory"];


            // Substring(1) drops the first character here and on the request path below, so the
            // parts join without a leading separator.
            var dmsBackupDirectory = FileTypePolicy.StripPhysicalRoot(ServiceSettingsPolicy.GetDmsFileBackupDirectory(service), dmsPhysicalFileDirectory).Substring(1);

            var extensionName = Path.GetExtension(dmsFile.OrderKey);

            var webPath = Path.Combine(dmsDownloadPath.Substring(1), dmsBackupDirectory, dmsFile.CreatedBy, extensionName.Replace(".", ""), "");

            // Separators are normalized to '/', and a single leading '/' is restored for the URL.
            var downloadPath = "/" + webPath.Replace(Path.DirectorySeparatorChar, '/');

            // Path.Combine joins with the platform separator, so on Windows this last join is a
            // backslash, which PackImageFileName turns into '/' when the name is read back.
            var fileName =Path.Combine(downloadPath, dmsFile.OrderKey);
            var exists = detailRepository.DetachedEntities.Where(x => x.PublishName == publishName).ToArray();
            // The same file added twice to one record is ignored.
            if (exists != null && exists.Where(x=>x.FileName ==fileName).Count()>0) return;

            var entity = new PublishPhotoDetailEntity();
            entity.PublishName = publishName;
            // The detail's owner comes from the file's OwerId, not from the caller.
            entity.OwnerName = dmsFile.OwerId;

            // A new detail goes after the current highest OrderBy; the first detail of a record
            // keeps the entity's default OrderBy.
            if(exists!=null && exists.Length!=0) entity.OrderBy = exists.Max(x => x.OrderBy) + 1;
            entity.FileName = fileName;

            detailRepository.InsertNow(entity);
        }
    }
}
