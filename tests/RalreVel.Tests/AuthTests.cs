using System.Formats.Cbor;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RalreVel.Core.Authorization;
using RalreVel.Core.Service;
using RalreVel.Request.Security;
using RalreVel.Security.Data;
using RalreVel.Security.Entity;

namespace RalreVel.Tests;

/// <summary>
/// Sign-in, registration, tokens, passwords and passkeys through AuthRequest.
/// </summary>
[Collection("Program")]
public class AuthTests(ProgramFixture program)
{
    /// <summary>
    /// Each call builds a fresh request. Without a token it is anonymous.
    /// </summary>
    private AuthRequest Auth(string? accessToken = null) => new(program.Bearer(accessToken));

    private string User(string password, Action<SecurityUserEntity>? change = null)
    {
        // The password is stored as the MD5 of the plain text. Each name is unique, so tests
        // sharing the Program collection do not collide.
        var user = new SecurityUserEntity
        {
            UserName = ProgramFixture.Name("U"), UserPassword = password.GetMd5(), UserType = "N",
            UserIsValidIndc = "Y", IsAccountsLockedIndc = "N", IsForeceChangePasswordIndc = "N"
        };
        change?.Invoke(user);
        program.Insert(user);
        return user.UserName;
    }

    private LoginProfile Login(string user, string password) =>
        Auth().Login(new LoginData { UserName = user, UserPassword = password });

    /// <summary>
    /// Returns the refusal message so a test can compare it.
    /// </summary>
    private static string Refused(Action call) => Assert.Throws<ValidatedException>(call).Message;

