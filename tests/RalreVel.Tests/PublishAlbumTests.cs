/*
 * Exercises photo, video and audio albums published from drive files. Fixture rows such as users,
 * actors, files and family groups are written straight to the database. User creates a user who
 * either has the base actor's rights or has a private actor holding only the named permissions.
 * File inserts a drive file with its upload row, so that albums can refer to it by FileId. The
 * tests check which added files an album keeps and in what order, how titles, authors, lyrics and
 * pictures are taken from file names, the one-default-album-per-owner rule, and who may see or
 * change an album.
 */
using RalreVel.Core.DependencyInjection.Request;
using RalreVel.Core.Service;
using RalreVel.Master.Data;
using RalreVel.Master.Entity;
using RalreVel.Master.SearchCriteria;
using RalreVel.Request.Master;
using RalreVel.Security.Entity;

namespace RalreVel.Tests;

/// <summary>
/// Published photo, video and audio albums of drive files through the Publish*Request classes.
/// </summary>
[Collection("Program")]
public class PublishAlbumTests(ProgramFixture program)
{
    /// <summary>
    /// A user with the base actor's Master permissions, or with only the permissions named.
    /// </summary>
    private IServiceRequest User(out string name, params string[] permissions)
    {
        // When permissions are given, the user name also serves as the actor and group name, so
        // each such user gets an actor of his own. With no permissions, the user is linked to the
        // shared base actor, and the permission insert below writes no rows.
        name = ProgramFixture.Name("U");
        var actor = permissions.Length == 0 ? "SecurityUserBaseActor" : name;
        program.Insert(new SecurityUserActorEntity { UserName = name, ActorName = actor });
        if (permissions.Length != 0) program.Insert(new SecurityActorGroupEntity { ActorName = actor, GroupName = actor });
        // Each named permission gets Y for view, create, amend and delete.
        program.Insert(permissions.Select(x => new SecurityGroupPermissionEntity
            { GroupName = actor, PermissionName = x, ViewIndc = "Y", CreateIndc = "Y", AmendIndc = "Y", DeleteIndc = "Y" }).ToArray());
        return program.Request(name);
    }

    /// <summary>
    /// A drive file of the owner in the folder, with its upload row.
    /// </summary>
    private long File(string owner, string folder, string orgFileName)
    {
        // FilePath is the folder, or family group key, that the file sits in. OrderKey is a unique
        // stem followed by the original extension.
        var file = new DmsFileEntity
        {
            FileName = ProgramFixture.Name("FL"), FilePath = folder, OwerId = owner, IsDirectoryIndc = "N",
            OrderKey = ProgramFixture.Name("K") + Path.GetExtension(orgFileName), OrgFileName = orgFileName
        };
        // FileId is read from the entity after its insert, both for the upload row and for the
        // return value.
        program.Insert(file);
        program.Insert(new DmsFileUploadEntity { FileId = file.FileId, OrgFileName = orgFileName });
        return file.FileId;
    }

    /// <summary>
    /// Runs the call, requires it to throw ValidatedException, and returns the message.
    /// </summary>
    private static string Refused(Action call) => Assert.Throws<ValidatedException>(call).Message;

