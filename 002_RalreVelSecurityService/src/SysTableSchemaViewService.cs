/*
 * Reads the schema rows recorded for one table from the table schema view, through a repository
 * obtained once at construction.
 */
using System.Collections.Generic;
using System.Linq;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Service;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;

namespace RalreVel.Security.Service
{
    public class SysTableSchemaViewService : ISysTableSchemaViewService
    {
        private readonly IRepository<SysTableSchemaViewEntity> repository;
        private readonly IApplicationService service;

        public SysTableSchemaViewService(IApplicationService service)
        {
            repository = service.GetRepository<IRepository<SysTableSchemaViewEntity>>();
            this.service = service;
        }

        public List<SysTableSchemaViewEntity> FindByTableName(string tableName)
        {
            // Matching is exact equality on the table name. An unknown or null name yields an
            // empty list, not null.
            return repository.DetachedEntities.Where(x => x.TableName == tableName).ToList();
        }
    }
}
