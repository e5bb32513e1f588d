/*
 * Holds operation name strings; UPDATE shares the value "Amend" with AMEND, and only SEARCH is
 * written in upper case.
 */
namespace RalreVel.Security.Policy
{
    public class OperationContractPolicy
    {
        public const string FIND_BY_KEY = "FindByKey";
        public const string FIND_BY_PREDICATE = "FindByPredicate";
        public const string FIND_BY_SEARCH_CRITERIA = "FindBySearchCriteria";

        public const string SEARCH = "SEARCH";
        public const string CREATE = "Create";
        public const string AMEND = "Amend";
        public const string DELETE = "Delete";

        public const string UPDATE = "Amend";
    }
}
