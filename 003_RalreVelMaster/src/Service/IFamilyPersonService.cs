/*
 * Declares family person operations keyed by string: reading all persons, searching and printing
 * them, and deleting several at once by their keys.
 */
using System.Transactions;

using RalreVel.Core.Service;
using RalreVel.Master.Data;
using RalreVel.Master.Entity;

using RalreVel.Master.SearchCriteria;

namespace RalreVel.Master.Service
{
    public interface IFamilyPersonService : IServiceBase<FamilyPersonData, string, FamilyPersonSearchCriteria>
    {
        FamilyPersonEntity[] FindAll();
        FamilyPersonResultData FindBySearchCriteria(FamilyPersonSearchCriteria criteria);
        object PrintBySearchCriteria(FamilyPersonSearchCriteria criteria);

        void Deletes(string[] keys);
    }
}
