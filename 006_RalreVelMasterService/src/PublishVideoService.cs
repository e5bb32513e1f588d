/*
 * Manages a user's video publications. It reads a publication together with its ordered detail
 * items and linked family groups, searches and prints pages limited to owned or open records, and
 * inserts, updates and deletes while keeping the detail and family-group rows in step with the
 * parent. FindByKey is the single read path and enforces access. Insert and Update both end by
 * reloading through it, so callers get the same shape as a read. When a write marks a publication
 * as default, the flag is first cleared on the user's other publications. Detail items are added
 * one uploaded file at a time, with the title and author taken from the file name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.Report;
using RalreVel.Core.Service;
using PermissionId = RalreVel.Master.Policy.MasterPermissionPolicy;
using YesNo = RalreVel.Core.DatabaseAccessor.Entity.YesNoPolicy;
using RalreVel.Master.Entity;
using RalreVel.Master.Data;
using RalreVel.Master.SearchCriteria;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Master.Service;
using RalreVel.Core;
using RalreVel.Security.Utility;
using RalreVel.Security.Service;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;
using RalreVel.Security.Entity;
using System.Security.Principal;
using RalreVel.Security.Policy;
using Microsoft.Extensions.Configuration;
using System.IO;
using CliWrap;
using System.Security.Cryptography;
using SixLabors.ImageSharp.Processing;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Jpeg;

namespace RalreVel.Master.Service
{
    /// <summary>
    /// Every method shares one repository for publication rows and reaches sibling repositories
    /// through GetRepository for details, family-group links, managers and uploaded files.
    /// </summary>
    public class PublishVideoService : IPublishVideoService
    {
        private readonly IApplicationService service;
        private IRepository<PublishVideoEntity> repository;

        public PublishVideoService(IApplicationService service)
        {
            this.service = service;
            // Resolved once per service instance and reused by every method below.
            repository = service.GetRepository<IRepository<PublishVideoEntity>>();
        }

        [PermissionOperate(PermissionId.PublishVideo, Operate.Browse)]
        public PublishVideoData FindByKey(string key)
        {
            PublishVideoEntity publish;
            PublishVideoData data = new PublishVideoData();
            // An empty key or an unknown name yields an empty PublishVideoData, not null and not
            // an error.
            if (string.IsNullOrEmpty(key)) return data;
            publish = repository.DetachedEntities.Where(x =>x.PublishName == key).FirstOrDefault();
            if (publish == null) return data;

            // Link rows are joined to FamilyGroupEntity on FamilyName. The display object is built
            // from the group, and the audit fields and PublishName are copied from the link row.
            data.FamilyGroups = (from e in repository.GetRepository<IRepository<PublishVideoFamilyGroupEntity>>().DetachedEntities join fg in repository.GetRepository<IRepository<FamilyGroupEntity>>().DetachedEntities on e.FamilyName equals fg.FamilyName where e.PublishName ==key select new PublishVideoFamilyGroupDisplayData(fg){ CreatedBy = e.CreatedBy, CreatedDatetime= e.CreatedDatetime, UpdatedBy= e.UpdatedBy, UpdatedDatetime=e.UpdatedDatetime,PublishName= e.PublishName       }).ToArray();
            // A user who neither owns the publication nor sees it marked open is refused outright
            // when no family group is linked.
            if (publish.OwnerName != service.UserId && !YesNoPolicy.IsYes(publish.OpenIndc) && data.FamilyGroups.Length == 0)
            {
                throw new ValidatedException("没有权限.");
            }
            // With linked groups, a non-owner passes only as a valid manager (ValidIndc "Y") of at
            // least one of them. For example, with groups A and B linked and the user a valid
            // manager of B, the count is 1 and the read proceeds.
            if (publish.OwnerName != service.UserId && !YesNoPolicy.IsYes(publish.OpenIndc) && data.FamilyGroups.Length != 0) 
            {
                var result = repository.GetRepository<IRepository<FamilyGroupManagerEntity>>().DetachedEntities.Where(e => e.UserName == service.UserId && e.ValidIndc == "Y" && data.FamilyGroups.Select(x => x.FamilyName).Contains(e.FamilyName)).Select(e => e.UserName);
                if (result.Count() == 0) throw new ValidatedException("没有权限.");
            }

            // Assigned only after the access checks, so a refused caller never receives the
            // entity.
            data.PublishVideo = publish;

            IRepository<PublishVideoDetailEntity> repositoryPublishVideoDetail = repository.GetRepository<IRepository<PublishVideoDetailEntity>>();
            // OrderBy holds the position written by SavePublishVideoDetails or
            // InsertPublishVideoDetail.
            data.Details = repositoryPublishVideoDetail.DetachedEntities.Where(x => x.PublishName == publish.PublishName).OrderBy(x => x.OrderBy).Select(x => new PublishVideoDetailDisplayData(x)).ToArray();

            //格式化文件路径
            if (data.Details!=null && data.Details.Length!=0) 
            {
                var requestPath = service.Configuration["FileServiceSettings:RequestPath"];
                var physicalPath= service.Configuration["FileServiceSettings:PhysicalFileDirectory"];
                var requestDms = FileTypePolicy.StripPhysicalRoot(ServiceSettingsPolicy.GetDmsFileScaleDirectory(service), physicalPath);
                var dmsRepository = repository.GetRepository<IRepository<DmsFileEntity>>();
                foreach (var item in data.Details) 
                {
                    // Only items with a Url that FileTypePolicy classifies as "V" get formatted
                    // links. Other items keep FormattedPic and FormattedUrl unset.
                    if (string.IsNullOrEmpty(item.Url))  continue;
                    if (FileTypePolicy.GetType(item.Url) != "V") continue;

                    var requestDmsTemporary = FileTypePolicy.StripPhysicalRoot(ServiceSettingsPolicy.GetDmsFileUploadDirectory(service), physicalPath);
                     
                    // Both links are built from the item's creator and stored Url. The trailing
                    // "N" is passed through unchanged.
                    item.FormattedPic = FileTypePolicy.PackPicUrl(service, item.CreatedBy, item.Url);
                    item.FormattedUrl = FileTypePolicy.PackUrl(service, item.CreatedBy, item.Url, "N");
                }
            }

            return data;
        }

        [PermissionOperate(PermissionId.PublishVideo, Operate.Browse)]
        public PublishVideoResultData FindBySearchCriteria(PublishVideoSearchCriteria criteria)
        {
            PublishVideoResultData result = new PublishVideoResultData();
            Int64 totalRecord = 0;
            PublishVideoEntity[] datas = null;
            string whereClause = null;
            // Without a filter, whereClause stays null, and the += below appends to an empty
            // string.
            if (criteria.Filter != null && criteria.Filter.Length > 0)
            {
                whereClause = SearchFilter.ComposeWhereClause(criteria.Filter);
            }
            //非管理员或发布后,只能查看自己发布具有权限的节目
            var userId = service.UserId?.Replace("'", "''");
            // Rows are limited to those the user owns, or otherwise to open ones. In modal mode,
            // open_indc must equal the user id instead of Yes.
            whereClause += $" and (owner_name ='{userId}' or open_indc ='{(criteria.IsModal ? userId : YesNo.Yes)}') ";

            // The instance is chosen by database provider name and only builds provider-specific
            // paging and count SQL.
            PublishVideoEntity dummy = PublishVideoEntity.GetInstance(repository.GetDbContext().Database.ProviderName);
            string sqlText = dummy.GetSelectTopFrom(criteria.limit, criteria.page, criteria.orderby.StringToDbField(), criteria.orderbytag, whereClause);
            string errorMessage = null;
            // A failing query is reported through ErrorMessage rather than thrown, and datas stays
            // null.
            try
            {
                datas = repository.FromSql(sqlText).ToArray();
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }


            //检索记录总数
            if (datas != null && datas.Length > 0)
            {
                sqlText = dummy.GetSelectCountFrom(whereClause);
                totalRecord = Convert.ToInt64(repository.ExecuteScalar(sqlText));
            }

            result.Limit = criteria.limit;
            result.Page = criteria.page;
            result.Datas = datas;
            result.Total = totalRecord;
            result.ErrorMessage = errorMessage;
            return result;
        }

        [PermissionOperate(PermissionId.PublishVideo, Operate.Browse)]
        public PublishVideoData FindPublishVideoDefault()
        {
            // FirstOrDefault takes the first match if several of the user's publications are
            // flagged default.
            var publishVideo = repository.DetachedEntities.Where(x=>x.OwnerName==service.UserId && x.DefaultIndc==YesNo.Yes).FirstOrDefault();
            if (publishVideo == null) return null;
            // Returns null when no default exists, unlike FindByKey, which returns an empty
            // object.
            return FindByKey(publishVideo.PublishName);
        }

        [PermissionOperate(PermissionId.PublishVideo, Operate.Print)]
        public object PrintBySearchCriteria(PublishVideoSearchCriteria criteria)
        {
            // Applies the same owner-or-open rule as FindBySearchCriteria, expressed as a LINQ
            // predicate instead of SQL text.
            return new DataToExcelHelper<PublishVideoEntity>(service).Print(repository,
                PublishVideoEntity.GetInstance(repository.GetDbContext().Database.ProviderName), criteria,
                rows => rows.Where(x => x.OwnerName == service.UserId || x.OpenIndc == (criteria.IsModal ? service.UserId : YesNo.Yes)));
        }

        [PermissionOperate(PermissionId.PublishVideo, Operate.Add)]
        [UnitOfWork]
        public PublishVideoData Insert(PublishVideoData data)
        {
            // PublishLocalName must be unused across all publications, whoever owns them, and this
            // is checked before schema validation.
            var publishVideo = repository.DetachedEntities.Where(x =>x.PublishLocalName== data.PublishVideo.PublishLocalName).FirstOrDefault();
            if (publishVideo != null)
            {
                throw new ValidatedException("[" + publishVideo.PublishLocalName + "]已发布.");
            }

            // String fields are checked against the column schema of the publish_video table.
            Validate(data.PublishVideo);
            if (data.PublishVideo.DefaultIndc == YesNo.Yes) 
            {
                // Passing null excludes no publication, so every flagged publication of the user
                // is cleared.
                CancelDefaultIndc(null);
            }

            publishVideo = new PublishVideoEntity();
            ObjectCopyHelper.Copy(data.PublishVideo, publishVideo);

            ISecurityGeneratorNumberService securityGeneratorNumberService = service.ServiceProvider.GetService<ISecurityGeneratorNumberService>();
            // Generated after the copy, so any PublishName sent by the client is replaced.
            publishVideo.PublishName = securityGeneratorNumberService.GetNo("AUDIO_PUBLISH", "PUBLISH_NAME", "AP", YesNo.Yes, "yymmdd00000");

            publishVideo.OwnerName = service.UserId;

            // The parent row is inserted before its family links. Detail rows are added later
            // through InsertPublishVideoDetail.
            repository.InsertNow(publishVideo);

            SavePublishVideoFamilyGroup(publishVideo.PublishName,data.FamilyGroups);

            return FindByKey(publishVideo.PublishName);
        }

        [PermissionOperate(PermissionId.PublishVideo, Operate.Edit)]
        [UnitOfWork]
        public PublishVideoData Update(PublishVideoData data)
        {
            // Only the owner can update; anyone else gets the same "not found" error as a missing
            // record.
            var publishVideo = repository.DetachedEntities.Where(x => x.OwnerName == service.UserId && x.PublishName == data.PublishVideo.PublishName).FirstOrDefault();
            if (publishVideo == null)
            {
                throw new ValidatedException("记录不存在.");
            }
            ValidateHelper.Validate(service, data.PublishVideo, "publish_video");

            if (data.PublishVideo.DefaultIndc == YesNo.Yes) 
            {
                // Passes this publication's name so its own flag survives while the others are
                // cleared.
                CancelDefaultIndc(data.PublishVideo.PublishName);
            }

            // A fresh entity is filled from the input, so the saved row takes its column values
            // from what the client sent, with the owner forced back to the current user.
            publishVideo = new PublishVideoEntity();
            ObjectCopyHelper.Copy(data.PublishVideo, publishVideo);
            publishVideo.OwnerName = service.UserId;

            repository.UpdateNow(publishVideo);

            SavePublishVideoDetails(publishVideo.PublishName, data.Details);
            SavePublishVideoFamilyGroup(publishVideo.PublishName, data.FamilyGroups);

            return FindByKey(publishVideo.PublishName);
        }

        /// <summary>
        /// Existing rows are updated from incoming items with the same DetailId or deleted;
        /// incoming items with no match are not inserted here. Example: stored ids 5, 6, 7 and
        /// incoming [7, 5] give 7 OrderBy 1 and 5 OrderBy 2, and delete 6.
        /// </summary>
        private void SavePublishVideoDetails(string publishName, PublishVideoDetailEntity[] details)
        {
            //按实际界面显示情况,对播出安排内容排序
            if (details != null && details.Length > 0)
            {
                // Positions restart at 1 in array order, matching what the screen shows.
                int index = 1;
                foreach (var detail in details)
                {
                    detail.OrderBy = index++;
                }
            }

            IRepository<PublishVideoDetailEntity> repositoryPublishVideoDetail = repository.GetRepository<IRepository<PublishVideoDetailEntity>>();
            // Tracked Entities are used here (not DetachedEntities) because these rows are
            // modified and written back below.
            var oldDetails = repositoryPublishVideoDetail.Entities.Where(x => x.PublishName == publishName).ToArray();
            
            if (oldDetails != null && oldDetails.Length > 0)
            {
                foreach (var old in oldDetails)
                {
                    if (details != null && details.Length > 0 && details.Where(x => x.DetailId == old.DetailId).Count() > 0)
                    {
                        var detail = details.Where(x => x.DetailId == old.DetailId).FirstOrDefault();
                        old.Title = detail.Title;
                        old.Author = detail.Author;
                        old.Pic = detail.Pic;
                        old.Url = detail.Url;
                        old.Lrc = detail.Lrc;
                        old.OrderBy = detail.OrderBy;
                        old.Notice = detail.Notice;
                        repositoryPublishVideoDetail.UpdateNow(old);
                    }
                    else
                    {
                        repositoryPublishVideoDetail.DeleteNow(old);
                    }
                }
            }
        }

        private void Validate(PublishVideoEntity publishVideo)
        {
            List<SysTableSchemaViewEntity> schemas = service.ServiceProvider.GetRequiredService<ISysTableSchemaViewService>().FindByTableName("publish_video");
            ValidateHelper.ValidateString(publishVideo, schemas.ToArray());
        }

        /// <summary>
        /// Links whose FamilyName is absent from the input are deleted. Incoming entries with an
        /// empty CreatedBy are inserted, while entries that came back from FindByKey carry
        /// CreatedBy and are skipped. Example: stored {A, B} with incoming {A with CreatedBy, C
        /// without} deletes B, keeps A and inserts C.
        /// </summary>
        private void SavePublishVideoFamilyGroup(string publishName, PublishVideoFamilyGroupEntity[] familyGroups)
        {
            var repositoryPublishFamilyGroup = repository.GetRepository<IRepository<PublishVideoFamilyGroupEntity>>();

            var oldPublishPageFamilyGroups = repositoryPublishFamilyGroup.Entities.Where(x => x.PublishName == publishName).ToArray();
            if (oldPublishPageFamilyGroups != null && oldPublishPageFamilyGroups.Length > 0)
            {
                foreach (var old in oldPublishPageFamilyGroups)
                {
                    if (familyGroups != null && familyGroups.Length > 0 && familyGroups.Where(x => x.FamilyName == old.FamilyName).Count() > 0)
                    {
                        continue;
                    }
                    repositoryPublishFamilyGroup.DeleteNow(old);
                }
            }

            if (familyGroups != null && familyGroups.Length > 0)
            {
                foreach (var publishPageFamilyGroup in familyGroups)
                {
                    if (string.IsNullOrEmpty(publishPageFamilyGroup.CreatedBy)) 
                        repositoryPublishFamilyGroup.InsertNow(new PublishVideoFamilyGroupEntity() { PublishName = publishName, FamilyName = publishPageFamilyGroup.FamilyName });
                }
            }
        }

        /// <summary>
        /// The argument is compared with PublishName. The matching publication is left untouched,
        /// and null excludes none. Only the current user's publications are changed.
        /// </summary>
        public void CancelDefaultIndc(string publishLocalName)
        {
            var publishVideos = repository.DetachedEntities.Where(x=>x.PublishName!=publishLocalName && x.OwnerName==service.UserId && x.DefaultIndc==YesNo.Yes).ToArray();
            foreach (var publishVideo in publishVideos) 
            {
                publishVideo.DefaultIndc = YesNo.No;
            }
            // All changed rows are written in one UpdateNow call, and the call is skipped when
            // none changed.
            if (publishVideos != null && publishVideos.Length>0)  repository.UpdateNow(publishVideos);
        }

        [PermissionOperate(PermissionId.PublishVideo, Operate.Delete)]
        [UnitOfWork]
        public void Delete(string key)
        {
            // Restricted to the owner, like Update.
            var publishVideo = repository.DetachedEntities.Where(x =>x.OwnerName==service.UserId && x.PublishName == key).FirstOrDefault();
            if (publishVideo == null)
            {
                throw new ValidatedException("记录不存在.");
            }

            // The parent row is deleted first, then its detail rows and family-group links, all
            // inside the same unit of work.
            repository.DeleteNow(publishVideo);

            var repositoryPublishVideoDetail = repository.GetRepository<IRepository<PublishVideoDetailEntity>>();
            var oldDetails = repositoryPublishVideoDetail.Entities.Where(x => x.PublishName == key).ToArray();
            if (oldDetails != null && oldDetails.Length > 0)
            {
                foreach (var oldDetail in oldDetails)
                {
                    repositoryPublishVideoDetail.DeleteNow(oldDetail);
                }
            }

            var repositoryPublishFamilyGroup = repository.GetRepository<IRepository<PublishVideoFamilyGroupEntity>>();
            var oldPublishPageFamilyGroups = repositoryPublishFamilyGroup.Entities.Where(x => x.PublishName == key).ToArray();
            if (oldPublishPageFamilyGroups != null && oldPublishPageFamilyGroups.Length > 0)
            {
                foreach (var oldPublishPageFamilyGroup in oldPublishPageFamilyGroups)
                {
                    repositoryPublishFamilyGroup.DeleteNow(oldPublishPageFamilyGroup);
                }
            }
        }

        [PermissionOperate(PermissionId.PublishVideo, Operate.Add)]
        public void InsertPublishVideoDetail(PublishData publishData)
        {
            //验证dmsFile
            var repositoryDmsFile = repository.GetRepository<IRepository<DmsFileUploadViewEntity>>();
            // The file must belong to the current user, the publication must be owned by them, and
            // the file must be a video by its OrderKey. Any failed check returns silently without
            // an error.
            var dmsFile= repositoryDmsFile.DetachedEntities.Where(x => x.FileId == publishData.FileId && x.OwerId == service.UserId).FirstOrDefault();
            if (dmsFile == null) return;
            if (!repository.DetachedEntities.Any(x => x.OwnerName == service.UserId && x.PublishName == publishData.PublishName)) return;
            //暂时只显示视频类发布
            if (!FileTypePolicy.IsVideo(dmsFile.OrderKey)) return;

            InsertPublishVideoDetail(dmsFile,publishData.PublishName);
        }

        private void InsertPublishVideoDetail(DmsFileUploadViewEntity dmsFile,string publishName)
        { 
            var repositoryPublishVideoDetail = repository.GetRepository<IRepository<PublishVideoDetailEntity>>();
            var oldDetails = repositoryPublishVideoDetail.DetachedEntities.Where(x => x.PublishName == publishName).ToArray();

            //验证当前发布是否已存在此视频文件
            if (oldDetails != null && oldDetails.Where(x =>x.Url == dmsFile.OrderKey).Count() > 0) return;

            PublishVideoDetailEntity publishVideoDetail = new PublishVideoDetailEntity();
            publishVideoDetail.PublishName = publishName;
            var baseFileName = Path.GetFileNameWithoutExtension(dmsFile.OrgFileName);
            //如果有-拆分为标题和作者
            string[] ss = baseFileName.Split('-');
            publishVideoDetail.Title = ss[0].Trim();
            if(ss.Length > 1) publishVideoDetail.Author = ss[1].Trim();

            publishVideoDetail.OwnerName = dmsFile.OwerId;
            // New items go after the largest existing position. For stored positions 1, 2, 5, the
            // new item gets 6. The first item keeps the entity's default OrderBy.
            if(oldDetails!=null && oldDetails.Length>0) publishVideoDetail.OrderBy = oldDetails.Max(x=>x.OrderBy)+1;
            publishVideoDetail.Url = dmsFile.OrderKey;

            repositoryPublishVideoDetail.InsertNow(publishVideoDetail);
        }
    }
}