    [Fact]
    public void APhotoAlbumHoldsThePhotosAddedFromTheDrive()
    {
        // The owner holds only the PublishPhoto permission.
        var photos = new PublishPhotoRequest(User(out var owner, "PublishPhoto"));
        var folder = ProgramFixture.Name("DR");
        // DefaultIndc Y marks the album as the owner's default, and OpenIndc N keeps it closed.
        var album = photos.Insert(new PublishPhotoData { PublishPhoto = new PublishPhotoEntity { PublishLocalName = ProgramFixture.Name("A"), DefaultIndc = "Y", OpenIndc = "N" } });
        var name = album.PublishPhoto.PublishName;

        // Four files are added, three from the owner's drive folder and a gif from a family group
        // folder through the family-group call. The count asserted below is three, so one of these
        // four adds leaves no detail.
        photos.InsertPublishPhotoDetail(new PublishData { FileId = File(owner, folder, "sea.jpg"), PublishName = name });
        photos.InsertPublishPhotoDetail(new PublishData { FileId = File(owner, folder, "hill.png"), PublishName = name });
        photos.InsertPublishPhotoDetail(new PublishData { FileId = File(owner, folder, "song.mp3"), PublishName = name });
        // The family group row is written directly, valid and closed, and its key serves as the
        // gif's FilePath.
        var family = ProgramFixture.Name("FG");
        program.Insert(new FamilyGroupEntity { FamilyName = family, FamilyLocalName = family, ValidIndc = "Y", OpenIndc = "N" });
        photos.InsertPublishPhotoDetailByFamilyGroup(new PublishData { FileId = File(owner, family, "aunt.gif"), PublishName = name });

        // Each detail's FileName comes back as a path under /files/backup/dms/, and the three ways
        // of listing details agree on the same names in the same order.
        var found = photos.FindByKey(name);
        Assert.StartsWith("PP", name);
        Assert.Equal(3, found.Details.Length);
        Assert.All(found.Details, d => Assert.Contains("/files/backup/dms/", d.FileName));
        Assert.Equal(found.Details.Select(d => d.FileName), photos.FindPublishPhotoDetailByPublishName(name).Select(d => d.FileName));
        Assert.Equal(found.Details.Select(d => d.FileName), photos.FindPublishPhotoDetail().Select(d => d.FileName));
        Assert.Single(photos.FindBySearchCriteria(new PublishPhotoSearchCriteria { Filter = [new FilterItem { Column = "publish_name", Value = name }] }).Publishs);
        // A further add takes the next position, so the four details hold OrderBy values 0 to 3,
        // counted from zero.
        photos.InsertPublishPhotoDetail(new PublishData { FileId = File(owner, folder, "lake.jpg"), PublishName = name });
        Assert.Equal([0, 1, 2, 3], photos.FindByKey(name).Details.Select(d => d.OrderBy).Order());

        album.PublishPhoto.Notice = "summer";
        // Update keeps the details given, third then first, in that order and drops the rest.
        var updated = photos.Update(new PublishPhotoData { PublishPhoto = album.PublishPhoto, Details = [found.Details[2], found.Details[0]] });
        Assert.Equal("summer", updated.PublishPhoto.Notice);
        Assert.Equal([found.Details[2].FileName, found.Details[0].FileName], updated.Details.Select(x => x.FileName));
        photos.Delete(name);
        Assert.Null(photos.FindByKey(name).PublishPhoto);
    }

    [Fact]
    public void AVideoAlbumTakesTitleAndAuthorFromTheFileName()
    {
        // The owner has the base actor's rights.
        var videos = new PublishVideoRequest(User(out var owner));
        var album = videos.Insert(new PublishVideoData { PublishVideo = new PublishVideoEntity { PublishLocalName = ProgramFixture.Name("A"), DefaultIndc = "Y", OpenIndc = "N" } });
        var name = album.PublishVideo.PublishName;

        // Of the three adds, only the first yields a detail: the jpg is not kept, and the add made
        // by another user does not reach the owner's album.
        videos.InsertPublishVideoDetail(new PublishData { FileId = File(owner, ProgramFixture.Name("DR"), "Trip - Ann.mp4"), PublishName = name });
        videos.InsertPublishVideoDetail(new PublishData { FileId = File(owner, ProgramFixture.Name("DR"), "sea.jpg"), PublishName = name });
        new PublishVideoRequest(User(out _)).InsertPublishVideoDetail(new PublishData { FileId = File(owner, ProgramFixture.Name("DR"), "Other - Bob.mp4"), PublishName = name });

        var found = videos.FindPublishVideoDefault();
        Assert.Equal(name, found.PublishVideo.PublishName);
        var detail = Assert.Single(found.Details);
        // Title and Author come from the file name split at " - ", so "Trip - Ann.mp4" gives Trip
        // and Ann.
        Assert.Equal(("Trip", "Ann"), (detail.Title, detail.Author));
        // FormattedUrl joins the server base address, files/backup/dms, the owner, the extension
        // and the stored Url.
        Assert.Equal($"http://127.0.0.1:5000/files/backup/dms/{owner}/mp4/{detail.Url}", detail.FormattedUrl);
        Assert.Single(videos.FindBySearchCriteria(new PublishVideoSearchCriteria { Filter = [new FilterItem { Column = "publish_name", Value = name }] }).Datas);
        videos.Delete(name);
        // After the owner's only default album is deleted, FindPublishVideoDefault returns null.
        Assert.Null(videos.FindPublishVideoDefault());
    }

