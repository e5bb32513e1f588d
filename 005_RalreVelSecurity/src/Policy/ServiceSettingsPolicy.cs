/*
 * Names the configuration keys for file storage, request path, Excel output and Ffmpeg settings,
 * and reads directory values from the IApplicationService configuration. The single-key getters
 * return the raw setting. The Dms getters join a scale, backup or upload base directory with the
 * DmsFileDirectory setting. FileTypePolicy builds its URLs and disk paths on top of these.
 */
using System.IO;

using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;

namespace RalreVel.Security.Policy
{
    public class ServiceSettingsPolicy
    {
        /// <summary>
        /// Keys use ':' to address a nested section, e.g. FileServiceSettings:RequestPath is
        /// RequestPath inside FileServiceSettings.
        /// </summary>
        public const string  PhysicalFileDirectory  = "FileServiceSettings:PhysicalFileDirectory";
        public const string  ScaleFileDirectory     = "FileServiceSettings:ScaleFileDirectory";
        public const string  BackupFileDirectory    = "FileServiceSettings:BackupFileDirectory";
        public const string  UploadFileDirectory    = "FileServiceSettings:UploadFileDirectory";
        public const string  DmsFileDirectory       = "FileServiceSettings:DmsFileDirectory";
        public const string  RequestPath            = "FileServiceSettings:RequestPath";
        public const string  ExcelOutputDirectory   = "FileServiceSettings:ExcelOutputDirectory";
        public const string  FfmpegPath             = "Ffmpeg:Path";
        public const string  FfmpegPictrue          = "Ffmpeg:Pictrue";
        public const string  FfmpegArguments        = "Ffmpeg:Arguments";

        public static string GetPhysicalFileDirectory(IApplicationService service)
        {
            return service.Configuration[PhysicalFileDirectory];
        }

        public static string GetUploadFileDirectory(IApplicationService service)
        {
            return service.Configuration[UploadFileDirectory];
        }

        public static string GetBackupFileDirectory(IApplicationService service)
        {
            return service.Configuration[BackupFileDirectory];
        }
        public static string GetScaleFileDirectory(IApplicationService service)
        {
            return service.Configuration[ScaleFileDirectory];
        }

        /// <summary>
        /// Path.Combine throws when either setting is null, and a rooted DmsFileDirectory value
        /// replaces the base: "/data/scale" plus "dms" gives "/data/scale/dms", but plus "/dms"
        /// gives "/dms".
        /// </summary>
        public static string GetDmsFileScaleDirectory(IApplicationService service)
        {
            return Path.Combine(service.Configuration[ScaleFileDirectory], service.Configuration[DmsFileDirectory]);
        }
        /// <summary>
        /// FileTypePolicy uses this directory for most of its URLs and for PackFilePath.
        /// </summary>
        public static string GetDmsFileBackupDirectory(IApplicationService service)
        {
            return Path.Combine(service.Configuration[BackupFileDirectory], service.Configuration[DmsFileDirectory]);
        }

        public static string GetDmsFileUploadDirectory(IApplicationService service)
        {
            return Path.Combine(service.Configuration[UploadFileDirectory], service.Configuration[DmsFileDirectory]);
        }
    }
}
