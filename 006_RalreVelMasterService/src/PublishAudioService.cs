/*
 * Manages publish-audio records for the current user. Each record (PublishAudioEntity) has ordered
 * detail rows (PublishAudioDetailEntity) and links to family groups
 * (PublishAudioFamilyGroupEntity), all matched by PublishName. FindByKey checks access and returns
 * a record with its groups, its details and packed file URLs; FindPublishAudioDefault, Insert and
 * Update all finish by calling it. Writes only touch records whose OwnerName is the caller's
 * UserId, clear DefaultIndc on the caller's other records when one is marked default, and then
 * sync the child rows. InsertPublishAudioDetail adds a detail from an uploaded file and pairs it
 * with lyric and picture uploads found by file name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Report;
using RalreVel.Core.Service;
using RalreVel.Master.Data;
using RalreVel.Master.Entity;
using RalreVel.Master.SearchCriteria;
using RalreVel.Security.Entity;
using RalreVel.Security.Policy;
using RalreVel.Security.Service;
using RalreVel.Security.Utility;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;

namespace RalreVel.Master.Service;

public class PublishAudioService : IPublishAudioService
{
  private readonly IApplicationService service;
  private IRepository<PublishAudioEntity> repository;

  public PublishAudioService(IApplicationService service)
  {
    this.service = service;
    // Only the publish-audio repository is resolved here; repositories for related entities are
    // obtained from it on demand in each method.
    this.repository = service.GetRepository<IRepository<PublishAudioEntity>>();
  }

  /// <summary>
  /// An empty key or an unknown PublishName returns an empty PublishAudioData with no PublishAudio
  /// set, rather than throwing. The caller passes the access check if they are the owner or if
  /// OpenIndc.IsYes() holds. Otherwise the record must be linked to at least one family group, and
  /// the caller must be a manager of one of those groups with ValidIndc "Y". If not, a
  /// ValidatedException is thrown.
  /// </summary>
  [PermissionOperate("PublishAudio", Operate.Query)]
  public PublishAudioData FindByKey(string key)
  {
    PublishAudioData data = new();
    if (string.IsNullOrEmpty(key)) return data;

    PublishAudioEntity publish = repository.DetachedEntities.Where(x => x.PublishName == key).FirstOrDefault();
    if (publish is null) return data;

    var publishGroupRepository = repository.GetRepository<IRepository<PublishAudioFamilyGroupEntity>>();
    var familyGroupRepository = repository.GetRepository<IRepository<FamilyGroupEntity>>();
    // Link rows are joined to family groups on FamilyName. The audit fields and PublishName come
    // from the link row, not from the group.
    var familyGroups = publishGroupRepository.DetachedEntities
                       .Join(
                             familyGroupRepository.DetachedEntities,
                             e => e.FamilyName,
                             fg => fg.FamilyName,
                             (e, fg) => new { e, fg })
                      .Where(h => h.e.PublishName == key)
                      .Select(h => new PublishAudioFamilyGroupDisplayData(h.fg)
                      {
                        CreatedBy = h.e.CreatedBy,
                        CreatedDatetime = h.e.CreatedDatetime,
                        UpdatedBy = h.e.UpdatedBy,
                        UpdatedDatetime = h.e.UpdatedDatetime,
                        PublishName = h.e.PublishName,
                      });
    // The query is materialised once here, so the two Length checks and the Contains in the
    // manager query all work on the same array.
    data.FamilyGroups = familyGroups.ToArray();

    if (publish.OwnerName != service.UserId && !publish.OpenIndc.IsYes() && data.FamilyGroups.Length == 0)
    {
      throw new ValidatedException("没有权限.");
    }

    // Example: alice reads a record owned by bob with OpenIndc not yes and groups [A, B]. If alice
    // is a valid manager of B, managers is non-empty and the read continues. With no groups at
    // all, the check above has already thrown.
    if (publish.OwnerName != service.UserId && !publish.OpenIndc.IsYes() && data.FamilyGroups.Length != 0)
    {
      var managerRepository = repository.GetRepository<IRepository<FamilyGroupManagerEntity>>();
      var managers = managerRepository.DetachedEntities
                .Where(e => e.UserName == service.UserId && e.ValidIndc == "Y" && data.FamilyGroups.Select(x => x.FamilyName).Contains(e.FamilyName))
                .Select(e => e.UserName);
      if (managers.Count() == 0) throw new ValidatedException("没有权限.");
    }

    data.PublishAudio = publish;

    IRepository<PublishAudioDetailEntity> detailRepository = repository.GetRepository<IRepository<PublishAudioDetailEntity>>();
    // Details are sorted by OrderBy, the sequence written by SavePublishAudioDetails and
    // InsertPublishAudioDetail.
    data.Details = detailRepository.DetachedEntities
                   .Where(x => x.PublishName == publish.PublishName)
                   .OrderBy(x => x.OrderBy)
                   .Select(x => new PublishAudioDetailDisplayData(x))
                   .ToArray();

    if (data.Details != null && data.Details.Length > 0)
    {
      foreach (PublishAudioDetailDisplayData dtl in data.Details)
      {
        // A Formatted field is filled only when FileTypePolicy.GetType returns the code checked
        // for that field; otherwise it stays unset. Packing uses the detail's CreatedBy, not the
        // caller.
        if (!string.IsNullOrEmpty(dtl.Pic) && FileTypePolicy.GetType(dtl.Pic) == "P")
        {
          dtl.FormattedPic = FileTypePolicy.PackPicUrl(service, dtl.CreatedBy, dtl.Pic);
        }

        if (!string.IsNullOrEmpty(dtl.Url) && FileTypePolicy.GetType(dtl.Url) == "A")
        {
          dtl.FormattedUrl = FileTypePolicy.PackUrl(service, dtl.CreatedBy, dtl.Url, "N");
        }

        if (!string.IsNullOrEmpty(dtl.Lrc) && FileTypePolicy.GetType(dtl.Lrc) == "L")
        {
          dtl.FormattedLrc = FileTypePolicy.PackUrl(service, dtl.CreatedBy, dtl.Lrc, "N");
        }
      }
    }

    return data;
  }

  /// <summary>
  /// Builds a raw SQL where clause from the filter and adds the visibility rule. It then runs a
  /// paged select, and a count only when the page has rows.
  /// </summary>
  [PermissionOperate("PublishAudio", Operate.Query)]
  public PublishAudioResultData FindBySearchCriteria(PublishAudioSearchCriteria criteria)
  {
    PublishAudioResultData result = new();
    PublishAudioEntity[] entities = null;
    long total = 0;
    string whereClause = null;
    if (criteria.Filter != null && criteria.Filter.Length > 0)
    {
      whereClause = SearchFilter.ComposeWhereClause(criteria.Filter);
    }

    // Single quotes are doubled so the user id can sit inside the quoted SQL literal below; for
    // example, o'neil becomes o''neil.
    string userId = service.UserId?.Replace("'", "''");
    // A row is visible when owner_name equals the user. It is also visible when open_indc equals
    // "Y", or equals the user id when IsModal is set. The clause is appended even when no filter
    // was given.
    whereClause += string.Format(" and ({0} ='{1}' or {2} ='{3}') ", "owner_name", userId, "open_indc", criteria.IsModal ? userId : "Y");

    PublishAudioEntity inst = PublishAudioEntity.GetInstance(repository.GetDbContext().Database.ProviderName);

    string sql = inst.GetSelectTopFrom(criteria.limit, criteria.page, criteria.orderby.StringToDbField(), criteria.orderbytag, whereClause);
    string errorMessage = null;

    // A failing query is not thrown. Its message goes to ErrorMessage, entities stays null and
    // Total stays 0.
    try
    {
      entities = repository.FromSql(sql).ToArray();
    }
    catch (Exception ex)
    {
      errorMessage = ex.Message;
    }

    // The count query runs only when the page returned rows; otherwise Total is left at 0.
    if (entities != null && entities.Length > 0)
    {
      sql = inst.GetSelectCountFrom(whereClause);
      total = Convert.ToInt64(repository.ExecuteScalar(sql));
    }

    result.Limit = criteria.limit;
    result.Page = criteria.page;
    result.Datas = entities;
    result.Total = total;
    result.ErrorMessage = errorMessage;
    return result;
  }


  /// <summary>
  /// Returns null rather than empty data when the caller has no record with DefaultIndc "Y".
  /// Otherwise it goes through FindByKey, so the same access check and URL packing apply.
  /// </summary>
  [PermissionOperate("PublishAudio", Operate.Query)]
  public PublishAudioData FindPublishAudioDefault()
  {
    PublishAudioEntity entity = repository.DetachedEntities.Where(x => x.OwnerName == service.UserId && x.DefaultIndc == "Y").FirstOrDefault();
    if (entity == null) return null;
    return FindByKey(entity.PublishName);
  }

  /// <summary>
  /// The export applies the same visibility rule as FindBySearchCriteria, here as a LINQ predicate
  /// over the rows.
  /// </summary>
  [PermissionOperate("PublishAudio", Operate.Print)]
  public object PrintBySearchCriteria(PublishAudioSearchCriteria criteria)
  {
    return new DataToExcelHelper<PublishAudioEntity>(service).Print(repository,
        PublishAudioEntity.GetInstance(repository.GetDbContext().Database.ProviderName), criteria,
        rows => rows.Where(x => x.OwnerName == service.UserId || x.OpenIndc == (criteria.IsModal ? service.UserId : "Y")));
  }


  /// <summary>
  /// PublishLocalName is checked for uniqueness across all records, not just the caller's. Columns
  /// are then validated against the publish_audio schema.
  /// </summary>
  [PermissionOperate("PublishAudio", Operate.Insert)]
  [UnitOfWork]
  public PublishAudioData Insert(PublishAudioData data)
  {

    PublishAudioEntity entity = repository.DetachedEntities.Where(x => x.PublishLocalName == data.PublishAudio.PublishLocalName).FirstOrDefault();
    if (entity != null)
    {
      throw new ValidatedException("[" + entity.PublishLocalName + "]已发布.");
    }

    Validate(data.PublishAudio);

    if (data.PublishAudio.DefaultIndc == "Y")
    {
      // Passing null means every record of the caller with DefaultIndc "Y" is reset, because no
      // PublishName equals null.
      CancelDefaultIndc(null);
    }

    entity = new PublishAudioEntity();
    // After the copy, PublishName and OwnerName are overwritten. The key therefore comes from the
    // numbering service, and the owner is always the caller.
    ObjectCopyHelper.Copy(data.PublishAudio, entity);

    ISecurityGeneratorNumberService generatorNumberService = service.ServiceProvider.GetService<ISecurityGeneratorNumberService>();
    entity.PublishName = generatorNumberService.GetNo("AUDIO_PUBLISH", "PUBLISH_NAME", "AP", "Y", "yymmdd00000");
    entity.OwnerName = service.UserId;

    repository.InsertNow(entity);

    // Group links are written after the record is inserted, using the newly generated PublishName.
    SavePublishAudioFamilyGroup(entity.PublishName, data.FamilyGroups);

    return FindByKey(entity.PublishName);
  }

  /// <summary>
  /// Only the owner can update. A record with an unknown name, or one owned by someone else, both
  /// lead to the same ValidatedException.
  /// </summary>
  [PermissionOperate("PublishAudio", Operate.Update)]
  [UnitOfWork]
  public PublishAudioData Update(PublishAudioData data)
  {
    PublishAudioEntity entity = repository.DetachedEntities.Where(x => x.OwnerName == service.UserId && x.PublishName == data.PublishAudio.PublishName).FirstOrDefault();
    if (entity == null)
    {
      throw new ValidatedException("你不是发布者无法修改.");
    }

    ValidateHelper.Validate(service, data.PublishAudio, "publish_audio");

    if (data.PublishAudio.DefaultIndc == "Y")
    {
      // The record's own PublishName is passed so that it is left out when the other defaults are
      // reset.
      CancelDefaultIndc(data.PublishAudio.PublishName);
    }

    // A fresh entity is built from the submitted data, so every copied column takes the submitted
    // value. OwnerName is forced back to the caller.
    entity = new PublishAudioEntity();
    ObjectCopyHelper.Copy(data.PublishAudio, entity);
    entity.OwnerName = service.UserId;

    repository.UpdateNow(entity);

    SavePublishAudioDetails(entity.PublishName, data.Details);
    SavePublishAudioFamilyGroup(entity.PublishName, data.FamilyGroups);
    return FindByKey(entity.PublishName);
  }

  /// <summary>
  /// First renumbers the submitted details 1..n in array order. Each stored detail is then either
  /// updated from the submitted item with the same DetailId or deleted. Example: stored [d1, d2,
  /// d3] and submitted [d3, d1] gives d3 OrderBy 1, d1 OrderBy 2, and d2 deleted.
  /// </summary>
  private void SavePublishAudioDetails(string publishName, PublishAudioDetailEntity[] details)
  {
    if (details != null && details.Length > 0)
    {
      int order = 1;
      foreach (PublishAudioDetailEntity detail in details)
      {
        detail.OrderBy = order++;
      }
    }

    var detailRepository = this.repository.GetRepository<IRepository<PublishAudioDetailEntity>>();

    var olds = detailRepository.Entities.Where(x => x.PublishName == publishName).ToArray();
    if (olds != null && olds.Length > 0)
    {
      foreach (var old in olds)
      {
        // A null or empty submitted array causes every stored detail of the record to be deleted.
        if (details != null && details.Length > 0 && details.Where(x => x.DetailId == old.DetailId).Count() > 0)
        {
          var newItem = details.Where(x => x.DetailId == old.DetailId).FirstOrDefault();
          old.Title = newItem.Title;
          old.Author = newItem.Author;
          old.Pic = newItem.Pic;
          old.Url = newItem.Url;
          old.Lrc = newItem.Lrc;
          old.OrderBy = newItem.OrderBy;
          old.Notice = newItem.Notice;

          detailRepository.UpdateNow(old);
          continue;
        }

        detailRepository.DeleteNow(old);
      }
    }
  }

  /// <summary>
  /// Loads the column schema rows for publish_audio and checks the entity's string fields against
  /// them.
  /// </summary>
  private void Validate(PublishAudioEntity publishAudio)
  {
    List<SysTableSchemaViewEntity> schemas;
    ISysTableSchemaViewService sysTableSchemaViewService;

    sysTableSchemaViewService = service.ServiceProvider.GetRequiredService<ISysTableSchemaViewService>();
    schemas = sysTableSchemaViewService.FindByTableName("publish_audio");
    ValidateHelper.ValidateString(publishAudio, schemas.ToArray());
  }

  /// <summary>
  /// Deletes stored links whose FamilyName is not submitted, then inserts the submitted items whose
  /// CreatedBy is empty. Example: stored [A, B] and submitted [B with CreatedBy set, C without]
  /// gives A deleted, B kept and C inserted. A null array deletes all links.
  /// </summary>
  private void SavePublishAudioFamilyGroup(string publishName, PublishAudioFamilyGroupEntity[] familyGroups)
  {
    var familyRepository = repository.GetRepository<IRepository<PublishAudioFamilyGroupEntity>>();

    var olds = familyRepository.Entities.Where(x => x.PublishName == publishName).ToArray();
    if (olds != null && olds.Length > 0)
    {
      foreach (var old in olds)
      {
        if (familyGroups != null && familyGroups.Length > 0 && familyGroups.Where(x => x.FamilyName == old.FamilyName).Count() > 0)
        {
          continue;
        }

        familyRepository.DeleteNow(old);
      }
    }

    if (familyGroups != null && familyGroups.Length > 0)
    {
      foreach (PublishAudioFamilyGroupEntity familyGroup in familyGroups)
      {
        if (string.IsNullOrEmpty(familyGroup.CreatedBy))
          familyRepository.InsertNow(new PublishAudioFamilyGroupEntity
          {
            PublishName = publishName,
            FamilyName = familyGroup.FamilyName
          });
      }
    }
  }

  /// <summary>
  /// The argument is compared with PublishName and is the one record left alone. Every other record
  /// of the caller with DefaultIndc "Y" is set to "N" and written in a single UpdateNow.
  /// </summary>
  public void CancelDefaultIndc(string publishLocalName)
  {
    var others = repository.DetachedEntities.Where(x => x.PublishName != publishLocalName && x.OwnerName == service.UserId && x.DefaultIndc == "Y").ToArray();
    foreach (var other in others)
    {
      other.DefaultIndc = "N";
    }

    // The update is skipped when no other record was marked default.
    if (others != null && others.Length > 0) repository.UpdateNow(others);
  }

  /// <summary>
  /// Only the owner can delete. The header is removed first, then every detail and every group link
  /// with the same PublishName.
  /// </summary>
  [PermissionOperate("PublishAudio", Operate.Delete)]
  [UnitOfWork]
  public void Delete(string key)
  {
    PublishAudioEntity entity = repository.DetachedEntities.Where(x => x.OwnerName == service.UserId && x.PublishName == key).FirstOrDefault();
    if (entity == null)
    {
      throw new ValidatedException("你不是发布者无法删除.");
    }
    repository.DeleteNow(entity);

    var detailRepository = repository.GetRepository<IRepository<PublishAudioDetailEntity>>();
    var details = detailRepository.Entities.Where(x => x.PublishName == key).ToArray();
    if (details != null && details.Length > 0)
    {
      foreach (var detail in details)
      {
        detailRepository.DeleteNow(detail);
      }
    }

    var familyGroupRepository = repository.GetRepository<IRepository<PublishAudioFamilyGroupEntity>>();
    var familyGroups = familyGroupRepository.Entities.Where(x => x.PublishName == key).ToArray();
    if (familyGroups != null && familyGroups.Length > 0)
    {
      foreach (var familyGroup in familyGroups)
      {
        familyGroupRepository.DeleteNow(familyGroup);
      }
    }
  }

  /// <summary>
  /// Returns silently when the file is not the caller's upload, when the record is not the
  /// caller's, or when the file's OrderKey does not pass IsAudio.
  /// </summary>
  [PermissionOperate("PublishAudio", Operate.Insert)]
  public void InsertPublishAudioDetail(PublishData publishData)
  {
    IRepository<DmsFileUploadViewEntity> dmsFileRepository = repository.GetRepository<IRepository<DmsFileUploadViewEntity>>();

    DmsFileUploadViewEntity dmsFile = dmsFileRepository.DetachedEntities.Where(x => x.FileId == publishData.FileId && x.OwerId == service.UserId).FirstOrDefault();
    if (dmsFile == null) return;
    if (!repository.DetachedEntities.Any(x => x.OwnerName == service.UserId && x.PublishName == publishData.PublishName)) return;

    if (!FileTypePolicy.IsAudio(dmsFile.OrderKey)) return;

    InsertPublishAudioDetail(dmsFile, publishData.PublishName);
  }

  private void InsertPublishAudioDetail(DmsFileUploadViewEntity dmsFile, string publishName)
  {
    IRepository<PublishAudioDetailEntity> repository = this.repository.GetRepository<IRepository<PublishAudioDetailEntity>>();
    PublishAudioDetailEntity[] childs = repository.DetachedEntities.Where(x => x.PublishName == publishName).ToArray();

    // A file already used as some detail's Url is not added again.
    if (childs != null && childs.Where(x => x.Url == dmsFile.OrderKey).Count() > 0) return;

    PublishAudioDetailEntity child = new();

    child.PublishName = publishName;

    // 从文件名解析 Title 和 Author（支持 "歌名 - 歌手" 格式）
    string baseName = Path.GetFileNameWithoutExtension(dmsFile.OrgFileName);
    // Example: "Song - Singer.mp3" gives Title "Song" and Author "Singer". "A-B-C" gives Title "A"
    // and Author "B", and "C" is dropped. With no '-' in the name, Author stays unset.
    string[] parts = baseName.Split('-');
    child.Title = parts[0].Trim();
    if (parts.Length > 1) child.Author = parts[1].Trim();
    child.OwnerName = dmsFile.OwerId;

    // The new detail goes after the current highest OrderBy. The first detail of a record keeps
    // the entity's default OrderBy.
    if (childs != null && childs.Length > 0) child.OrderBy = childs.Max(x => x.OrderBy) + 1;
    child.Url = dmsFile.OrderKey;

    FillLyricAndPic(dmsFile, child);

    repository.InsertNow(child);
  }

  /// <summary>
  /// Lyric and picture companions are looked for first among the owner's uploads with the same
  /// FilePath. Other paths are searched only for whichever companion is still missing. The matched
  /// upload's OrderKey is stored.
  /// </summary>
  private void FillLyricAndPic(DmsFileUploadViewEntity dmsFile, PublishAudioDetailEntity dtl)
  {
    if (dmsFile == null || dtl == null) return;
    if (string.IsNullOrEmpty(dmsFile.OrgFileName)) return;

    string baseName = Path.GetFileNameWithoutExtension(dmsFile.OrgFileName);
    if (string.IsNullOrEmpty(baseName)) return;

    IRepository<DmsFileUploadViewEntity> dmsRepository = repository.GetRepository<IRepository<DmsFileUploadViewEntity>>();
    // 同目录文件即 FilePath 相同的文件
    DmsFileUploadViewEntity[] siblings = dmsRepository.DetachedEntities
        .Where(x => x.FilePath == dmsFile.FilePath && x.OwerId == dmsFile.OwerId)
        .ToArray();

    DmsFileUploadViewEntity lrc = FindCompanion(siblings, baseName, wantLyric: true);
    DmsFileUploadViewEntity pic = FindCompanion(siblings, baseName, wantLyric: false);

    // 同目录没找到时再去其他目录找（用户可能把 jpg 和 mp3 放到不同目录上传）
    if (lrc == null || pic == null)
    {
      DmsFileUploadViewEntity[] others = dmsRepository.DetachedEntities
          .Where(x => x.FilePath != dmsFile.FilePath && x.OwerId == dmsFile.OwerId)
          .ToArray();
      if (lrc == null) lrc = FindCompanion(others, baseName, wantLyric: true);
      if (pic == null) pic = FindCompanion(others, baseName, wantLyric: false);
    }

    if (lrc != null) dtl.Lrc = lrc.OrderKey;
    if (pic != null) dtl.Pic = pic.OrderKey;
  }

  /// <summary>
  /// A candidate counts only if it has an OrgFileName and an OrderKey and passes the lyric or photo
  /// check. An exact stem match, ignoring case, returns at once; otherwise the first candidate
  /// whose stem occurs inside baseName is kept as the fallback.
  /// </summary>
  private DmsFileUploadViewEntity FindCompanion(DmsFileUploadViewEntity[] candidates, string baseName, bool wantLyric)
  {
    if (candidates == null || candidates.Length == 0) return null;

    DmsFileUploadViewEntity fallback = null;
    foreach (DmsFileUploadViewEntity entity in candidates)
    {
      if (entity == null) continue;
      if (string.IsNullOrEmpty(entity.OrgFileName) || string.IsNullOrEmpty(entity.OrderKey)) continue;

      string stem = Path.GetFileNameWithoutExtension(entity.OrgFileName);
      if (string.IsNullOrEmpty(stem)) continue;

      bool ok = wantLyric ? FileTypePolicy.IsLyric(entity.OrgFileName) : FileTypePolicy.IsPhoto(entity.OrgFileName);
      if (!ok) continue;

      // 优先找同名；兜底找 baseName 包含 stem 的同类型（如 "歌名 - 歌手.mp3" 对应 "歌名.jpg"）
      if (string.Equals(stem, baseName, StringComparison.OrdinalIgnoreCase)) return entity;
      // Example: for baseName "Song - Singer", a candidate "song.jpg" becomes the fallback. A
      // later "Song - Singer.jpg" is returned instead, because it is an exact match.
      if (fallback is null && baseName.IndexOf(stem, StringComparison.OrdinalIgnoreCase) >= 0) fallback = entity;
    }
    return fallback;
  }
}
