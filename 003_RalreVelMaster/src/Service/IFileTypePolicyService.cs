/*
 * Exposes file type policies only as select options, built by FindSelectOption with a blank flag.
 */
using RalreVel.Core.Service;
using RalreVel.Master.Data;
using RalreVel.Master.Entity;
using RalreVel.Master.SearchCriteria;

namespace RalreVel.Master.Service
{
    public interface IFileTypePolicyService : IService
    {
        SelectOption[] FindSelectOption(bool blank);
    }
}
