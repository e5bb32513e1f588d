/*
 * Declares maintenance of help content at two levels, functions addressed by function name and
 * features addressed by group code, each with find, save and delete. FindAll returns a single
 * SecurityHelpFunctionData, not an array.
 */
using RalreVel.Core.Service;
using RalreVel.Security.Data;
using RalreVel.Security.SearchCriteria;

namespace RalreVel.Security.Service
{
    public interface ISecurityHelpFunctionService : IServiceBase<SecurityHelpFunctionData, string, SecurityHelpFunctionSearchCriteria>
    {
        SecurityHelpFunctionData FindAll();
        SecurityHelpFunctionResultData FindBySearchCriteria(SecurityHelpFunctionSearchCriteria criteria);
        /// <summary>
        /// Shares the criteria type with FindBySearchCriteria but queries the feature level.
        /// </summary>
        SecurityHelpFunctionResultData FindFeatureBySearchCriteria(SecurityHelpFunctionSearchCriteria criteria);
        SecurityHelpFunctionData FindByFunctionName(string functionName);
        SecurityHelpFunctionData SaveFunction(SecurityHelpFunctionData data);
        void DeleteByFunctionName(string functionName);
        /// <summary>
        /// Feature groups use SecurityHelpFeatureData and are keyed by group code instead of
        /// function name.
        /// </summary>
        SecurityHelpFeatureData FindByGroupCode(string groupCode);
        SecurityHelpFeatureData SaveFeatureGroup(SecurityHelpFeatureData data);
        void DeleteByGroupCode(string groupCode);

        /// <summary>
        /// Returns function display records for filling a function-name choice list.
        /// </summary>
        SecurityFunctionDisplayData[] FindFunctionNameOptions();
    }
}
