/*
 * Declares locale operations on the generic service base keyed by LocaleEntityKey: select options
 * per group with an optional blank entry, full and criteria lookup, bulk update from LocaleData,
 * and an untyped Copy.
 */
using RalreVel.Core.Service;
using RalreVel.Security.Data;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;

namespace RalreVel.Security.Service
{
    public interface ILocaleService : IServiceBase<LocaleEntity, LocaleEntityKey, LocaleSearchCriteria>
    {
        SelectOption[] FindSelectOption(string groupName, bool blank);
        LocaleEntity[] FindAll();
        LocaleResultData FindBySearchCriteria(LocaleSearchCriteria criteria);
        void UpdateLocaleData(LocaleData data);
        object Copy();
    }
}
