using System.Diagnostics;
using System.Net;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Service;
using RalreVel.Master.Entity;
using RalreVel.Master.SearchCriteria;
using RalreVel.Request.Master;
using RalreVel.Security.Entity;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace RalreVel.Tests;

/// <summary>
/// The drive through DmsFileRequest, with uploads sent as a browser sends them.
/// </summary>
[Collection("Program")]
public class DmsFileTests(ProgramFixture program)
{
    [Fact]
    public void UploadedFilesAreListedInTheOwnersDriveWithTheirLinks()
    {
        var (user, drive) = Member();
        var folder = drive.CreateDmsFolder(new DmsFileEntity { FileName = "Docs" });
        Upload(user, "UploadDmsFile", "notes.txt", "first part, second part"u8.ToArray(), 2, folder);
        Upload(user, "UploadDmsFile", "photo.png", Png(2000, 1000), 1);

        var found = drive.FindBySearchCriteria(new DmsFileSearchCriteria { limit = 50 });
        Assert.Equal(["Docs", "notes.txt", "photo.png"], found.Datas.Select(x => x.OrgFileName).Order());
        var notes = found.Datas.Single(x => x.OrgFileName == "notes.txt");
        Assert.Equal(folder, notes.FilePath);
        Assert.Equal("first part, second part", File.ReadAllText(Folder("BackupFileDirectory", "dms", user, "txt", notes.OrderKey)));
        var photo = found.Datas.Single(x => x.OrgFileName == "photo.png");
        Assert.Equal($"http://127.0.0.1:5000/files/scale/dms/{user}/png/photo-1-1.png", photo.Url);
        Assert.Equal($"http://127.0.0.1:5000/files/backup/dms/{user}/png/photo-1-1.png", photo.FormattedPic);
        Assert.True(program.CreateClient().GetAsync(new Uri(photo.Url).PathAndQuery).Result.IsSuccessStatusCode);
        Assert.Equal("Y", photo.LandscapeIndc);
        Assert.Equal(new Size(932, 466), Image.Identify(Folder("ScaleFileDirectory", "dms", user, "png", photo.OrderKey)).Size());

        Assert.Equal(2, drive.FindDatasBySearchCriteria(new DmsFileSearchCriteria { limit = 50 }).Total);
        Assert.Contains(drive.FindDmsFolders(), x => x.BindValue == folder && x.DisplayName == "Docs");
        Assert.Equal(1, drive.FindDmsFolderMapByFolderName(folder));
        Assert.Equal(notes.FilePath, drive.FindFolderNameParentByFolderName(notes.FileName));
        Assert.Equal(photo.FileId, drive.FindByKey(photo.FileId).FileId);
        Assert.Null(Member().Drive.FindBySearchCriteria(new DmsFileSearchCriteria()).Datas);
        var refused = Assert.Throws<HttpRequestException>(() => new DmsFileRequest(program.Request(ProgramFixture.Name("N"))).FindDmsFolders());
        Assert.Equal(HttpStatusCode.Forbidden, refused.StatusCode);
    }

    [Fact]
    public void AFolderIsCreatedRenamedMovedAndDeleted()
    {
        var (user, drive) = Member();
        var parent = drive.CreateDmsFolder(new DmsFileEntity { FileName = "Parent" });
        var child = drive.CreateDmsFolder(new DmsFileEntity { FileName = "Child" });
        var row = Rows(drive, "Y").Single(x => x.FileName == child);

        drive.UpdateDmsFolder(new DmsFileEntity { FileId = row.FileId, FileName = "Renamed" });
        drive.MoveDmsFolder(new DmsFileEntity { FileId = row.FileId, FilePath = parent });
        var stranger = Member().Drive;
        Assert.Equal("记录不存在.", Assert.Throws<ValidatedException>(() => stranger.UpdateDmsFolder(new DmsFileEntity { FileId = row.FileId, FileName = "Taken" })).Message);
        stranger.MoveDmsFolder(new DmsFileEntity { FileId = row.FileId, FilePath = "elsewhere" });
        stranger.Delete(row.FileId);

        var moved = Rows(drive, "Y").Single(x => x.FileName == child);
        Assert.Equal(("Renamed", parent), (moved.OrgFileName, moved.FilePath));
        Assert.Equal(parent, drive.FindFolderNameParentByFolderName(child));
        Assert.Contains(drive.FindDmsFolderData().DmsFolders, x => x.FolderName == child && x.FolderLocalName == "Renamed");
        Assert.Equal("记录不存在.", Assert.Throws<ValidatedException>(() => drive.UpdateDmsFolder(new DmsFileEntity { FileId = -1, FileName = "x" })).Message);

        drive.Delete(Rows(drive, "Y").Single(x => x.FileName == parent).FileId);
        Assert.Empty(Rows(drive, "Y"));
        Assert.Equal([user], drive.FindDmsFolderData().DmsFolders.Select(x => x.FolderLocalName));
    }

