/*
 * Adds a family name and a flag that defaults to false to the shared search criteria for file
 * searches.
 */
using RalreVel.Core.Service;
using System.ComponentModel.DataAnnotations;
using RalreVel.Core.Authorization;

namespace RalreVel.Master.SearchCriteria;

[TypeScript]
public class DmsFileSearchCriteria : AbstractSearchCriteria
{
    
    public string FamilyName { get; set; }

    
    public bool UserIdIndc { get; set; } = false;
}
