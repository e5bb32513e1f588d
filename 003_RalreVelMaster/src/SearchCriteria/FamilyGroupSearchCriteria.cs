/*
 * Declares family-group search criteria that add nothing to the base class.
 */
using RalreVel.Core.Service;
using System.ComponentModel.DataAnnotations;
using RalreVel.Core.Authorization;

namespace RalreVel.Master.SearchCriteria;

[TypeScript]
public class FamilyGroupSearchCriteria : AbstractSearchCriteria
{
}