    [Fact]
    public void ADeletedFileGoesToTheRecycleBinAndIsRestoredOrPurged()
    {
        var (user, drive) = Member();
        Upload(user, "UploadDmsFile", "keep.txt", "kept"u8.ToArray(), 1);
        Upload(user, "UploadDmsFile", "drop.txt", "dropped"u8.ToArray(), 1);
        foreach (var row in Rows(drive))
            drive.Delete(row.FileId);
        Assert.Empty(Rows(drive));

        var logs = drive.FindDeleteLogBySearchCriteria(new DmsFileSearchCriteria { limit = 50 }).Logs;
        Assert.Equal(["drop.txt", "keep.txt"], logs.Select(x => x.OrgFileName).Order());
        Assert.Equal("keep-1-1.txt", drive.FindDmsFileDeleteLogByKey(logs.Single(x => x.OrgFileName == "keep.txt").FileId).OrderKey);
        var stranger = Member().Drive;
        stranger.RestoreDmsFile(logs.Single(x => x.OrgFileName == "keep.txt").FileId);
        stranger.DeleteLog(logs.Single(x => x.OrgFileName == "drop.txt").FileId);
        Assert.Empty(Rows(stranger));
        Assert.Equal(2, drive.FindDeleteLogBySearchCriteria(new DmsFileSearchCriteria { limit = 50 }).Logs.Length);
        drive.RestoreDmsFile(logs.Single(x => x.OrgFileName == "keep.txt").FileId);
        drive.DeleteLog(logs.Single(x => x.OrgFileName == "drop.txt").FileId);

        Assert.Equal(["keep.txt"], Rows(drive).Select(x => x.OrgFileName));
        Assert.Null(drive.FindDeleteLogBySearchCriteria(new DmsFileSearchCriteria()).Logs);
    }

    [Fact]
    public void ADeletedFolderIsRestoredWithItsFiles()
    {
        var (user, drive) = Member();
        var box = drive.CreateDmsFolder(new DmsFileEntity { FileName = "Box" });
        Upload(user, "UploadDmsFile", "inside.txt", "inside"u8.ToArray(), 1, box);
        drive.Delete(Rows(drive, "Y").Single(x => x.FileName == box).FileId);
        Assert.Empty(Rows(drive));

        var logs = drive.FindDeleteLogBySearchCriteria(new DmsFileSearchCriteria { limit = 50 }).Logs;
        Assert.Equal(["Box", "inside.txt"], logs.Select(x => x.OrgFileName).Order());
        drive.RestoreDmsFile(logs.Single(x => x.OrgFileName == "Box").FileId);

        var folder = Rows(drive, "Y").Single(x => x.OrgFileName == "Box");
        Assert.Equal(folder.FileName, Rows(drive).Single(x => x.OrgFileName == "inside.txt").FilePath);
    }

    [Fact]
    public void AnUploadedVideoGetsItsThumbnailAndIsTranscodedByTheWorker()
    {
        var (user, drive) = Member();
        var video = Path.Combine(Path.GetTempPath(), ProgramFixture.Name("v") + ".mp4");
        Process.Start("ffmpeg", $"-y -loglevel error -f lavfi -i testsrc=duration=3:size=160x120:rate=10 -pix_fmt yuv420p \"{video}\"").WaitForExit();
        Upload(user, "UploadDmsFile", "clip.mp4", File.ReadAllBytes(video), 2);
        Upload(user, "UploadDmsFile", "short.mp4", File.ReadAllBytes(video), 1);
        var clips = Rows(drive);
        Assert.Equal(2, Queue().Count(x => clips.Any(c => c.OrderKey == x.DocumentId) && x.CreatedBy == user));

        var watch = Stopwatch.StartNew();
        while (clips.Any(x => drive.FindByKey(x.FileId).TranscodeIndc != "Y") && watch.Elapsed < TimeSpan.FromSeconds(60))
            Thread.Sleep(500);
        var clip = clips.Single(x => x.OrgFileName == "clip.mp4");
        var m3u8 = drive.FindM3u8Path(clip.FileId);
        Assert.Equal($"http://127.0.0.1:5000/files/backup/dms/{user}/m3u8/clip-2-2.m3u8", m3u8);
        Assert.Contains("#EXTM3U", program.CreateClient().GetStringAsync(new Uri(m3u8).PathAndQuery).Result);
        Assert.Equal($"http://127.0.0.1:5000/files/backup/dms/{user}/mp4/clip-2-2.mp4", drive.FindSourceVideoPath(clip.FileId));
        Assert.True(File.Exists(Folder("BackupFileDirectory", "dms", user, "mp4", "clip-2-2.jpg")));
        Assert.True(File.Exists(Folder("BackupFileDirectory", "dms", user, "mp4", "short-1-1.jpg")));
        Assert.DoesNotContain(Queue(), x => x.CreatedBy == user);
    }

