/*
 * Resolves localized display text from the locale table for the culture of the current request
 * context. ComposeMessage looks up one entry by group and name. GetComposeMessages applies it to
 * each value of an array to build value/display pairs, and GetDataSource feeds it every name in a
 * group. All reads go through the repository's detached entities, obtained once in the
 * constructor.
 */
using System.Collections.Generic;
using System.Linq;
using RalreVel.Core;
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.DependencyInjection.Request;
using RalreVel.Core.Policy;
using RalreVel.Core.Service;
using RalreVel.Security.Entity;

namespace RalreVel.Security.Service.DependencyInjection
{
    public class ServiceMessageManager : ILocaleMessageManager
    {
        private readonly IContext context;
        private readonly IApplicationService service;
        private IRepository<LocaleEntity> repository;

        public IApplicationService Service { get; set; }
        public LocaleEntity[] LocaleEntities { get; set; } = null;

        public static string SYSTEM = "system";
        public static string GUI_INFORMATION = "gui_information";
        public static string GUI_ERROR = "gui_error";

        public ServiceMessageManager(IApplicationService service, IContext context)
        {
            this.service = service;
            this.context = context;
            repository = service.GetRepository<IRepository<LocaleEntity>>();
        }

        public void InitLocale()
        {
        }

        public string ComposeMessage(string groupName, string name)
        {
            // The following source code is equivalent to getting the text directly from the Locale table in the database.
            // That is, using the user-defined Locale data table.
            var localeEntity = repository.DetachedEntities.
                Where(x => x.GroupName == groupName && x.Name == name && x.Lang == context.GetCulture()).
                FirstOrDefault();
            // A missing entry for the current culture is an error, not a fallback: no other
            // language is tried. One missing name also aborts a whole GetComposeMessages call.
            if (localeEntity == null) throw new ValidatedException();
            return localeEntity.Value;
        }

        public TableName<string>[] GetDataSource(string groupName)
        {
            // Names are read first, and each is then looked up again through ComposeMessage, one
            // query per name. A group holding names a and b yields two pairs: each pair's Value is
            // the name and its DisplayName is that name's text.
            var values = repository.DetachedEntities.
                Where(x => x.GroupName == groupName && x.Lang == context.GetCulture()).
                    Select(x => x.Name).ToArray();
            return GetComposeMessages(groupName, values);
        }

        public TableName<T>[] GetComposeMessages<T>(string groupName, T[] values)
        {
            // Null or empty input returns null rather than an empty array, so a group with no
            // entries for the culture also gives null from GetDataSource.
            if (values == null || values.Length == 0) return null;
            TableName<T> tableName = null;
            List<TableName<T>> result = new List<TableName<T>>();
            foreach (var value in values)
            {
                tableName = new TableName<T>();
                // Each value's ToString result is used as the locale name, so a non-string T only
                // resolves when that text equals a Name in the table.
                tableName.DisplayName = ComposeMessage(groupName, value.ToString());
                tableName.Value = value;
                result.Add(tableName);
            }
            return result.ToArray();
        }
    }
}
