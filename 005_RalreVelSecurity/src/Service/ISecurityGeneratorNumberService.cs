/*
 * Declares number generation on top of entity maintenance for SecurityGeneratorNumberEntity keyed
 * by int. Numbers are requested per system and subsystem pair, and overloads add a prefix, then
 * format options.
 */
using RalreVel.Core.Service;
using RalreVel.Security.Data;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;

namespace RalreVel.Security.Service
{
    public interface ISecurityGeneratorNumberService : IServiceBase<SecurityGeneratorNumberEntity, int, SecurityGeneratorNumberSearchCriteria>
    {
        SecurityGeneratorNumberResultData FindBySearchCriteria(SecurityGeneratorNumberSearchCriteria criteria);
        object PrintBySearchCriteria(SecurityGeneratorNumberSearchCriteria criteria);

        /// <summary>
        /// GetNo returns the number as a string; the longest overload also takes a refresh period
        /// and a format.
        /// </summary>
        string GetNo(string systemId, string subsystemId);
        string GetNo(string systemId, string subsystemId, string prefix);
        string GetNo(string systemId, string subsystemId, string prefix, string refreshPeriod, string format);

        /// <summary>
        /// GetNextId returns an int instead; its longest overload adds an int length after the
        /// format.
        /// </summary>
        int GetNextId(string systemId, string subsystemId);
        int GetNextId(string systemId, string subsystemId, string prefix);
        int GetNextId(string systemId, string subsystemId, string prefix, string format);
        int GetNextId(string systemId, string subsystemId, string prefix, string format, int length);
    }
}
