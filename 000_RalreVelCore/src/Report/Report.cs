using ClosedXML.Excel;
using Microsoft.AspNetCore.Mvc;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Service;

namespace RalreVel.Core.Report
{
    /// <summary>
    /// One header line of a report: a search column and its condition.
    /// </summary>
    public class TemplateHeader
    {
        public string? Name { get; set; }
        public string? Value { get; set; }
    }

    /// <summary>
    /// Writes rows to an .xlsx workbook and returns it as a file download.
    /// </summary>
    public class DataToExcelHelper<T> where T : class
    {
        public DataToExcelHelper(IApplicationService service)
        {
        }

        /// <summary>
        /// The rows of the entity's table that the criteria's filter, and the further filter where
        /// one is given, select, as a workbook named by the criteria's ReportName.
        /// </summary>
        public object Print(IRepository<T> repository, ViewEntityBase entity, AbstractSearchCriteria criteria,
            Func<IQueryable<T>, IQueryable<T>>? filter = null)
        {
            var conditionMessage = string.Empty;
            var headers = new List<TemplateHeader>();
            var presetData = new Dictionary<string, Dictionary<string, object>>();
            var columns = criteria.PackSearchCriteriaDisplay(ref headers, ref conditionMessage, presetData);
            var rows = repository.FromSql($"{entity.GetSelectFrom()} where 1=1 {conditionMessage}");
            var datas = (filter == null ? rows : filter(rows)).ToArray();
            return ToExcel(criteria.ReportName, criteria.ReportName, columns, headers.ToArray(), datas, presetData);
        }

        /// <summary>
        /// The header lines first, then a row of column names and one row per data item; a value
        /// that presetData maps for its column is written as its display text.
        /// </summary>
        public object ToExcel(string? reportName, string? sheetName, object columns, TemplateHeader[] headers, T[] datas,
            Dictionary<string, Dictionary<string, object>> presetData)
        {
            reportName = string.IsNullOrEmpty(reportName) ? typeof(T).Name : reportName;
            var properties = typeof(T).GetProperties().Where(x => x.CanRead && x.GetIndexParameters().Length == 0).ToArray();
            if (columns is string[] names && names.Length > 0)
                properties = properties.Where(x => names.Contains(x.Name)).ToArray();

            using var workbook = new XLWorkbook();
            var sheet = workbook.Worksheets.Add(string.IsNullOrEmpty(sheetName) ? reportName : sheetName);
            var row = 1;
            foreach (var header in headers ?? [])
            {
                sheet.Cell(row, 1).Value = header.Name;
                sheet.Cell(row++, 2).Value = header.Value;
            }
            for (var i = 0; i < properties.Length; i++)
                sheet.Cell(row, i + 1).Value = properties[i].Name;
            foreach (var data in datas ?? [])
            {
                row++;
                for (var i = 0; i < properties.Length; i++)
                {
                    var value = properties[i].GetValue(data);
                    if (value != null && presetData != null && presetData.TryGetValue(properties[i].Name, out var preset)
                        && preset.TryGetValue(value.ToString(), out var display))
                        value = display;
                    sheet.Cell(row, i + 1).Value = XLCellValue.FromObject(value);
                }
            }
            using var stream = new MemoryStream();
            workbook.SaveAs(stream);
            return new FileContentResult(stream.ToArray(), "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet")
            {
                FileDownloadName = reportName + ".xlsx"
            };
        }
    }
}
