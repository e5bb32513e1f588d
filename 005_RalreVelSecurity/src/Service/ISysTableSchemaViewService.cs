/*
 * Declares a single lookup that returns the schema view rows for a given table name as a list.
 */
using System.Collections.Generic;
using RalreVel.Core.Service;
using RalreVel.Security.Entity;

namespace RalreVel.Security.Service
{
    public interface ISysTableSchemaViewService : IService
    {
        List<SysTableSchemaViewEntity> FindByTableName(string tableName);
    }
}