    [Fact]
    public void AnAvatarIsUploadedUnderItsFolderWithoutADriveRow()
    {
        var (user, drive) = Member();
        Upload(user, "UploadFile", "face.png", Png(10, 10), 1, "FamilyPersonAvatar");
        Assert.True(File.Exists(Folder("BackupFileDirectory", "FamilyPersonAvatar", "png", "face-1-1.png")));
        var loose = ProgramFixture.Name("loose");
        Upload(user, "UploadFile", loose + ".txt", "no folder"u8.ToArray(), 1);
        Assert.True(File.Exists(Folder("BackupFileDirectory", "txt", loose + "-1-1.txt")));
        Assert.Empty(Rows(drive));
    }

    [Fact]
    public void DownloadsReturnTheStoredFileOrRefuseAMissingOne()
    {
        var (user, drive) = Member();
        Upload(user, "UploadDmsFile", "report.txt", "report body"u8.ToArray(), 1);
        Upload(user, "UploadDmsFile", "photo.png", Png(2000, 1000), 1);
        var report = Rows(drive).Single(x => x.OrgFileName == "report.txt");
        var photo = Rows(drive).Single(x => x.OrgFileName == "photo.png");

        Assert.Equal("report body"u8.ToArray(), (byte[])drive.DownloadFile(report.FileId));
        Assert.Equal(new Size(932, 466), Image.Identify((byte[])drive.DownloadFilePreview(new DmsFileEntity { OrderKey = photo.OrderKey, CreatedBy = user })).Size());
        Assert.Equal("文件不存在.", Assert.Throws<ValidatedException>(() => Member().Drive.DownloadFilePreview(new DmsFileEntity { OrderKey = photo.OrderKey, CreatedBy = user })).Message);
        Assert.Equal("report body"u8.ToArray(), (byte[])drive.DownloadFileCombine(report.OrderKey));
        Assert.Equal("文件不存在.", Assert.Throws<ValidatedException>(() => drive.DownloadFile(-1)).Message);
        Assert.Equal("文件不存在.", Assert.Throws<ValidatedException>(() => Member().Drive.DownloadFile(report.FileId)).Message);
    }

    [Fact]
    public void InsertAndUpdateOfTheClientAddAndRenameAFile()
    {
        var (_, drive) = Member();
        var inserted = drive.Insert(new DmsFileEntity { OrderKey = "list.txt", FileName = "list.txt", OrgFileName = "list.txt" });
        inserted.FileName = "renamed.txt";
        drive.Update(inserted);
        Assert.Equal("renamed.txt", Rows(drive).Single().OrgFileName);
    }

    private (string User, DmsFileRequest Drive) Member()
    {
        var name = program.Register("D");
        return (name, new DmsFileRequest(program.Request(name)));
    }

    // One multipart request a chunk: the field is named after the file, the chunk <base>-<i>-<n>.<ext>.
    private void Upload(string user, string method, string fileName, byte[] bytes, int chunks, string? folder = null)
    {
        var client = program.Client(program.Token(user));
        var size = (bytes.Length + chunks - 1) / chunks;
        for (var i = 1; i <= chunks; i++)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, "/DmsFile/" + method) { Content = new MultipartFormDataContent
            {
                { new ByteArrayContent(bytes.Skip((i - 1) * size).Take(size).ToArray()), fileName,
                    $"{Path.GetFileNameWithoutExtension(fileName)}-{i}-{chunks}{Path.GetExtension(fileName)}" }
            } };
            if (folder != null)
                request.Headers.Add("FilePath", folder);
            Assert.True(client.SendAsync(request).Result.IsSuccessStatusCode);
        }
    }

    private static DmsFileUploadViewEntity[] Rows(DmsFileRequest drive, string directory = "N") =>
        drive.FindBySearchCriteria(new DmsFileSearchCriteria { limit = 50, Filter = [new FilterItem { Column = "is_directory_indc", Value = directory }] }).Datas ?? [];

    private SecurityScheduleTaskQueueEntity[] Queue()
    {
        using var scope = program.Services.CreateScope();
        return scope.ServiceProvider.GetRequiredService<IRepository<SecurityScheduleTaskQueueEntity>>().DetachedEntities.ToArray();
    }

    private string Folder(string setting, params string[] path) =>
        Path.Combine([program.Services.GetRequiredService<IConfiguration>()["FileServiceSettings:" + setting]!, .. path]);

    private static byte[] Png(int width, int height)
    {
        using var image = new Image<Rgba32>(width, height);
        using var stream = new MemoryStream();
        image.SaveAsPng(stream);
        return stream.ToArray();
    }
}
