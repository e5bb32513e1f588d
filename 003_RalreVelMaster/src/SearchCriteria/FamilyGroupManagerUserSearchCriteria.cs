/*
 * Extends the shared search criteria with a family name and a folder name to filter on.
 */
using RalreVel.Core.Service;
using System.ComponentModel.DataAnnotations;
using RalreVel.Core.Authorization;

namespace RalreVel.Master.SearchCriteria;

[TypeScript]
public class FamilyGroupManagerUserSearchCriteria : AbstractSearchCriteria
{
    
    public string FamilyName { get; set; }

    
    public string FolderName { get; set; }
}
