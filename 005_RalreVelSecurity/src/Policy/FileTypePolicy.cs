/*
 * Sorts file names into one-letter type codes by looking for known extensions, and turns stored
 * files into public URLs or disk paths. The URL builders take a base directory from
 * ServiceSettingsPolicy and cut the configured physical root out of it. They then add the
 * creator's folder and a folder named after the extension, or m3u8 for transcoded video, convert
 * separators to '/', and prefix the configured ApplicationUrl and request path. GetType decides
 * which base directory and file name PackUrl uses. Every member except the constructor is static,
 * and GetInstance is the only method that writes the shared static instance field.
 */
using System;
using System.IO;
using System.Linq;

using Microsoft.Extensions.DependencyInjection;

using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.DependencyInjection.Policy;
using RalreVel.Core.DependencyInjection.Request;

namespace RalreVel.Security.Policy
{
    public class FileTypePolicy : AbstractPolicy, IPolicy
    {
        /****************************************/
        /*            File Type                 */
        /****************************************/
        public const string VIDEO = "V";
        public const string AUDIO = "A";
        public const string PHOTO = "P";
        public const string DOCUMENT = "D";
        public const string LYRIC = "L";
        /// <summary>
        /// JPG is also the suffix given to video thumbnails in PackUrl; M3U8 names both the folder
        /// and the suffix of transcoded video playlists.
        /// </summary>
        public const string JPG = ".jpg";
        public const string M3U8 = ".m3u8";
        /// <summary>
        /// Overwritten by each GetInstance call, so it holds whatever the last lookup returned,
        /// including null when nothing is registered under the key.
        /// </summary>
        public static FileTypePolicy instance; 

        /// <summary>
        /// Fills the inherited values array with the five type codes in the order V, A, L, P, D.
        /// </summary>
        public FileTypePolicy(IContext context) : base(context)
        {
            values = new string[]{VIDEO,
                                  AUDIO,
                                  LYRIC,
                                  PHOTO,
                                  DOCUMENT
                                 };
        }
        /// <summary>
        /// Looks up the instance registered under the key "FileTypePolicy" in the service provider
        /// and stores it in the static field before returning it.
        /// </summary>
        public static FileTypePolicy GetInstance(IApplicationService service)
        {
            instance = service.ServiceProvider.GetKeyedService<FileTypePolicy>(typeof(FileTypePolicy).Name);
            return instance;
        }

        /// <summary>
        /// Lowercases the name and matches by substring, not by the final extension; the first
        /// matching group wins in the order lyric, photo, video, audio. So "Song.LRC" gives L and
        /// "clip.mp4" gives V, while null, empty or a name with none of the listed fragments gives
        /// D.
        /// </summary>
        public static string GetType(string value)
        {
          if (string.IsNullOrEmpty(value)) return DOCUMENT;

          if (value.ToLower().Contains(".lrc")) return LYRIC;

          if (value.ToLower().Contains(".jpeg") || value.ToLower().Contains(JPG) || 
              value.ToLower().Contains(".png")  || value.ToLower().Contains(".webp") || 
              value.ToLower().Contains(".bmp")  || value.ToLower().Contains(".gif")) return PHOTO;
          
          // Because the check uses Contains, a name such as "a.rmvb" also matches ".rm" and is
          // classed as video.
          if (value.ToLower().Contains(".avi")  || value.ToLower().Contains(".mpeg") || 
              value.ToLower().Contains(".mov")  || value.ToLower().Contains(".wmv")  || 
              value.ToLower().Contains(".mp4")  || value.ToLower().Contains(".mkv")  || 
              value.ToLower().Contains(".rm")   || value.ToLower().Contains(".flv")) return VIDEO;

          if (value.ToLower().Contains(".mid")  || value.ToLower().Contains(".mp3")  || 
              value.ToLower().Contains(".wav")  || value.ToLower().Contains(".flac") || 
              value.ToLower().Contains(".ape")  || value.ToLower().Contains(".wma")) return AUDIO;

          return DOCUMENT;
        }

        /// <summary>
        /// Each Is* helper only compares GetType's code, so null or empty input is never audio,
        /// photo, video or lyric.
        /// </summary>
        public static bool IsAudio(string value)
        {
          return GetType(value) == AUDIO ? true : false;
        }

        public static bool IsPhoto(string value)
        {
          return GetType(value) == PHOTO ? true : false;
        }

        public static bool IsVideo(string value)
        {
          return GetType(value) == VIDEO ? true : false;
        }

        public static bool IsLyric(string value)
        {
          return GetType(value) == LYRIC ? true : false;
        }

        /// <summary>
        /// Fixes transcodeIndc to "Y" and isPic to true, so photos come from the DMS backup
        /// directory and videos yield a .jpg thumbnail URL instead of the playlist.
        /// </summary>
        public static string PackPicUrl(IApplicationService service, string createdBy, string orderKey)
        {
            return PackUrl(service, createdBy ,orderKey, "Y", true);
        }

