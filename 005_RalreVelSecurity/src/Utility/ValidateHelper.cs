/*
 * Checks an object's string properties against a table's schema rows: Validate loads the rows for
 * a table name, and ValidateString throws on the first string longer than its column's maximum.
 */
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using System.ComponentModel;
using RalreVel.Core.Service;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Security.Entity;

namespace RalreVel.Security.Utility
{
    public class ValidateHelper
    {
        public static void Validate(IApplicationService service, dynamic data, string tableName)
        {
            List<SysTableSchemaViewEntity> sysTableSchemas = service.GetRepository<IRepository<SysTableSchemaViewEntity>>().DetachedEntities.Where(x => x.TableName == tableName).ToList();

            ValidateString(data, sysTableSchemas.ToArray());
        }

        public static void ValidateString(dynamic data, SysTableSchemaViewEntity[] sysTableSchemas)
        {
            var props = data.GetType().GetProperties();

            foreach (var prop in props)
            {
                var propName = prop.Name;
                // Schema field names match with underscores removed and case ignored, so field
                // user_name matches property UserName; the first matching row wins.
                var property = sysTableSchemas.Where(x => x.FieldName.Replace("_", "").ToLower() == propName.ToLower()).FirstOrDefault();
                if (property == null) continue;

                if (property.TypeOfName != "string") continue;
                
                if (string.IsNullOrEmpty(prop.GetValue(data, null))) continue;

                var maxLength = property.MaxLength;
                
                object[] attributes = prop.GetCustomAttributes(typeof(DescriptionAttribute), true);
                string title = propName;

                // The first Description attribute names the field in the error; without one, the
                // property name is used.
                if (attributes != null && attributes.Length > 0)
                    title = ((DescriptionAttribute)attributes[0]).Description;

                // With MaxLength 20, a 21-character value throws and a 20-character value passes;
                // the throw stops the checks of all later properties.
                if (((string)prop.GetValue(data, null)).Length > maxLength)
                {
                    throw new ValidatedException(string.Format("{0}长度不能超过【{1}】字符.", title, maxLength));
                }
            }
        }

    }
}
