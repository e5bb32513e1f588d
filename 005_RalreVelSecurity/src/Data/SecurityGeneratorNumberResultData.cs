/*
 * Extends the search-criteria result with the SecurityGeneratorNumberEntity rows found, exposed
 * through Datas as in the other result classes.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.Service;
using RalreVel.Security.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace RalreVel.Security.Data
{
    [TypeScript]
    public class SecurityGeneratorNumberResultData : SearchCriteriaResultData
    {
        public SecurityGeneratorNumberEntity[] Datas { get; set; }
    }
}