        /// <summary>
        /// Same as the full PackUrl with isPic false; for transcoded video this returns the m3u8
        /// playlist URL.
        /// </summary>
        public static string PackUrl(IApplicationService service, string createdBy, string orderKey, string transcodeIndc)
        {
            return PackUrl(service, createdBy ,orderKey, transcodeIndc, false);
        }

        /// <summary>
        /// Returns an empty string for names classified as DOCUMENT, since no branch matches them.
        /// Example: physical root "/data", DMS backup directory "/data/backup/dms", request path
        /// "/files", createdBy "u1" and orderKey "a.mp3" give subPath "/backup/dms" and url
        /// "/backup/dms/u1/mp3/". The result is ApplicationUrl + "/files/backup/dms/u1/mp3/a.mp3".
        /// </summary>
        public static string PackUrl(IApplicationService service, string createdBy, string orderKey, string transcodeIndc, bool isPic)
        {
            string result = string.Empty;
            string requestPath = service.Configuration["FileServiceSettings:RequestPath"] ?? "";
            string physicalFileDirectory = service.Configuration["FileServiceSettings:PhysicalFileDirectory"] ?? "";
            // Keeps the dot, e.g. ".mp3"; each branch removes it to name the folder.
            string extension = Path.GetExtension(orderKey);

            if (GetType(orderKey) == PHOTO)
            {
                // Photos use the backup directory only when transcodeIndc is exactly "Y"; any
                // other value, including null, uses the DMS scale directory.
                if (transcodeIndc == "Y")
                { 
                  string subPath = StripPhysicalRoot(ServiceSettingsPolicy.GetDmsFileBackupDirectory(service) ?? "", physicalFileDirectory);
                  // Path.Combine drops the trailing empty segment, so the '/' added on the next
                  // line is what separates the folder from the file name.
                  string path    = Path.Combine(subPath, createdBy, (extension).Replace(".", ""), "");
                  string url     = path.Replace(Path.DirectorySeparatorChar, '/') + "/";

                  result         = service.Configuration["ApplicationUrl"] + requestPath + url + orderKey;
                }
                else 
                {
                  string subPath = StripPhysicalRoot(ServiceSettingsPolicy.GetDmsFileScaleDirectory(service) ?? "", physicalFileDirectory);
                  string path    = Path.Combine(subPath, createdBy, (extension).Replace(".", ""), "");
                  string url     = path.Replace(Path.DirectorySeparatorChar, '/') + "/";

                  result         = service.Configuration["ApplicationUrl"] + requestPath + url + orderKey;
                }
            }
            else if (GetType(orderKey) == AUDIO)
            {
              // Audio ignores transcodeIndc and isPic and always uses the backup directory with
              // its own extension folder.
              string subPath = StripPhysicalRoot(ServiceSettingsPolicy.GetDmsFileBackupDirectory(service) ?? "", physicalFileDirectory);
              string path    = Path.Combine(subPath, createdBy, (extension).Replace(".", ""), "");
              string url     = path.Replace(Path.DirectorySeparatorChar, '/') + "/";

              result         = service.Configuration["ApplicationUrl"] + requestPath + url + orderKey;
            }
            else if (GetType(orderKey) == VIDEO)
            {
                // Only "Y" switches to the thumbnail or the playlist; other values serve the
                // source file from its extension folder.
                if (transcodeIndc == "Y")
                {
                  if (isPic)
                  {
                      string subPath = StripPhysicalRoot(ServiceSettingsPolicy.GetDmsFileBackupDirectory(service) ?? "", physicalFileDirectory);
                      string path    = Path.Combine(subPath, createdBy, (extension).Replace(".", ""), "");
                      string url     = path.Replace(Path.DirectorySeparatorChar, '/') + "/";

                      // The thumbnail keeps the video's extension folder (e.g. mp4) but swaps the
                      // suffix for .jpg and appends the current local time as a ?v= query, so the
                      // URL text changes from second to second.
                      result         = service.Configuration["ApplicationUrl"] + requestPath + url + (Path.GetFileNameWithoutExtension(orderKey) + ".jpg?v=") + DateTime.Now.ToString("yyyyMMddhhmmss");
                  }
                  else 
                  {
                      string subPath = StripPhysicalRoot(ServiceSettingsPolicy.GetDmsFileBackupDirectory(service) ?? "", physicalFileDirectory);
                      // The playlist sits in an m3u8 folder under the creator, not in the source
                      // extension folder: "a.mp4" becomes .../u1/m3u8/a.m3u8.
                      string path    = Path.Combine(subPath, createdBy, (M3U8).Replace(".", ""), "");
                      string url     = path.Replace(Path.DirectorySeparatorChar, '/') + "/";

                      result         = service.Configuration["ApplicationUrl"] + requestPath + url + (Path.GetFileNameWithoutExtension(orderKey) + M3U8);
                  }
                }
                else
                {
                      string subPath = StripPhysicalRoot(ServiceSettingsPolicy.GetDmsFileBackupDirectory(service) ?? "", physicalFileDirectory);
                      string path    = Path.Combine(subPath, createdBy, (extension).Replace(".", ""), "");
                      string url     = path.Replace(Path.DirectorySeparatorChar, '/') + "/";

                      result         = service.Configuration["ApplicationUrl"] + requestPath + url + orderKey;
                }
            }
            else if (GetType(orderKey) == LYRIC)
            {
              // Lyric files are served like audio: backup directory, own extension folder,
              // original file name.
              string subPath = StripPhysicalRoot(ServiceSettingsPolicy.GetDmsFileBackupDirectory(service), physicalFileDirectory);
              string path    = Path.Combine(subPath, createdBy, (extension).Replace(".", ""), "");
              string url     = path.Replace(Path.DirectorySeparatorChar, '/') + "/";

              result         = service.Configuration["ApplicationUrl"] + requestPath + url + orderKey;
            }

            return result;
        }

