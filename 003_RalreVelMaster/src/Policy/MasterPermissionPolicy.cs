/*
 * Collects the master module's permission names as string constants, so every user of a name
 * shares one spelling.
 */
namespace RalreVel.Master.Policy;

public class MasterPermissionPolicy
{
    public const string FamilyTree = "FamilyTree";
    public const string FamilyPerson = "FamilyPerson";
    public const string DmsFile = "DmsFile";
    public const string FamilyGroup = "FamilyGroup";
    public const string PublishVideo = "PublishVideo";
    public const string PublishPhoto = "PublishPhoto";
    public const string PublishAudio = "PublishAudio";
}