    [Fact]
    public void AnAudioAlbumAttachesTheLyricAndPictureOfTheSameName()
    {
        var audios = new PublishAudioRequest(User(out var owner));
        var folder = ProgramFixture.Name("DR");
        var album = audios.Insert(new PublishAudioData { PublishAudio = new PublishAudioEntity { PublishLocalName = ProgramFixture.Name("A"), DefaultIndc = "Y", OpenIndc = "N" } });
        var name = album.PublishAudio.PublishName;
        // The lyric file shares the song's whole stem, Rain - Bo, while the picture shares only
        // the title, Rain.
        var song = File(owner, folder, "Rain - Bo.mp3");
        File(owner, folder, "Rain - Bo.lrc");
        File(owner, folder, "Rain.jpg");

        // Adding the same song twice leaves a single detail.
        audios.InsertPublishAudioDetail(new PublishData { FileId = song, PublishName = name });
        audios.InsertPublishAudioDetail(new PublishData { FileId = song, PublishName = name });

        var detail = Assert.Single(audios.FindPublishAudioDefault().Details);
        Assert.Equal(("Rain", "Bo"), (detail.Title, detail.Author));
        // The lyric and picture found by name are attached as FormattedLrc and FormattedPic.
        Assert.EndsWith(".lrc", detail.FormattedLrc);
        Assert.EndsWith(".jpg", detail.FormattedPic);
        Assert.Equal($"http://127.0.0.1:5000/files/backup/dms/{owner}/mp3/{detail.Url}", detail.FormattedUrl);
        Assert.StartsWith("AP", name);
        foreach (var track in new[] { "Two.mp3", "Three.mp3", "Four.mp3" })
            audios.InsertPublishAudioDetail(new PublishData { FileId = File(owner, folder, track), PublishName = name });
        // Three more tracks give OrderBy values 0 to 3, so the repeated add took no position.
        Assert.Equal([0, 1, 2, 3], audios.FindPublishAudioDefault().Details.Select(d => d.OrderBy).Order());
    }

    [Fact]
    public void AClosedAlbumIsSeenByItsOwnerAndFamilyMembersButNotByAStrangerOrAPendingRequester()
    {
        // A closed family group with a valid member and a pending requester (ValidIndc N); the
        // owner and the stranger are not in it.
        var family = ProgramFixture.Name("FG");
        program.Insert(new FamilyGroupEntity { FamilyName = family, FamilyLocalName = family, ValidIndc = "Y", OpenIndc = "N" });
        var photos = new PublishPhotoRequest(User(out var owner));
        var member = new PublishPhotoRequest(User(out var memberName));
        var stranger = new PublishPhotoRequest(User(out var strangerName));
        program.Insert(new FamilyGroupManagerEntity { FamilyName = family, UserName = memberName, ValidIndc = "Y", ManagerIndc = "N" });
        User(out var pendingName);
        program.Insert(new FamilyGroupManagerEntity { FamilyName = family, UserName = pendingName, ValidIndc = "N", ManagerIndc = "N" });
        var tag = ProgramFixture.Name("A");
        // The closed album is shared with the family group, while the open album has no group.
        var closed = photos.Insert(new PublishPhotoData
        {
            PublishPhoto = new PublishPhotoEntity { PublishLocalName = tag + "c", OpenIndc = "N" },
            FamilyGroups = [new PublishPhotoFamilyGroupDisplayData(new FamilyGroupEntity()) { FamilyName = family }]
        }).PublishPhoto.PublishName;
        var open = photos.Insert(new PublishPhotoData { PublishPhoto = new PublishPhotoEntity { PublishLocalName = tag + "o", OpenIndc = "Y" } }).PublishPhoto.PublishName;

        // A valid member sees the closed album and its group. The stranger and the pending
        // requester are refused rather than given an empty result.
        Assert.Equal(family, Assert.Single(member.FindByKey(closed).FamilyGroups).FamilyName);
        Assert.Equal("没有权限.", Refused(() => stranger.FindByKey(closed)));
        Assert.Equal("没有权限.", Refused(() => new PublishPhotoRequest(program.Request(pendingName)).FindByKey(closed)));
        Assert.Equal(open, stranger.FindByKey(open).PublishPhoto.PublishName);
        // A like filter on the shared tag finds both albums for the owner but only the open one
        // for the stranger.
        var search = new PublishPhotoSearchCriteria { Filter = [new FilterItem { Column = "publish_local_name", Operator = "like", Value = tag + "%" }] };
        Assert.Equal([open], stranger.FindBySearchCriteria(search).Publishs.Select(x => x.PublishName));
        Assert.Equal(2, photos.FindBySearchCriteria(search).Total);
        // Video and audio albums with OpenIndc left unset and shared with the same group follow
        // the same rule: the member sees them, while the pending requester and the stranger are
        // refused.
        var video = new PublishVideoRequest(program.Request(owner)).Insert(new PublishVideoData
            { PublishVideo = new PublishVideoEntity { PublishLocalName = tag + "v" }, FamilyGroups = [new PublishVideoFamilyGroupEntity { FamilyName = family }] });
        Assert.Equal(tag + "v", new PublishVideoRequest(program.Request(memberName)).FindByKey(video.PublishVideo.PublishName).PublishVideo.PublishLocalName);
        Assert.Equal("没有权限.", Refused(() => new PublishVideoRequest(program.Request(pendingName)).FindByKey(video.PublishVideo.PublishName)));
        var audio = new PublishAudioRequest(program.Request(owner)).Insert(new PublishAudioData
            { PublishAudio = new PublishAudioEntity { PublishLocalName = tag + "a" }, FamilyGroups = [new PublishAudioFamilyGroupEntity { FamilyName = family }] });
        Assert.Equal(tag + "a", new PublishAudioRequest(program.Request(memberName)).FindByKey(audio.PublishAudio.PublishName).PublishAudio.PublishLocalName);
        Assert.Equal("没有权限.", Refused(() => new PublishAudioRequest(program.Request(strangerName)).FindByKey(audio.PublishAudio.PublishName)));
        Assert.Equal("没有权限.", Refused(() => new PublishAudioRequest(program.Request(pendingName)).FindByKey(audio.PublishAudio.PublishName)));
    }

