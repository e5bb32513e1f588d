using Microsoft.Extensions.Configuration;

namespace RalreVel.Core.Service
{
    /// <summary>
    /// Appends lines to FileLog:Path, or to ralrevel.log in the program's folder.
    /// </summary>
    public class FileLog
    {
        private readonly string path;

        public FileLog(IConfiguration configuration)
        {
            path = configuration["FileLog:Path"] ?? Path.Combine(AppContext.BaseDirectory, "ralrevel.log");
        }

        public void WriteToFile(string message)
        {
            File.AppendAllText(path, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {message}{Environment.NewLine}");
        }
    }
}
