/*
 * Declares one method returning yes/no select options, optionally including a blank entry.
 */
using RalreVel.Core.Service;

namespace RalreVel.Security.Service
{
    public interface IYesNoPolicyService : IService
    {
        SelectOption[] FindSelectOption(bool blank);
    }
}
