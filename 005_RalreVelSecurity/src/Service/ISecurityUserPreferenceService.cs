/*
 * Declares user preference storage keyed by SecurityUserPreferenceEntityKey. Search returns a
 * plain entity array, not a result data wrapper, and printing returns an untyped object.
 */
using RalreVel.Core.Service;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;

namespace RalreVel.Security.Service
{
    public interface ISecurityUserPreferenceService : IServiceBase<SecurityUserPreferenceEntity, SecurityUserPreferenceEntityKey, SecurityUserPreferenceSearchCriteria>
    {
        SecurityUserPreferenceEntity[] FindBySearchCriteria(SecurityUserPreferenceSearchCriteria criteria);
        object PrintBySearchCriteria(SecurityUserPreferenceSearchCriteria criteria);
    }
}