        /// <summary>
        /// Unlike PackUrl, this does not classify orderKey; any name is treated as a video source.
        /// It points to the m3u8 playlist when YesNoPolicy.IsYes(transcodeIndc) holds and to the
        /// original file in its extension folder otherwise.
        /// </summary>
        public static string PackSourceVideoUrl(IApplicationService service, string createdBy, string orderKey, string transcodeIndc)
        {
          string requestPath = service.Configuration["FileServiceSettings:RequestPath"] ?? "";
          string physicalFileDirectory = service.Configuration["FileServiceSettings:PhysicalFileDirectory"] ?? "";

          string subPath = StripPhysicalRoot(ServiceSettingsPolicy.GetDmsFileBackupDirectory(service) ?? "", physicalFileDirectory);
          string extension = Path.GetExtension(orderKey);
          string videoPath = Path.Combine(subPath, createdBy, (extension).Replace(".", ""), "");

          if (YesNoPolicy.IsYes(transcodeIndc))
          {
            videoPath = Path.Combine(subPath, createdBy, (M3U8).Replace(".", ""), "");
          }

          string url     = videoPath.Replace(Path.DirectorySeparatorChar, '/') + "/";
          if (YesNoPolicy.IsYes(transcodeIndc))
          {
             return service.Configuration["ApplicationUrl"] + requestPath + url + (Path.GetFileNameWithoutExtension(orderKey) + M3U8);
          }

          return service.Configuration["ApplicationUrl"] + requestPath + url + orderKey;
        }

        /// <summary>
        /// Builds a disk path, not a URL: the physical root is kept and separators are not
        /// rewritten. An example is the DMS backup directory + createdBy + "mp4" + "a.mp4".
        /// </summary>
        public static string PackFilePath(IApplicationService service, string createdBy, string orderKey)
        {
            string subPath = ServiceSettingsPolicy.GetDmsFileBackupDirectory(service);
            string extension = Path.GetExtension(orderKey).Replace(".", "");

            return Path.Combine(subPath, createdBy, extension, orderKey);
        }

        /// <summary>
        /// Returns null for a null or empty file name. It uses the plain backup directory rather
        /// than the DMS one, and a null folderName just drops that path segment.
        /// </summary>
        public static string PackAvatarUrl(IApplicationService service, string folderName, string fileName)
        {
          if (string.IsNullOrEmpty(fileName)) return null;

          string requestPath = service.Configuration["FileServiceSettings:RequestPath"] ?? "";
          string physicalFileDirectory = service.Configuration["FileServiceSettings:PhysicalFileDirectory"] ?? "";

          // Unlike PackUrl, the extension folder is lowercased here, and a name without an
          // extension goes into an "ext" folder: "Face.PNG" lands in .../png/Face.PNG.
          string extension = (Path.GetExtension(fileName) ?? "").Replace(".", "").ToLower();

          if (string.IsNullOrEmpty(extension)) extension = "ext";

          string subPath = StripPhysicalRoot(ServiceSettingsPolicy.GetBackupFileDirectory(service) ?? "", physicalFileDirectory);

          string path    = Path.Combine(subPath, folderName ?? "", extension, "");
          string url     = path.Replace(Path.DirectorySeparatorChar, '/') + "/";

          return service.Configuration["ApplicationUrl"] + requestPath + url + fileName;
        }

        public static string StripPhysicalRoot(string directory, string physicalFileDirectory)
        {
            // Removes every occurrence of the physical root, not only a leading one, and the match
            // is case-sensitive; an empty root leaves the directory unchanged.
            return string.IsNullOrEmpty(physicalFileDirectory) ? directory : directory.Replace(physicalFileDirectory, "");
        }
    }
}
