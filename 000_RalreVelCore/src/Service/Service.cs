using System.Reflection;
using RalreVel.Core.Report;

namespace RalreVel.Core.Service
{
    /// <summary>
    /// A service interface that the program exposes at /{Name}/{Method}.
    /// </summary>
    public interface IService
    {
    }

    public interface IServiceBase<TData, TKey, TCriteria>
    {
        TData FindByKey(TKey key);
        TData Insert(TData data);
        TData Update(TData data);
        void Delete(TKey key);
    }

    /// <summary>
    /// A business rule that refuses the call; its message is shown to the user.
    /// </summary>
    public class ValidatedException : Exception
    {
        public ValidatedException()
        {
        }

        public ValidatedException(string message) : base(message)
        {
        }
    }

    public class SelectOption
    {
        public string? BindValue { get; set; }
        public string? DisplayName { get; set; }
    }

    public class SearchCriteriaResultData
    {
        public int Limit { get; set; }
        public int Page { get; set; }
        public long Total { get; set; }
        public string? ErrorMessage { get; set; }
    }

    /// <summary>
    /// One condition of a search: a column name, an operator (= when empty) and a value.
    /// </summary>
    public class FilterItem
    {
        public string? Column { get; set; }
        public string? Operator { get; set; }
        public string? Value { get; set; }
    }

    public abstract class AbstractSearchCriteria
    {
        /// <summary>
        /// Rows per page; the page number starts at 1.
        /// </summary>
        public int limit { get; set; } = 10;
        public int page { get; set; } = 1;
        /// <summary>
        /// A property name, and "asc" or "desc".
        /// </summary>
        public string? orderby { get; set; }
        public string? orderbytag { get; set; }
        public FilterItem[]? Filter { get; set; }
        public bool IsModal { get; set; }
        public string? ReportName { get; set; }

        /// <summary>
        /// Sets the report's header lines to the search conditions (the value as its display text
        /// where presetData maps it) and conditionMessage to their where clause; returns the
        /// columns to print, empty for all.
        /// </summary>
        public object PackSearchCriteriaDisplay(ref List<TemplateHeader> headers, ref string conditionMessage,
            Dictionary<string, Dictionary<string, object>> presetData)
        {
            conditionMessage = Filter == null ? "" : SearchFilter.ComposeWhereClause(Filter);
            foreach (var item in Filter ?? [])
            {
                if (string.IsNullOrEmpty(item.Value)) continue;
                object value = item.Value;
                var preset = presetData?.FirstOrDefault(x => x.Key.StringToDbField() == item.Column).Value;
                if (preset != null && preset.TryGetValue(item.Value, out var display)) value = display;
                headers.Add(new TemplateHeader { Name = item.Column, Value = $"{item.Operator ?? "="} {value}" });
            }
            return Array.Empty<string>();
        }
    }

    public static class SearchFilter
    {
        private static readonly string[] Operators = ["=", "<>", "!=", ">", ">=", "<", "<=", "like", "not like"];

        /// <summary>
        /// The filter as " and column op 'value'" terms, to follow "where 1=1"; items without a value
        /// are left out. A column must be a plain name and the operator a known one, and the value is
        /// quoted, so no filter can change the statement.
        /// </summary>
        public static string ComposeWhereClause(FilterItem[] filter)
        {
            var clause = "";
            foreach (var item in filter)
            {
                if (string.IsNullOrEmpty(item.Value)) continue;
                var op = string.IsNullOrWhiteSpace(item.Operator) ? "=" : item.Operator.Trim().ToLowerInvariant();
                if (item.Column == null || !System.Text.RegularExpressions.Regex.IsMatch(item.Column, "^[A-Za-z_][A-Za-z0-9_]*$"))
                    throw new ValidatedException("Invalid search column: " + item.Column);
                if (!Operators.Contains(op))
                    throw new ValidatedException("Invalid search operator: " + item.Operator);
                var value = item.Value.Replace("\\", "\\\\").Replace("'", "''");
                clause += $" and {item.Column} {op} '{value}'";
            }
            return clause;
        }
    }

    public static class ObjectCopyHelper
    {
        /// <summary>
        /// Copies each readable property of source into the writable property of the same name and
        /// a compatible type on target.
        /// </summary>
        public static void Copy(object source, object target)
        {
            if (source == null || target == null) return;
            foreach (var from in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var to = target.GetType().GetProperty(from.Name, BindingFlags.Public | BindingFlags.Instance);
                if (!from.CanRead || from.GetIndexParameters().Length > 0 || to == null || !to.CanWrite
                    || !to.PropertyType.IsAssignableFrom(from.PropertyType)) continue;
                to.SetValue(target, from.GetValue(source));
            }
        }
    }
}