    [Fact]
    public void TheAdministratorSignsInWithAnRsaPasswordAndUsesTheToken()
    {
        // The password is encrypted with the server's public key, PKCS#1 padding and Base64, and
        // sent as RsaUserPassword.
        using var rsa = RSA.Create();
        rsa.ImportFromPem(Auth().GetRsaPublicKey());
        var encrypted = Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes("admin123"), RSAEncryptionPadding.Pkcs1));

        var profile = Auth().Login(new LoginData { UserName = "admin", RsaUserPassword = encrypted });

        Assert.Contains("AdministratorGroup", profile.PermissionInfo.UserGroups);
        Assert.NotEmpty(new SecurityActorRequest(program.Bearer(profile.Token.AccessToken)).FindAll());
    }

    [Fact]
    public void WrongPasswordsAreCountedAndTheFifthLocksTheAccount()
    {
        var user = User("right");
        // Two rounds of four wrong passwords, each followed by a right one, prove a success resets
        // the count. Five in a row then lock the account, so even the right password is refused.
        for (var round = 0; round < 2; round++)
        {
            // A sign-in that succeeds starts the count again.
            for (var i = 0; i < 4; i++)
                Assert.Equal("用户名或密码错误.", Refused(() => Login(user, "wrong")));
            Login(user, "right");
        }

        for (var i = 0; i < 5; i++) Refused(() => Login(user, "wrong"));
        Assert.Equal("已被锁定，请联系管理员。", Refused(() => Login(user, "right")));
    }

    [Fact]
    public void AnExpiredOrInvalidAccountIsRefused()
    {
        // Expiry is checked against now, and yesterday has passed. An invalid user gets the same
        // message as a locked one.
        var expired = User("pw", x => x.UserAccountsExpireDatetime = DateTime.Now.AddDays(-1));
        Assert.Equal("账号已过期。", Refused(() => Login(expired, "pw")));
        var invalid = User("pw", x => x.UserIsValidIndc = "N");
        Assert.Equal("已被锁定，请联系管理员。", Refused(() => Login(invalid, "pw")));
    }

    [Fact]
    public void ARegisteredUserSignsInWithTheBaseActorsRights()
    {
        var name = ProgramFixture.Name("R");
        Assert.Equal(name, Auth().Register(new RegisterData { UserName = name, UserPassword = "pw", ConfirmUserPassword = "pw", Agree = "Y" }));

        var profile = Login(name, "pw");

        // The base group grants DmsFile but not SecurityActor, so Program's permission check
        // answers 403.
        Assert.Equal(["SecurityUserBaseGroup"], profile.PermissionInfo.UserGroups);
        Assert.Contains(profile.PermissionInfo.Permissions, x => x.PermissionName == "DmsFile");
        var refused = Assert.Throws<HttpRequestException>(() => new SecurityActorRequest(program.Bearer(profile.Token.AccessToken)).FindAll());
        Assert.Equal(HttpStatusCode.Forbidden, refused.StatusCode);
    }

    [Fact]
    public void RegisterRefusesNoAgreementADifferentConfirmationAndATakenName()
    {
        var data = new RegisterData { UserName = ProgramFixture.Name("R"), UserPassword = "pw", ConfirmUserPassword = "pw" };
        // The checks come in this order: agreement, then confirmation, then the taken name.
        Assert.Equal("请同意用户协议.", Refused(() => Auth().Register(data)));
        data.Agree = "Y";
        data.ConfirmUserPassword = "other";
        Assert.Equal("两次输入的密码不一致.", Refused(() => Auth().Register(data)));
        data.UserName = "admin";
        data.ConfirmUserPassword = "pw";
        Assert.Equal("记录已存在.", Refused(() => Auth().Register(data)));
    }

    [Fact]
    public void RefreshReplacesTheTokensAndLogoutEndsTheSession()
    {
        var first = Login("admin", "admin123").Token;

        // Refreshing issues a new refresh token and retires the one used. After logout, the second
        // one is refused too.
        var second = Auth().RefreshToken(first);

        Assert.NotEqual(first.RefreshToken, second.RefreshToken);
        Assert.NotEmpty(new SecurityActorRequest(program.Bearer(second.AccessToken)).FindAll());
        Assert.Equal("请刷新后重试。", Refused(() => Auth().RefreshToken(first)));

        Auth(second.AccessToken).Logout();
        Refused(() => Auth().RefreshToken(second));
    }

    [Fact]
    public void AnAgentSignsInAsTheUserWhoDelegatedToTheAgent()
    {
        var principal = User("pw");
        var agent = User("agent");
        var data = new LoginData { UserName = principal, AgentUserName = agent, UserPassword = "agent" };
        // The agent signs in with the agent's own password. That works only while a delegation's
        // window covers now, and the profile returned is the principal's.
        Assert.Equal("没有代理权限.", Refused(() => Auth().LoginAgent(data)));

        program.Insert(new SecurityUserDelegatedPermissionEntity
        {
            UserName = agent, DelegatedByUser = principal, PermissionName = "DmsFile",
            StartDatetime = DateTime.Now.AddDays(-1), EndDatetime = DateTime.Now.AddDays(1)
        });

        Assert.Equal(principal, Auth().LoginAgent(data).Username);
    }

    [Fact]
    public void AmendPasswordReplacesThePassword()
    {
        var user = User("old", x => x.IsForeceChangePasswordIndc = "Y");
        var auth = Auth(Login(user, "old").Token.AccessToken);

        var profile = auth.AmendPassword(new LoginData { UserPassword = "new" });

        Assert.Equal(user, profile.Username);
        Assert.True(auth.ConfirmPassword("new"));
        Assert.False(auth.ConfirmPassword("old"));
        Refused(() => Login(user, "old"));
        Login(user, "new");
    }

    [Fact]
    public void APasskeyIsRegisteredSignsInOnceAChallengeAndIsRemoved()
    {
        var user = User("pw");
        var auth = Auth(Login(user, "pw").Token.AccessToken);
        var configuration = program.Services.GetRequiredService<IConfiguration>();
        var authenticator = new SoftwareAuthenticator(configuration["WebAuthn:RpId"]!, configuration["WebAuthn:Origin"]!);

        // Registration needs a signed-in token. The credential id the server stores must equal the
        // authenticator's.
        var creation = auth.BeginBiometricRegistration("test key");
        var registered = auth.FinishBiometricRegistration(new FinishBiometricRegistrationData { AttestationJson = authenticator.Attest(creation) });
        Assert.Equal(authenticator.CredentialId, registered.CredentialIdBase64Url);

        var challenge = Auth().BeginBiometricLogin(user);
        var login = new FinishBiometricLoginData
        {
            Username = user, ChallengeId = challenge.ChallengeId, AssertionJson = authenticator.Assert(challenge.RequestOptionsJson)
        };
        Assert.Equal(user, Auth().FinishBiometricLogin(login).Username);
        // The same assertion cannot be used twice, because the challenge is gone after one use.
        Refused(() => Auth().FinishBiometricLogin(login));

        auth.RemoveBiometric();
        // Once the passkey is removed, the user has no credential to begin a login with.
        Refused(() => Auth().BeginBiometricLogin(user));
    }

    /// <summary>
    /// A passkey made in the test: an ES256 key whose attestation is "none".
    /// </summary>
    private sealed class SoftwareAuthenticator(string rpId, string origin)
    {
        /// <summary>
        /// A P-256 key and a random 16-byte credential id, both new for each authenticator.
        /// </summary>
        private readonly ECDsa key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        private readonly byte[] id = RandomNumberGenerator.GetBytes(16);
        private uint counter;

        public string CredentialId => Base64Url(id);

        public string Attest(string creationOptionsJson)
        {
            // The public key as a five-entry COSE map holding the curve point's X and Y.
            var point = key.ExportParameters(false).Q;
            var cose = new CborWriter();
            cose.WriteStartMap(5);
            cose.WriteInt32(1); cose.WriteInt32(2);
            cose.WriteInt32(3); cose.WriteInt32(-7);
            cose.WriteInt32(-1); cose.WriteInt32(1);
            cose.WriteInt32(-2); cose.WriteByteString(point.X);
            cose.WriteInt32(-3); cose.WriteByteString(point.Y);
            cose.WriteEndMap();
            // Layout: RP id hash, flags, a 4-byte counter of zero, a 16-byte zero AAGUID, a 2-byte
            // length, the id and the key. The length's high byte is 0, which holds only while the
            // id is under 256 bytes.
            byte[] authData = [.. SHA256.HashData(Encoding.UTF8.GetBytes(rpId)), 0x45, 0, 0, 0, 0, .. new byte[16], 0, (byte)id.Length, .. id, .. cose.Encode()];

            var attestation = new CborWriter();
            attestation.WriteStartMap(3);
            // The attestation format is "none" with an empty statement, so registration depends on
            // the server accepting unattested keys.
            attestation.WriteTextString("fmt"); attestation.WriteTextString("none");
            attestation.WriteTextString("attStmt"); attestation.WriteStartMap(0); attestation.WriteEndMap();
            attestation.WriteTextString("authData"); attestation.WriteByteString(authData);
            attestation.WriteEndMap();

            return JsonConvert.SerializeObject(new
            {
                id = CredentialId, rawId = CredentialId, type = "public-key",
                response = new { attestationObject = Base64Url(attestation.Encode()), clientDataJson = Base64Url(ClientData("webauthn.create", creationOptionsJson)) }
            });
        }

        public string Assert(string requestOptionsJson)
        {
            var clientData = ClientData("webauthn.get", requestOptionsJson);
            // The counter rises before each assertion and is written big-endian, so the first
            // assertion signs 1 after the attestation's 0.
            counter++;
            byte[] authData = [.. SHA256.HashData(Encoding.UTF8.GetBytes(rpId)), 0x05, (byte)(counter >> 24), (byte)(counter >> 16), (byte)(counter >> 8), (byte)counter];
            // The signature covers authData followed by the SHA-256 of the client data,
            // DER-encoded as ES256 assertions carry it.
            var signature = key.SignData([.. authData, .. SHA256.HashData(clientData)], HashAlgorithmName.SHA256, DSASignatureFormat.Rfc3279DerSequence);
            return JsonConvert.SerializeObject(new
            {
                id = CredentialId, rawId = CredentialId, type = "public-key", clientExtensionResults = new { },
                response = new { authenticatorData = Base64Url(authData), signature = Base64Url(signature), clientDataJSON = Base64Url(clientData) }
            });
        }

        /// <summary>
        /// The client data echoes the challenge of the options it answers. Its origin is the
        /// configured one the server compares against.
        /// </summary>
        private byte[] ClientData(string type, string optionsJson) => Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(
            new { type, challenge = JObject.Parse(optionsJson)["challenge"]!.ToString(), origin, crossOrigin = false }));

        /// <summary>
        /// Base64url without padding. The 16-byte id is 24 Base64 characters with two "=" trimmed,
        /// leaving 22.
        /// </summary>
        private static string Base64Url(byte[] data) => Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }
}
