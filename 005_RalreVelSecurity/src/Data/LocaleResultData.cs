/*
 * Extends the search-criteria result with an array of LocaleDisplayData rows in Datas.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.Service;
using RalreVel.Security.Entity;

namespace RalreVel.Security.Data
{
    public class LocaleResultData : SearchCriteriaResultData
    {
        public LocaleDisplayData[] Datas { get; set; }
    }
}
