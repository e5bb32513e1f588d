/*
 * Serves family trees: reading a tree with its ancestor, spouse and child maps and the persons
 * they name, paged search and Excel export, creating, updating and deleting trees, and a request,
 * approve and reject flow for per-user permission rows. Reads use detached entity queries, gather
 * person ids from the maps, remove duplicates, load those persons in one query and then fill their
 * avatar URLs. Insert and Update write the tree, then replace the current person's spouse and
 * child maps through SaveSpouseMaps and SaveSonMaps, and end by calling FindByCurrentPerson so the
 * caller gets back the same shape a read returns. Delete removes the tree and its ancestor, then
 * follows the child maps down one generation at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Report;
using RalreVel.Core.Service;
using RalreVel.Master.Data;
using RalreVel.Master.Entity;
using RalreVel.Master.SearchCriteria;
using RalreVel.Security.Entity;
using RalreVel.Master.Service.FamilyTreeUtility;
using RalreVel.Security.Service;
using RalreVel.Security.Utility;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;

namespace RalreVel.Master.Service
{

    public class FamilyTreeService : IFamilyTreeService
    {
        #region Member

        /// <summary>
        /// Folder name passed to the avatar URL packer, so every person avatar URL built here
        /// points into the same folder.
        /// </summary>
        private const string AVATAR_FOLDER_NAME = "FamilyPersonAvatar";

        private readonly IApplicationService service;
        /// <summary>
        /// Tree repository, resolved once in the constructor; it also serves as the factory for
        /// every other repository used here through GetRepository.
        /// </summary>
        private IRepository<FamilyTreeEntity> repository;

        #endregion

        #region Constructor

        public FamilyTreeService(IApplicationService service)
        {
            this.service = service;
            // Resolving the tree repository here lets each method reach sibling repositories
            // (persons, maps, permissions, views) from it without asking the service again.
            repository = service.GetRepository<IRepository<FamilyTreeEntity>>();
        }

        #endregion Constructor

        #region Avatar Helpers
        /// <summary>
        /// Sets AvatarUrl from the avatar filename by way of FileTypePolicy.PackAvatarUrl; a null
        /// person is skipped so callers need no check of their own.
        /// </summary>
        private void FillAvatarUrl(FamilyPersonDisplayData person)
        {
            if (person == null) return;
            person.AvatarUrl = RalreVel.Security.Policy.FileTypePolicy.PackAvatarUrl(service, AVATAR_FOLDER_NAME, person.AvatarFilename);
        }
        /// <summary>
        /// Array form of the helper; a null or empty array returns at once and each element goes
        /// through the single-person version.
        /// </summary>
        private void FillAvatarUrl(FamilyPersonDisplayData[] persons)
        {
            if (persons == null || persons.Length == 0) return;
            foreach (var p in persons) FillAvatarUrl(p);
        }
        #endregion
        #region Find

        [PermissionOperate("FamilyTree", Operate.Read)]
        public FamilyTreeData FindAllByTreeId(string treeId)
        {
            // An empty result object, not null, is returned for a missing id or an unknown tree,
            // so callers can always read its properties.
            var dat = new FamilyTreeData();
            if (string.IsNullOrEmpty(treeId)) return dat;
            var ftree = repository.DetachedEntities.Where(x => x.TreeId == treeId).FirstOrDefault();
            if (ftree == null) return dat;
            dat.FamilyTree = new FamilyTreeDisplayData(ftree);

            dat.CurrentPerson = new FamilyPersonData();
            var personrepository = repository.GetRepository<IRepository<FamilyPersonEntity>>();
            var currentPerson = ftree.AncestorPersonId;
            // The ancestor is the root of the whole-tree view and becomes CurrentPerson here.
            dat.CurrentPerson.FamilyPerson = new FamilyPersonDisplayData(personrepository.DetachedEntities.Where(x => x.PersonId == currentPerson).FirstOrDefault());
            FillAvatarUrl(dat.CurrentPerson.FamilyPerson);
            // Copies the ancestor's genealogy name onto the tree display so the tree header does
            // not need a second lookup.
            dat.FamilyTree.AncestorPersonGenealogyName = dat.CurrentPerson.FamilyPerson.GenealogyName;

            var childrenRepository = repository.GetRepository<IRepository<FamilyTreeChildrenMapViewEntity>>();
            var spouseRepository = repository.GetRepository<IRepository<FamilyTreeSpouseMapViewEntity>>();

            // Unlike FindByCurrentPerson, the spouse and child maps are filtered by TreeId, so
            // they cover every person in the tree rather than one person's own relations.
            dat.CurrentPerson.FamilyTreeSpouseMaps = spouseRepository.DetachedEntities.Where(x => x.TreeId == treeId).OrderBy(x => x.Orderby).ToArray();
            dat.CurrentPerson.FamilyTreeChildrenMaps = childrenRepository.DetachedEntities.Where(x => x.TreeId == treeId).OrderBy(x => x.Orderby).ToArray();

            // The ancestor plus every spouse and child named in the maps make up the person list;
            // a person who shows up in several maps is left once by Distinct before the query.
            var persons = new List<string>();
            persons.Add(ftree.AncestorPersonId);
            if (dat.CurrentPerson.FamilyTreeSpouseMaps != null && dat.CurrentPerson.FamilyTreeSpouseMaps.Length != 0)
            {
                persons.AddRange(dat.CurrentPerson.FamilyTreeSpouseMaps.Select(x => x.SpouseId).ToArray());
            }
            if (dat.CurrentPerson.FamilyTreeChildrenMaps != null && dat.CurrentPerson.FamilyTreeChildrenMaps.Length != 0)
            {
                persons.AddRange(dat.CurrentPerson.FamilyTreeChildrenMaps.Select(x => x.ChildrenId).ToArray());
            }
            persons = persons.Distinct().ToList();
            // All gathered ids are loaded with one Contains filter instead of one query per
            // person.
            var personEntities = personrepository.DetachedEntities.Where(x => persons.AsQueryable().Contains(x.PersonId)).ToArray();
            if (personEntities != null && personEntities.Length != 0)
            {
                dat.CurrentPerson.FamilyTreePersons = personEntities.Select(x => new FamilyPersonDisplayData(x)).ToArray();
                FillAvatarUrl(dat.CurrentPerson.FamilyTreePersons);
            }
            return dat;
        }

        [PermissionOperate("FamilyTree", Operate.Read)]
        public FamilyTreeData FindByKey(string key)
        {
            // Passing a null person makes FindByCurrentPerson centre the result on the tree's
            // ancestor.
            return FindByCurrentPerson(key, null);
        }

        [PermissionOperate("FamilyTree", Operate.Read)]
        public FamilyTreeData FindByCurrentPerson(string key, string personId)
        {
            // As in FindAllByTreeId, an empty key or unknown tree gives an empty result object
            // rather than null.
            var dat = new FamilyTreeData();
            if (string.IsNullOrEmpty(key)) return dat;
            var entity = repository.DetachedEntities.Where(x => x.TreeId == key).FirstOrDefault();
            if (entity == null) return dat;
            var ftpRepository = repository.GetRepository<IRepository<FamilyTreePermissionUserViewEntity>>();
            dat.FamilyTree = new FamilyTreeDisplayData(entity);
            dat.CurrentPerson = new FamilyPersonData();

            dat.FamilyTreePermissions = ftpRepository.DetachedEntities.Where(x => x.TreeId == key).ToArray();
            if (dat.FamilyTreePermissions.Any())
            {
                // The current user counts as manager when any permission row of this tree has
                // their user name with ManagerIndc "Y"; this check does not look at ValidIndc,
                // which IsTreeManager does. A manager can always amend.
                dat.IsManager = dat.FamilyTreePermissions.Where(x => x.UserName == service.UserId && x.ManagerIndc == "Y").Any();
                if (dat.IsManager) dat.IsCanAmend = true;
            }
            if (dat.IsManager == false && dat.FamilyTreePermissions.Any())
            {
                // A non-manager sees only their own rows that are still pending (ValidIndc "N"); a
                // manager keeps the full list so they can approve or reject requests.
                dat.FamilyTreePermissions = dat.FamilyTreePermissions.Where(x => x.UserName == service.UserId && x.ValidIndc == "N").ToArray();
            }


            var personrepository = repository.GetRepository<IRepository<FamilyPersonEntity>>();
            var currentPerson = personId;
            // With no person given, the ancestor is both the current person and the source of the
            // genealogy name. Otherwise the ancestor is loaded first only to read that name, and
            // is then replaced by the requested person.
            if (string.IsNullOrEmpty(personId))
            {
                currentPerson = entity.AncestorPersonId;
                dat.CurrentPerson.FamilyPerson = new FamilyPersonDisplayData(personrepository.DetachedEntities.Where(x => x.PersonId == currentPerson).FirstOrDefault());
                dat.FamilyTree.AncestorPersonGenealogyName = dat.CurrentPerson.FamilyPerson.GenealogyName;
            }
            else
            {
                dat.CurrentPerson.FamilyPerson = new FamilyPersonDisplayData(personrepository.DetachedEntities.Where(x => x.PersonId == entity.AncestorPersonId).FirstOrDefault());
                dat.FamilyTree.AncestorPersonGenealogyName = dat.CurrentPerson.FamilyPerson.GenealogyName;
                dat.CurrentPerson.FamilyPerson = new FamilyPersonDisplayData(personrepository.DetachedEntities.Where(x => x.PersonId == personId).FirstOrDefault());
            }
            FillAvatarUrl(dat.CurrentPerson.FamilyPerson);
            var childrenRepository = repository.GetRepository<IRepository<FamilyTreeChildrenMapViewEntity>>();
            var spouseRepository = repository.GetRepository<IRepository<FamilyTreeSpouseMapViewEntity>>();
            // Spouse and child maps here are only the current person's own relations, filtered by
            // PersonId and sorted by their stored order.
            dat.CurrentPerson.FamilyTreeSpouseMaps = spouseRepository.DetachedEntities.Where(x => x.PersonId == currentPerson).OrderBy(x => x.Orderby).ToArray();

            dat.CurrentPerson.FamilyTreeChildrenMaps = childrenRepository.DetachedEntities.Where(x => x.PersonId == currentPerson).OrderBy(x => x.Orderby).ToArray();
            var persons = new List<string>();
            // Empty ids are left out before the lookup; for example a person with no spouses and
            // two children gives a list of three ids, and an empty child id in a map is dropped at
            // the Distinct step.
            if (!string.IsNullOrEmpty(currentPerson)) persons.Add(currentPerson);
            if (dat.CurrentPerson.FamilyTreeSpouseMaps != null)
            {
                persons.AddRange(dat.CurrentPerson.FamilyTreeSpouseMaps.Select(x => x.SpouseId).ToArray());
            }
            if (dat.CurrentPerson.FamilyTreeChildrenMaps != null)
            {
                persons.AddRange(dat.CurrentPerson.FamilyTreeChildrenMaps.Select(x => x.ChildrenId).ToArray());
            }
            persons = persons.Where(x => !string.IsNullOrEmpty(x)).Distinct().ToList();
            var personEntities = personrepository.DetachedEntities.Where(x => persons.AsQueryable().Contains(x.PersonId)).ToArray();
            if (personEntities != null && personEntities.Length != 0)
            {
                dat.CurrentPerson.FamilyTreePersons = personEntities.Select(x => new FamilyPersonDisplayData(x)).ToArray();
                FillAvatarUrl(dat.CurrentPerson.FamilyTreePersons);
            }
            // The permission helper runs only when manager status has not already granted amend
            // rights, so managers skip the extra check.
            if (!dat.IsCanAmend)
                dat.IsCanAmend = new FamilyTreePermissionHelper(service).HasPermission(dat.FamilyTree.TreeId, currentPerson);
            return dat;
        }

        [PermissionOperate("FamilyTree", Operate.Read)]
        public FamilyTreeResultData FindBySearchCriteria(FamilyTreeSearchCriteria criteria)
        {
            // Any filter is turned into a WHERE clause by SearchFilter, and the paged SELECT is
            // built by a view entity picked for the database provider in use.
            var dat = new FamilyTreeResultData();
            FamilyTreeViewEntity[] trees = null;
            long total = 0;
            string where = null;
            if (criteria.Filter != null && criteria.Filter.Length != 0)
            {
                where = SearchFilter.ComposeWhereClause(criteria.Filter);
            }

            var entity = FamilyTreeViewEntity.GetInstance(repository.GetDbContext().Database.ProviderName);

            var sql = entity.GetSelectTopFrom(criteria.limit, criteria.page, criteria.orderby.StringToDbField(), criteria.orderbytag, where);
            var viewRepository = this.repository.GetRepository<IRepository<FamilyTreeViewEntity>>();
            string errorMessage = null;
            // A failing query does not throw to the caller: the message is put into ErrorMessage
            // and Datas stays null with Total zero.
            try
            {
                trees = viewRepository.FromSql(sql).ToArray();
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
            }

            // The count query runs only when the page has rows, so an empty page or a failed query
            // reports Total as 0 without a second round trip.
            if (trees != null && trees.Length != 0)
            {
                sql = entity.GetSelectCountFrom(where);

                total = Convert.ToInt64(this.repository.ExecuteScalar(sql));
            }
            dat.Limit = criteria.limit;
            dat.Page = criteria.page;
            dat.Datas = trees;
            dat.Total = total;
            dat.ErrorMessage = errorMessage;
            return dat;
        }

        public object PrintBySearchCriteria(FamilyTreeSearchCriteria criteria)
        {
            // Export uses the same provider-specific view entity and criteria as
            // FindBySearchCriteria, with the Excel helper building the output.
            return new DataToExcelHelper<FamilyTreeViewEntity>(service).Print(repository.GetRepository<IRepository<FamilyTreeViewEntity>>(),
                FamilyTreeViewEntity.GetInstance(repository.GetDbContext().Database.ProviderName), criteria);
        }

        #endregion Find
        #region Insert
        [PermissionOperate("FamilyTree", Operate.Edit)]
        [UnitOfWork]
        public FamilyTreeData Insert(FamilyTreeData data)
        {
            // Tree names must be unique; an existing tree with the same name stops the insert with
            // a duplicate-name error before any write.
            var tree = repository.DetachedEntities.Where(x => x.TreeName == data.FamilyTree.TreeName).FirstOrDefault();
            if (tree != null)
            {
                throw new ValidatedException("家族名称已存在.");
            }
            Validate(data.FamilyTree);
            tree = new FamilyTreeEntity();

            data.FamilyTree.Copy(tree);
            var snService = this.service.ServiceProvider.GetService<ISecurityGeneratorNumberService>();
            // The new TreeId comes from the number generator service, with prefix "T" and a
            // "0000000" pattern, rather than from the client data copied just above.
            tree.TreeId = snService.GetNo("FAMILY_TREE", "TREE_ID", "T", "N", "0000000");

            // The tree is written at once because the permission row and the ancestor update below
            // both need its TreeId.
            repository.InsertNow(tree);

            // The creator becomes a valid manager of the new tree, which is what IsTreeManager
            // later checks for approvals.
            var permissionEntity = new FamilyTreePermissionEntity();
            permissionEntity.TreeId = tree.TreeId;
            permissionEntity.PersonId = tree.AncestorPersonId;
            permissionEntity.UserName = service.UserId;
            permissionEntity.ManagerIndc = "Y";
            permissionEntity.ValidIndc = "Y";
            InsertFamilyTreePermission(permissionEntity);

            var personrepository = repository.GetRepository<IRepository<FamilyPersonEntity>>();
            var ancestorEntity = personrepository.DetachedEntities.Where(x => x.PersonId == tree.AncestorPersonId).FirstOrDefault();
            // Assigning the TreeId attaches the ancestor person to the tree; the ancestor must
            // already exist, as the loaded entity is used without a null check.
            ancestorEntity.TreeId = tree.TreeId;
            personrepository.UpdateNow(ancestorEntity);
            var currentPerson = tree.AncestorPersonId;

            // Maps are saved for the person the client named, or for the ancestor when no person
            // id was sent.
            if (data.CurrentPerson != null && data.CurrentPerson.FamilyPerson != null && string.IsNullOrEmpty(data.CurrentPerson.FamilyPerson.PersonId) == false)
            {
                currentPerson = data.CurrentPerson.FamilyPerson.PersonId;
            }
            // ToLookup is run here only for its key selector, which assigns the new TreeId to
            // every incoming spouse map; the lookup it returns is not used. The next line does the
            // same for child maps.
            if (data.CurrentPerson != null && data.CurrentPerson.FamilyTreeSpouseMaps != null && data.CurrentPerson.FamilyTreeSpouseMaps.Length != 0) data.CurrentPerson.FamilyTreeSpouseMaps.ToLookup(x => x.TreeId = tree.TreeId);
            if (data.CurrentPerson != null && data.CurrentPerson.FamilyTreeChildrenMaps != null && data.CurrentPerson.FamilyTreeChildrenMaps.Length != 0) data.CurrentPerson.FamilyTreeChildrenMaps.ToLookup(x => x.TreeId = tree.TreeId);

            if (data.CurrentPerson != null)
            {
                SaveSpouseMaps(currentPerson, data.CurrentPerson.FamilyTreeSpouseMaps);

                SaveSonMaps(currentPerson, data.CurrentPerson.FamilyTreeChildrenMaps);
            }
            // Re-reading through FindByCurrentPerson returns the stored state, including
            // renumbered map order and permission flags.
            return FindByCurrentPerson(tree.TreeId, currentPerson);
        }

        /// <summary>
        /// Writes the row at once with no duplicate check; RequestFamilyTreePermission does its own
        /// check before calling this.
        /// </summary>
        public void InsertFamilyTreePermission(FamilyTreePermissionEntity treePermissionEntity)
        {
            var permissionRepository = repository.GetRepository<IRepository<FamilyTreePermissionEntity>>();
            permissionRepository.InsertNow(treePermissionEntity);
        }
        [PermissionOperate("FamilyTree", Operate.Read)]
        [UnitOfWork]
        public void RequestFamilyTreePermission(string treeId, string currentPersonId)
        {
            var ftpRepository = repository.GetRepository<IRepository<FamilyTreePermissionEntity>>();
            // Repeat requests do nothing: a row already existing for this tree, person and user,
            // pending or approved, ends the call.
            var ftpEntity = ftpRepository.DetachedEntities.Where(x => x.TreeId == treeId && x.PersonId == currentPersonId && this.service.UserId == x.UserName).FirstOrDefault();
            if (ftpEntity != null) return;
            ftpEntity = new FamilyTreePermissionEntity();
            ftpEntity.TreeId = treeId;
            ftpEntity.PersonId = currentPersonId;
            ftpEntity.UserName = service.UserId;
            // New requests start as non-manager and not valid, which is the pending state that
            // FindByCurrentPerson shows to non-managers.
            ftpEntity.ManagerIndc = "N";
            ftpEntity.ValidIndc = "N";
            InsertFamilyTreePermission(ftpEntity);
        }
        private bool IsTreeManager(string treeId)
        {
            var ftpRepository = repository.GetRepository<IRepository<FamilyTreePermissionEntity>>();
            // Only a row that is both manager ("Y") and valid ("Y") counts, so a pending request
            // never confers manager rights.
            return ftpRepository.DetachedEntities.Any(x => x.TreeId == treeId && x.UserName == service.UserId && x.ManagerIndc == "Y" && x.ValidIndc == "Y");
        }
        [PermissionOperate("FamilyTree", Operate.Read)]
        [UnitOfWork]
        public void ApproveFamilyTreePermission(string treeId, string currentPersonId, string userName, string managerIndc)
        {
            var ftpRepository = repository.GetRepository<IRepository<FamilyTreePermissionEntity>>();
            // Only a valid tree manager may approve; anyone else gets a "not administrator" error
            // before any lookup.
            if (!IsTreeManager(treeId))
            {
                throw new ValidatedException("您不是管理员");
            }
            var ftpEntity = ftpRepository.DetachedEntities.Where(x => x.TreeId == treeId && x.PersonId == currentPersonId && userName == x.UserName).FirstOrDefault();
            // A request not found for that tree, person and user is ignored without error.
            if (ftpEntity == null) return;
            // Approval marks the row valid and sets the manager flag to whatever the caller
            // passes, so the approver chooses whether the requester becomes a manager.
            ftpEntity.ManagerIndc = managerIndc;
            ftpEntity.ValidIndc = "Y";
            ftpRepository.UpdateNow(ftpEntity);
        }
        [PermissionOperate("FamilyTree", Operate.Read)]
        [UnitOfWork]
        public void RejectFamilyTreePermission(string treeId, string currentPersonId, string userName)
        {
            var ftpRepository = repository.GetRepository<IRepository<FamilyTreePermissionEntity>>();
            // Rejection has the same manager gate as approval.
            if (!IsTreeManager(treeId))
            {
                throw new ValidatedException("您不是管理员");
            }
            var ftpEntity = ftpRepository.DetachedEntities.Where(x => x.TreeId == treeId && x.PersonId == currentPersonId && userName == x.UserName).FirstOrDefault();
            if (ftpEntity == null) return;
            // Rejection deletes the request row outright, so the user may send a new request
            // later.
            ftpRepository.DeleteNow(ftpEntity);
        }

        /// <summary>
        /// Replaces all spouse maps of one person: existing maps are found through the view and
        /// deleted by key, then the given maps are inserted. A null or empty array therefore clears
        /// the person's spouses.
        /// </summary>
        private void SaveSpouseMaps(string personId, FamilyTreeSpouseMapViewEntity[] maps)
        {
            var sprepository = repository.GetRepository<IRepository<FamilyTreeSpouseMapViewEntity>>();
            var spnrepository = repository.GetRepository<IRepository<FamilyTreeSpouseMapEntity>>();
            var personrepository = repository.GetRepository<IRepository<FamilyPersonEntity>>();
            FamilyPersonEntity person;
            // Old maps are matched on PersonId alone, so maps of this person under any tree are
            // removed, each deleted with its own TreeId.
            var oldmaps = sprepository.Entities.Where(x => x.PersonId == personId).ToArray();
            if (oldmaps != null && oldmaps.Length != 0) 
            { 
                foreach (var old in oldmaps) 
                {
                    spnrepository.DeleteNow(new FamilyTreeSpouseMapEntity()
                    {
                        TreeId = old.TreeId
                        ,
                        PersonId = personId
                        ,
                        SpouseId = old.SpouseId
                    });
                } 
            }
            if (maps == null || maps.Length == 0) return;
            var orderby = 1;
            // Stored order is renumbered from 1 following the incoming Orderby; for example
            // incoming values 5, 2, 9 are sorted to 2, 5, 9 and saved as 1, 2, 3.
            var datas = maps.OrderBy(x => x.Orderby).ToArray();
            for (var i = 0; i < datas.Length; i++)
            {
                var map = datas[i];
                // A spouse who belongs to no tree yet is pulled into the map's tree; a spouse
                // already in a tree keeps its TreeId.
                person = personrepository.DetachedEntities.Where(x => x.PersonId == map.SpouseId && string.IsNullOrEmpty(x.TreeId)).FirstOrDefault();
                if (person != null)
                {
                    person.TreeId = map.TreeId;
                    personrepository.Update(person);
                }
                spnrepository.InsertNow(new FamilyTreeSpouseMapEntity()
                {
                    TreeId = map.TreeId,
                    PersonId = personId,
                    SpouseId = map.SpouseId,
                    MarryDateText = map.MarryDateText,
                    MarryDate = map.MarryDate,
                    DivorceDateText = map.DivorceDateText,
                    DivorceDate = map.DivorceDate,
                    MarryType = map.MarryType,
                    IsCurrent = map.IsCurrent,
                    Remark = map.Remark,
                    Orderby = orderby++
                });
            }
        }
        /// <summary>
        /// Same replace-all approach as SaveSpouseMaps, for child maps; each child map also carries
        /// the SpouseId of the other parent and a relation type.
        /// </summary>
        private void SaveSonMaps(string personId, FamilyTreeChildrenMapViewEntity[] maps)
        {
            var childrenViewRepository = repository.GetRepository<IRepository<FamilyTreeChildrenMapViewEntity>>();
            var childrenRepository = repository.GetRepository<IRepository<FamilyTreeChildrenMapEntity>>();
            var personrepository = repository.GetRepository<IRepository<FamilyPersonEntity>>();
            FamilyPersonEntity person;
            var oldmaps = childrenViewRepository.Entities.Where(x => x.PersonId == personId).ToArray();
            if (oldmaps != null && oldmaps.Length != 0)
            {
                foreach (var old in oldmaps)
                {
                    childrenRepository.DeleteNow(new FamilyTreeChildrenMapEntity()
                    {
                        TreeId = old.TreeId
                        ,
                        PersonId = personId
                        ,
                        ChildrenId = old.ChildrenId
                    });
                }
            }
            if (maps == null || maps.Length == 0) return;
            var orderby = 1;
            var datas = maps.OrderBy(x => x.Orderby).ToArray();
            for (var i = 0; i < datas.Length; i++)
            {
                var map = datas[i];
                // As with spouses, only a child with no TreeId is moved into the map's tree.
                person = personrepository.DetachedEntities.Where(x => x.PersonId == map.ChildrenId && string.IsNullOrEmpty(x.TreeId)).FirstOrDefault();
                if (person != null)
                {
                    person.TreeId = map.TreeId;
                    personrepository.Update(person);
                }
                childrenRepository.InsertNow(new FamilyTreeChildrenMapEntity()
                {
                    TreeId = map.TreeId,
                    PersonId = personId,
                    SpouseId = map.SpouseId,
                    ChildrenId = map.ChildrenId,
                    RelationType = map.RelationType,
                    Remark = map.Remark,
                    Orderby = orderby++
                });
            }
        }
        /// <summary>
        /// Checks string fields of the tree against the schema rows of the family_tree table
        /// through ValidateHelper.
        /// </summary>
        private void Validate(FamilyTreeEntity d)
        {
            var schemaService = this.service.ServiceProvider.GetRequiredService<ISysTableSchemaViewService>();
            var rows = schemaService.FindByTableName("family_tree");
            ValidateHelper.ValidateString(d, rows.ToArray());
        }

        #endregion Insert
        #region Update

        [PermissionOperate("FamilyTree", Operate.Update)]
        [UnitOfWork]
        public FamilyTreeData Update(FamilyTreeData data)
        {
            FamilyTreeEntity tree = null;
            // The name uniqueness check runs only when the name differs from OrgTreeName, so
            // saving a tree under its own name does not clash with itself.
            if (data.FamilyTree.TreeName != data.FamilyTree.OrgTreeName)
            {
                tree = repository.DetachedEntities.Where(x => x.TreeName == data.FamilyTree.TreeName).FirstOrDefault();
                if (tree != null)
                {
                    throw new ValidatedException("家族名称已存在.");
                }
            }
            tree = repository.DetachedEntities.Where(x => x.TreeId == data.FamilyTree.TreeId)
                .FirstOrDefault();
            Validate(data.FamilyTree);
            // Edit rights are checked against the tree's ancestor person, not the person whose
            // maps are being saved.
            var isHasPermission = new FamilyTreePermissionHelper(service).HasPermission(tree.TreeId, tree.AncestorPersonId);
            if (!isHasPermission)
            {
                throw new ValidatedException("您没有修改权限.");
            }
            // Client fields are copied onto the loaded entity, so the row written is the stored
            // tree with the incoming values laid over it.
            data.FamilyTree.Copy(tree);
            repository.UpdateNow(tree);

            // Maps are saved for the person sent by the client, falling back to the ancestor when
            // none is given, as in Insert.
            var currentPerson = data.CurrentPerson?.FamilyPerson?.PersonId;
            if (string.IsNullOrEmpty(currentPerson)) currentPerson = tree.AncestorPersonId;
            // As in Insert, ToLookup is used only for its selector's side effect of stamping the
            // tree's id on each incoming map.
            if (data.CurrentPerson != null && data.CurrentPerson.FamilyTreeSpouseMaps != null && data.CurrentPerson.FamilyTreeSpouseMaps.Length != 0) data.CurrentPerson.FamilyTreeSpouseMaps.ToLookup(x => x.TreeId = tree.TreeId);
            if (data.CurrentPerson != null && data.CurrentPerson.FamilyTreeChildrenMaps != null && data.CurrentPerson.FamilyTreeChildrenMaps.Length != 0) data.CurrentPerson.FamilyTreeChildrenMaps.ToLookup(x => x.TreeId = tree.TreeId);

            if (data.CurrentPerson != null)
            {
                SaveSpouseMaps(currentPerson, data.CurrentPerson.FamilyTreeSpouseMaps);

                SaveSonMaps(currentPerson, data.CurrentPerson.FamilyTreeChildrenMaps);
            }
            return FindByCurrentPerson(data.FamilyTree.TreeId, currentPerson);
        }

        #endregion Update
        #region Delete
        [PermissionOperate("FamilyTree", Operate.Delete)]
        [UnitOfWork]
        public void Delete(string key)
        {
            // An unknown key returns quietly, which lets Deletes pass ids that are already gone.
            var ent = repository.DetachedEntities.Where(x => x.TreeId == key).FirstOrDefault();
            if (ent == null) return;

            var isHasPermission = new FamilyTreePermissionHelper(service).HasPermission(ent.TreeId, ent.AncestorPersonId);
            if (!isHasPermission)
            {
                throw new ValidatedException("您没有删除权限.");
            }
            // Order: the tree row, then the ancestor person, then the ancestor's spouse maps, then
            // the child maps and every descendant's maps below it.
            repository.DeleteNow(ent);
            var personrepository = repository.GetRepository<IRepository<FamilyPersonEntity>>();
            var ancestor = personrepository.DetachedEntities.Where(x => x.PersonId == ent.AncestorPersonId).FirstOrDefault();
            if(ancestor != null)
            {
                personrepository.DeleteNow(ancestor);
            }
            DeleteSpouses(ent.AncestorPersonId);
            DeleteChildrens(ent.AncestorPersonId);
        }

        /// <summary>
        /// Deletes all spouse maps where the given person is the PersonId side; spouse person rows
        /// are left in place.
        /// </summary>
        private void DeleteSpouses(string personId)
        {
            var spnrepository = repository.GetRepository<IRepository<FamilyTreeSpouseMapEntity>>();
            var spnmaps = spnrepository.Entities.Where(x => x.PersonId == personId).ToArray();
            if (spnmaps != null && spnmaps.Length != 0)
            {
                spnrepository.DeleteNow(spnmaps);
            }
        }
        /// <summary>
        /// Deletes the person's child maps, then recurses on each child to remove that child's own
        /// child and spouse maps, one generation per call until a person has no child maps. Child
        /// person rows are not deleted.
        /// </summary>
        private void DeleteChildrens(string personId)
        {
            var childrenRepository = repository.GetRepository<IRepository<FamilyTreeChildrenMapEntity>>();
            var childrenMaps = childrenRepository.Entities.Where(x => x.PersonId == personId).ToArray();
            if (childrenMaps != null && childrenMaps.Length != 0)
            {
                childrenRepository.DeleteNow(childrenMaps);
            }
            // The array was loaded before the delete, so it still holds the child ids to descend
            // into.
            foreach (var map in childrenMaps)
            {
                DeleteChildrens(map.ChildrenId);
                DeleteSpouses(map.ChildrenId);
            }
        }

        [PermissionOperate("FamilyTree", Operate.Delete)]
        [UnitOfWork]
        public void Deletes(string[] keys)
        {
            // Each key goes through Delete with its own permission check; the first key that fails
            // the check throws and stops the loop.
            foreach (var key in keys)
            {
                Delete(key);
            }
        }


        #endregion Delete
    }
}