    [Fact]
    public void EachOwnerHasOneDefaultAlbum()
    {
        var videos = new PublishVideoRequest(User(out _));
        var other = new PublishVideoRequest(User(out _));
        // Inserts a default album for the given user and returns its entity.
        PublishVideoEntity Insert(PublishVideoRequest request) => request.Insert(new PublishVideoData
            { PublishVideo = new PublishVideoEntity { PublishLocalName = ProgramFixture.Name("A"), DefaultIndc = "Y", OpenIndc = "N" } }).PublishVideo;
        // A second default for the same owner turns the first one's DefaultIndc to N. The other
        // owner's default is untouched.
        var first = Insert(videos);
        var others = Insert(other);
        var second = Insert(videos);

        Assert.Equal("N", videos.FindByKey(first.PublishName).PublishVideo.DefaultIndc);
        Assert.Equal(second.PublishName, videos.FindPublishVideoDefault().PublishVideo.PublishName);
        Assert.Equal(others.PublishName, other.FindPublishVideoDefault().PublishVideo.PublishName);
        // Updating with first, whose entity still carries DefaultIndc Y as returned by its insert,
        // makes it the default again and clears second.
        videos.Update(new PublishVideoData { PublishVideo = first });
        Assert.Equal(first.PublishName, videos.FindPublishVideoDefault().PublishVideo.PublishName);
        Assert.Equal("N", videos.FindByKey(second.PublishName).PublishVideo.DefaultIndc);
    }

    [Fact]
    public void AlbumEditsRefuseAMissingAlbumAnotherOwnersAlbumATakenNameAndAUserWithoutThePermission()
    {
        var audios = new PublishAudioRequest(User(out _));
        var stranger = new PublishAudioRequest(User(out _));
        var album = audios.Insert(new PublishAudioData { PublishAudio = new PublishAudioEntity { PublishLocalName = ProgramFixture.Name("A"), OpenIndc = "Y" } }).PublishAudio;

        // A stranger who reuses the local name is refused with a message that holds the name in
        // brackets. He also cannot update or delete another owner's album.
        Assert.Equal($"[{album.PublishLocalName}]已发布.", Refused(() => stranger.Insert(new PublishAudioData { PublishAudio = new PublishAudioEntity { PublishLocalName = album.PublishLocalName } })));
        Assert.Equal("你不是发布者无法修改.", Refused(() => stranger.Update(new PublishAudioData { PublishAudio = album })));
        Assert.Equal("你不是发布者无法删除.", Refused(() => stranger.Delete(album.PublishName)));
        // Deleting a missing key gives not-found, while FindByKey on a missing key returns data
        // with a null album instead of throwing.
        Assert.Equal("记录不存在.", Refused(() => new PublishPhotoRequest(User(out _)).Delete(ProgramFixture.Name("PP"))));
        Assert.Null(audios.FindByKey(ProgramFixture.Name("AP")).PublishAudio);
        // A name that was never registered and has no actor still gets a signed token, but the
        // server answers 403 Forbidden. This surfaces as HttpRequestException rather than
        // ValidatedException.
        var refused = Assert.Throws<HttpRequestException>(() => new PublishAudioRequest(program.Request(ProgramFixture.Name("U"))).FindByKey(album.PublishName));
        Assert.Equal(System.Net.HttpStatusCode.Forbidden, refused.StatusCode);
    }
}
