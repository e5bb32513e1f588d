/*
 * Checks the select options of FileTypePolicyRequest and the Excel export that each Master request
 * class returns. The print test signs in as a fresh user who holds the base actor. It inserts rows
 * whose names all start with one random tag, then runs each print with a like filter on that tag
 * followed by %. It reads the returned workbook's first sheet through ProgramFixture.Cells. It
 * also expects rows marked OpenIndc N to be missing from the prints, and a user with no actor to
 * be refused.
 */
using RalreVel.Core.Service;
using RalreVel.Master.Data;
using RalreVel.Master.Entity;
using RalreVel.Master.SearchCriteria;
using RalreVel.Request.Master;
using RalreVel.Security.Entity;

namespace RalreVel.Tests;

/// <summary>
/// File-type options through FileTypePolicyRequest and the Excel prints of the Master services.
/// </summary>
[Collection("Program")]
public class MasterPrintTests(ProgramFixture program)
{
    [Fact]
    public void FileTypeOptionsAreListedWithoutSigningInInTheCallersLanguage()
    {
        // No user is given, so no token is sent: the options are readable without signing in.
        var options = new FileTypePolicyRequest(program.Request(language: "en")).FindSelectOption(true);

        Assert.Null(options[0].BindValue);
        // After the blank first entry, the en texts follow in the fixed order V, A, L, P, D.
        Assert.Equal(["V:Video", "A:Audio", "L:Lyrics", "P:Photo", "D:Document"], options.Skip(1).Select(x => $"{x.BindValue}:{x.DisplayName}"));
        // Without Accept-Language the first option's text comes from the zh-cn rows instead.
        Assert.Equal("视频", new FileTypePolicyRequest(program.Request()).FindSelectOption(false)[0].DisplayName);
    }

    [Fact]
    public void EachMasterPrintReturnsAWorkbookOfTheSearchedRows()
    {
        var user = ProgramFixture.Name("U");
        // Linking the new user to the base actor is what lets it print; the refused call at the
        // end uses a user without this row.
        program.Insert(new SecurityUserActorEntity { UserName = user, ActorName = "SecurityUserBaseActor" });
        var request = program.Request(user);
        var tag = ProgramFixture.Name("P");
        // A prefix match on the tag, so only rows made by this test can appear in a print.
        FilterItem[] Filter(string column) => [new FilterItem { Column = column, Operator = "like", Value = tag + "%" }];

        var folder = new DmsFileRequest(request).CreateDmsFolder(new DmsFileEntity { FileName = tag + "f" });
        program.Insert(new FamilyGroupEntity { FamilyName = tag + "g", FamilyLocalName = tag + "g", OpenIndc = "Y", ValidIndc = "Y" },
            new FamilyGroupEntity { FamilyName = tag + "h", FamilyLocalName = tag + "h", OpenIndc = "N", ValidIndc = "Y" });
        program.Insert(new FamilyPersonEntity { PersonId = tag + "p", CommonName = "Ann" });
        program.Insert(new FamilyTreeEntity { TreeId = tag + "t", TreeName = "Lee", AncestorPersonId = tag + "p" });
        new PublishPhotoRequest(request).Insert(new PublishPhotoData { PublishPhoto = new PublishPhotoEntity { PublishLocalName = tag + "pp" } });
        new PublishVideoRequest(request).Insert(new PublishVideoData { PublishVideo = new PublishVideoEntity { PublishLocalName = tag + "pv" } });
        new PublishAudioRequest(request).Insert(new PublishAudioData { PublishAudio = new PublishAudioEntity { PublishLocalName = tag + "pa" } });
        new PublishAudioRequest(program.Request("admin")).Insert(new PublishAudioData { PublishAudio = new PublishAudioEntity { PublishLocalName = tag + "pz", OpenIndc = "N" } });

        Assert.Contains(tag + "f", ProgramFixture.Cells(new DmsFileRequest(request).PrintBySearchCriteria(new DmsFileSearchCriteria { Filter = Filter("org_file_name") })));
        var groups = ProgramFixture.Cells(new FamilyGroupRequest(request).PrintBySearchCriteria(new FamilyGroupSearchCriteria { Filter = Filter("family_name") }));
        Assert.Contains(tag + "g", groups);
        // Group h was inserted with OpenIndc N and is expected to be missing, while g with Y is
        // present.
        Assert.DoesNotContain(tag + "h", groups);
        Assert.Contains("Ann", ProgramFixture.Cells(new FamilyPersonRequest(request).PrintBySearchCriteria(new FamilyPersonSearchCriteria { Filter = Filter("person_id") })));
        // Posted straight to the endpoint; the response still has to be the workbook bytes that
        // Cells accepts.
        var trees = request.PostAsJsonAsync<FamilyTreeSearchCriteria, object>("/FamilyTree/PrintBySearchCriteria", new FamilyTreeSearchCriteria { Filter = Filter("tree_id") }).Result;
        Assert.Contains("Lee", ProgramFixture.Cells(trees));
        Assert.Contains(tag + "pp", ProgramFixture.Cells(new PublishPhotoRequest(request).PrintBySearchCriteria(new PublishPhotoSearchCriteria { Filter = Filter("publish_local_name") })));
        Assert.Contains(tag + "pv", ProgramFixture.Cells(new PublishVideoRequest(request).PrintBySearchCriteria(new PublishVideoSearchCriteria { Filter = Filter("publish_local_name") })));
        var audios = ProgramFixture.Cells(new PublishAudioRequest(request).PrintBySearchCriteria(new PublishAudioSearchCriteria { Filter = Filter("publish_local_name") }));
        Assert.Contains(tag + "pa", audios);
        Assert.DoesNotContain(tag + "pz", audios);
        // A fresh user with a valid token but no actor gets 403, not 401, so sign-in passed and
        // the permission check refused it.
        var refused = Assert.Throws<HttpRequestException>(() => new PublishAudioRequest(program.Request(ProgramFixture.Name("U"))).PrintBySearchCriteria(new PublishAudioSearchCriteria()));
        Assert.Equal(System.Net.HttpStatusCode.Forbidden, refused.StatusCode);
    }
}
