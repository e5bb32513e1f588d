/*
 * Signs users in by password, by an agent acting for a delegating user, or by a passkey, and also
 * handles registration, password change, token refresh and logout. Each successful sign-in goes
 * through CompleteLogin, which replaces the request's principal with the signed-in user, resets
 * the failure count, writes a session row holding a fresh refresh token and a login log row, and
 * returns a profile with a JWT and the user's permissions. Passwords arrive plain or RSA-encrypted
 * and are compared as MD5 digests of the plain text. Passkey sign-in and enrolment take two steps:
 * each Begin method caches the WebAuthn options for five minutes, and the matching Finish method
 * removes them from the cache before it verifies the response.
 */
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.DependencyInjection.EventBuses;
using RalreVel.Core.Service;
using RalreVel.Security.Data;
using RalreVel.Security.Entity;
using RalreVel.Security.Policy;
using RalreVel.Security.Publisher;
using RalreVel.Security.Service.Authorization;
using RalreVel.Security.Utility;
using Fido2NetLib;
using Fido2NetLib.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;

namespace RalreVel.Security.Service;

/// <summary>
/// 登录验证服务: the access token is a JWT signed with Jwt:Key that names the user and the
/// session; the refresh token is kept on the session's security_user_web_login row.
/// </summary>
public class AuthService : IAuthService
{
    /// <summary>
    /// How long a pending passkey challenge stays in the memory cache; a Finish call that comes
    /// later finds nothing and is refused.
    /// </summary>
    private static readonly TimeSpan ChallengeLifetime = TimeSpan.FromMinutes(5);

    private readonly IApplicationService service;
    private readonly IHttpContextAccessor httpContextAccessor;
    private readonly IWebAuthnService webAuthnService;
    private readonly IMemoryCache cache;
    private readonly ISecurityUserRegisterPublisher publisher;
    private readonly SecurityMessagePolicy messagePolicy;
    private IRepository<SecurityUserEntity> repository;

    public AuthService(IApplicationService service, IHttpContextAccessor httpContextAccessor,
        IWebAuthnService webAuthnService, IMemoryCache cache, ISecurityUserRegisterPublisher publisher)
    {
        this.service = service;
        this.httpContextAccessor = httpContextAccessor;
        this.webAuthnService = webAuthnService;
        this.cache = cache;
        this.publisher = publisher;
        // Resolved once per instance under the key "SecurityMessagePolicy"; Refusal uses it to
        // build the localized refusal texts.
        messagePolicy = service.ServiceProvider.GetRequiredKeyedService<SecurityMessagePolicy>("SecurityMessagePolicy");
        repository = service.GetRepository<IRepository<SecurityUserEntity>>();
    }

    [AllowAnonymous]
    public LoginProfile Login(LoginData data)
    {
        // UserName is used when given; with an empty name the mobile number is used, and with
        // neither the login is refused in the same way as a wrong password.
        var user = Authenticate(data.UserName, data.UserMobile, data);
        return CompleteLogin(user, null);
    }

    /// <summary>
    /// The agent signs in with the agent's own password and works as UserName, who must have
    /// delegated a permission to the agent for this day.
    /// </summary>
    [AllowAnonymous]
    public LoginProfile LoginAgent(LoginData data)
    {
        // The password in data is checked against the agent's row, so a wrong one counts toward
        // locking the agent, not the delegating user.
        var agent = Authenticate(data.AgentUserName, null, data);
        var now = DateTime.Now;
        // A delegation row must name the agent as UserName and the requested user as
        // DelegatedByUser, with now between its start and end times, both ends included.
        var delegated = service.GetRepository<IRepository<SecurityUserDelegatedPermissionEntity>>().DetachedEntities
            .Any(x => x.UserName == agent.UserName && x.DelegatedByUser == data.UserName
                && x.StartDatetime <= now && x.EndDatetime >= now);
        if (!delegated) throw new ValidatedException("没有代理权限.");

        // The delegating user's password is not asked for, but that account must still be valid,
        // unlocked and unexpired.
        var user = repository.DetachedEntities.Where(x => x.UserName == data.UserName).FirstOrDefault();
        if (user == null) throw new ValidatedException("记录不存在.");
        CheckUser(user);
        // The session and token belong to the delegating user; the agent's name goes only into the
        // login log.
        return CompleteLogin(user, agent.UserName);
    }

    [AllowAnonymous]
    [UnitOfWork]
    public string Register(RegisterData data)
    {
        // This check comes first, so no number is drawn and no row is written when the agreement
        // is not accepted.
        if (data.Agree != YesNoPolicy.Yes) throw new ValidatedException("请同意用户协议.");
        var password = Password(data.UserPassword, data.RsaUserPassword);
        // An empty result is refused; the confirmation must match only when no RSA password was
        // sent.
        if (string.IsNullOrEmpty(password) || (data.RsaUserPassword == null && password != data.ConfirmUserPassword))
            throw new ValidatedException("两次输入的密码不一致.");

        var userName = data.UserName;
        // With no name given, the next number comes from the security number generator; a name
        // given by the caller is kept as it is.
        if (string.IsNullOrEmpty(userName))
            userName = service.ServiceProvider.GetRequiredService<ISecurityGeneratorNumberService>().GetNo(
                SecurityPrefixPolicy.SECURITY_USER, SecurityPrefixPolicy.SECURITY_USER_USER_NAME, null, "N",
                SecurityPrefixPolicy.SECURITY_USER_FORMAT);
        // This check runs after generation, so a generated name that already exists is refused as
        // well.
        if (repository.DetachedEntities.Any(x => x.UserName == userName)) throw new ValidatedException("记录已存在.");

        // New accounts are normal users, valid, unlocked and not forced to change their password,
        // and they hold the MD5 digest of the password rather than its text.
        var user = new SecurityUserEntity
        {
            UserName = userName,
            UserMobile = data.UserMobile,
            UserPassword = password.GetMd5(),
            UserType = SecurityUserTypePolicy.NORMAL_USERS,
            UserIsValidIndc = YesNoPolicy.Yes,
            IsAccountsLockedIndc = YesNoPolicy.No,
            IsForeceChangePasswordIndc = YesNoPolicy.No
        };
        // The row is validated against the security_master rules before the insert, so an invalid
        // row is never written or published.
        ValidateHelper.Validate(service, user, "security_user");
        repository.InsertNow(user);
        publisher.Publish(new EventData(user));
        return userName;
    }

    /// <summary>
    /// Exchanges the refresh token of a session that is still open for a new pair of tokens; the
    /// old refresh token stops working.
    /// </summary>
    [AllowAnonymous]
    public JwtInfo RefreshToken(JwtInfo jwtInfo)
    {
        var logins = service.GetRepository<IRepository<SecurityUserWebLoginEntity>>();
        // Only sessions without a LogoutTime are searched, so the token of a logged-out session
        // never matches.
        var login = logins.DetachedEntities
            .Where(x => x.RefreshToken == jwtInfo.RefreshToken && x.LogoutTime == null).FirstOrDefault();
        // An empty token is refused even if an open row matched it.
        if (string.IsNullOrEmpty(jwtInfo.RefreshToken) || login == null)
            throw Refusal(SecurityMessagePolicy.REFRESH);

        // The stored token is replaced, so the token just presented cannot be used a second time.
        login.RefreshToken = NewRefreshToken();
        login.RefreshTokenRefreshedTime = DateTime.Now;
        logins.UpdateNow(login);
        // The new access token keeps the session id, so Logout can still find this row.
        return CreateJwtInfo(login.Username, login.SessionId, login.RefreshToken);
    }

    /// <summary>
    /// The signed-in user gives a new password, which also ends a forced password change.
    /// </summary>
    [UnitOfWork]
    public LoginProfile AmendPassword(LoginData data)
    {
        // Decrypted in the same way as at sign-in; a password that fails to decrypt is refused
        // with the login error text.
        var password = Password(data.UserPassword, data.RsaUserPassword);
        if (string.IsNullOrEmpty(password)) throw new ValidatedException("密码不能为空.");
        var user = CurrentUser();
        // There is no UpdateNow here: the UpdateNow in CompleteLogin saves the new digest and the
        // cleared flag together with the login fields, and it opens a fresh session.
        user.UserPassword = password.GetMd5();
        user.IsForeceChangePasswordIndc = YesNoPolicy.No;
        return CompleteLogin(user, null);
    }

    /// <summary>
    /// Closes the session that the access token names; its refresh token stops working.
    /// </summary>
    public void Logout()
    {
        // The session id comes from the Sid claim that CreateJwtInfo put into the access token.
        var sessionId = httpContextAccessor.HttpContext.User.FindFirst(JwtRegisteredClaimNames.Sid)?.Value;
        var logins = service.GetRepository<IRepository<SecurityUserWebLoginEntity>>();
        // The row must also belong to the current user, so a Sid from another user's session
        // closes nothing.
        var login = logins.DetachedEntities.Where(x => x.SessionId == sessionId && x.Username == service.UserId)
            .FirstOrDefault();
        // A second logout, or one with no matching session, returns without error.
        if (login == null) return;
        login.LogoutTime = DateTime.Now;
        // Clearing the token as well as setting LogoutTime means RefreshToken can no longer match
        // this row.
        login.RefreshToken = null;
        logins.UpdateNow(login);
    }

    [AllowAnonymous]
    [HttpGet]
    public string GetRsaPublicKey()
    {
        // Clients encrypt the password with this key; Password decrypts it with the paired private
        // key and PKCS#1 padding.
        return service.Configuration[SecuritySettingsPolicy.SecuritySettings_RsaPublicKey];
    }

    [AllowAnonymous]
    public BiometricLoginChallengeDto BeginBiometricLogin(string username)
    {
        var user = repository.DetachedEntities.Where(x => x.UserName == username).FirstOrDefault();
        // Unknown users and users without an enrolled passkey get the same refusal.
        if (string.IsNullOrEmpty(user?.BiometricCredentialId)) throw new ValidatedException("记录不存在.");

        // The options name only the one stored credential, whose Base64Url id is decoded back to
        // bytes.
        var options = webAuthnService.BuildRequestOptions(MyBase64Url.Decode(user.BiometricCredentialId));
        // A random GUID in 32-hex-digit form keys the cached challenge, so one user can have
        // several sign-ins pending at once.
        var challengeId = Guid.NewGuid().ToString("N");
        // The user name is cached with the options so that Finish can refuse a challenge presented
        // for another user.
        cache.Set(("BiometricLogin", challengeId), (username, options), ChallengeLifetime);
        return new BiometricLoginChallengeDto { RequestOptionsJson = options.ToJson(), ChallengeId = challengeId };
    }

    /// <summary>
    /// Checks the assertion against the options that BeginBiometricLogin kept, not the client's
    /// copy; each challenge serves once.
    /// </summary>
    [AllowAnonymous]
    [UnitOfWork]
    public LoginProfile FinishBiometricLogin(FinishBiometricLoginData dto)
    {
        // A missing or expired entry, or a name that differs from the one given to Begin, is
        // refused; on a name mismatch the entry stays in the cache.
        if (!cache.TryGetValue(("BiometricLogin", dto.ChallengeId), out (string Username, AssertionOptions Options) challenge)
            || challenge.Username != dto.Username)
            throw Refusal(SecurityMessagePolicy.REFRESH);
        // The entry is removed before verification, so a failed assertion also uses up the
        // challenge.
        cache.Remove(("BiometricLogin", dto.ChallengeId));

        var user = repository.DetachedEntities.Where(x => x.UserName == dto.Username).FirstOrDefault();
        var model = System.Text.Json.JsonSerializer.Deserialize<AuthenticatorAssertionRawResponseModel>(dto.AssertionJson,
            new System.Text.Json.JsonSerializerOptions(System.Text.Json.JsonSerializerDefaults.Web));
        var assertion = AssertionModelConverter.ToLibAuthenticatorAssertionRawResponse(model);
        // The assertion must be for the credential stored on this user's row; the ids are compared
        // as Base64Url strings.
        if (user == null || assertion.Id != user.BiometricCredentialId) throw new ValidatedException("记录不存在.");

        // The stored counter goes in as uint, and the counter the check returns is stored back as
        // int.
        user.BiometricCounter = (int)Verify(() => webAuthnService.FinishAssertionAsync(assertion, challenge.Options,
            MyBase64Url.Decode(user.BiometricPublicKey), (uint)user.BiometricCounter));
        user.BiometricLastUsedAt = DateTime.Now;
        // Account state is checked after the passkey passes, so a locked, invalid or expired
        // account is still refused.
        CheckUser(user);
        return CompleteLogin(user, null);
    }

    public bool ConfirmPassword(string password)
    {
        // Takes plain text only, with no RSA form, and compares its MD5 digest with the stored
        // one.
        return CurrentUser().UserPassword == password.GetMd5();
    }

    /// <summary>
    /// Keeps the creation options and the device name for FinishBiometricRegistration.
    /// </summary>
    public string BeginBiometricRegistration(string deviceName)
    {
        var user = CurrentUser();
        // The credential stored now, if there is one, is passed to the option builder as the
        // existing list, which therefore holds at most one id.
        var existing = string.IsNullOrEmpty(user.BiometricCredentialId)
            ? new List<byte[]>()
            : new List<byte[]> { MyBase64Url.Decode(user.BiometricCredentialId) };
        // The user handle given to the authenticator is the UTF-8 bytes of the user name.
        var options = webAuthnService.BuildCreationOptions(user.UserName, Encoding.UTF8.GetBytes(user.UserName), existing);
        // Keyed by user name, so a second Begin replaces the options and device name of the first.
        cache.Set(("BiometricRegistration", user.UserName), (deviceName, options), ChallengeLifetime);
        return options.ToJson();
    }

    [UnitOfWork]
    public BiometricRegistrationResultDto FinishBiometricRegistration(FinishBiometricRegistrationData dto)
    {
        var user = CurrentUser();
        // Nothing pending, or options older than five minutes, is refused.
        if (!cache.TryGetValue(("BiometricRegistration", user.UserName), out (string DeviceName, CredentialCreateOptions Options) pending))
            throw Refusal(SecurityMessagePolicy.REFRESH);
        // The entry is removed before verification, so each set of creation options serves one
        // attempt.
        cache.Remove(("BiometricRegistration", user.UserName));

        // Id arrives as bytes and is encoded to Base64Url for the library's response object.
        var model = JsonConvert.DeserializeObject<AuthenticatorAttestationRawResponseModel>(dto.AttestationJson);
        var attestation = new AuthenticatorAttestationRawResponse
        {
            Id = MyBase64Url.Encode(model.Id),
            RawId = model.RawId,
            Type = PublicKeyCredentialType.PublicKey,
            Response = new AuthenticatorAttestationRawResponse.AttestationResponse
            {
                AttestationObject = model.Response.AttestationObject,
                ClientDataJson = model.Response.ClientDataJson
            },
            ClientExtensionResults = new AuthenticationExtensionsClientOutputs()
        };
        // The callback accepts a credential id only if no user row stores it yet, including the
        // caller's own row, so one authenticator cannot be enrolled on two rows.
        var credential = Verify(() => webAuthnService.FinishRegistrationAsync(attestation, pending.Options, id =>
        {
            var credentialId = MyBase64Url.Encode(id);
            return Task.FromResult(!repository.DetachedEntities.Any(x => x.BiometricCredentialId == credentialId));
        }));

        // A user holds one passkey: these fields overwrite any earlier enrolment, and the counter
        // restarts at 0.
        user.BiometricCredentialId = MyBase64Url.Encode(credential.CredentialId);
        user.BiometricPublicKey = MyBase64Url.Encode(credential.PublicKey);
        user.BiometricCounter = 0;
        user.BiometricDeviceName = pending.DeviceName;
        user.BiometricEnrolledAt = DateTime.Now;
        repository.UpdateNow(user);
        return new BiometricRegistrationResultDto { CredentialIdBase64Url = user.BiometricCredentialId };
    }

    [UnitOfWork]
    public void RemoveBiometric()
    {
        var user = CurrentUser();
        // Clearing the credential id makes BeginBiometricLogin refuse this user afterwards.
        user.BiometricCredentialId = null;
        user.BiometricPublicKey = null;
        user.BiometricCounter = 0;
        user.BiometricDeviceName = null;
        user.BiometricEnrolledAt = null;
        user.BiometricLastUsedAt = null;
        repository.UpdateNow(user);
    }

    /// <summary>
    /// The user found by name, else by mobile, whose password matches; each wrong password counts,
    /// and the account locks at SecurityUserPolicy.ERROR_LOGIN_COUNT.
    /// </summary>
    private SecurityUserEntity Authenticate(string userName, string userMobile, LoginData data)
    {
        // Looks up by name first; the mobile lookup happens only when the name is empty, and when
        // both are empty the user is null.
        var user = !string.IsNullOrEmpty(userName)
            ? repository.DetachedEntities.Where(x => x.UserName == userName).FirstOrDefault()
            : string.IsNullOrEmpty(userMobile) ? null : repository.DetachedEntities.Where(x => x.UserMobile == userMobile).FirstOrDefault();
        // Unknown users get the same text as wrong passwords.
        if (user == null) throw new ValidatedException("用户名或密码错误.");
        // Account state is checked before the password, so a locked, invalid or expired account is
        // refused without its failure count changing.
        CheckUser(user);

        var password = Password(data.UserPassword, data.RsaUserPassword);
        // A null password, as when neither password field is sent, counts as wrong.
        if (password == null || user.UserPassword != password.GetMd5())
        {
            // Each miss is saved before the refusal. If the limit were 3, the first two misses
            // would only count, and the third would set the lock flag and time, after which
            // CheckUser refuses every attempt while the flag stays set.
            user.ErrorLoginCount = user.ErrorLoginCount + 1;
            if (user.ErrorLoginCount >= SecurityUserPolicy.ERROR_LOGIN_COUNT)
            {
                user.IsAccountsLockedIndc = YesNoPolicy.Yes;
                user.AccountsLockedDatetime = DateTime.Now;
            }
            repository.UpdateNow(user);
            throw new ValidatedException("用户名或密码错误.");
        }
        return user;
    }

    private void CheckUser(SecurityUserEntity user)
    {
        // Any value other than yes for valid, or yes for locked, refuses with the LOCKED text.
        if (!user.UserIsValidIndc.IsYes() || user.IsAccountsLockedIndc.IsYes())
            throw Refusal(SecurityMessagePolicy.LOCKED);
        // An expiry time in the past refuses; a null expiry never expires.
        if (user.UserAccountsExpireDatetime != null && user.UserAccountsExpireDatetime < DateTime.Now)
            throw Refusal(SecurityMessagePolicy.EXPIRED);
    }

    /// <summary>
    /// Opens a session for the user: the web login and login log rows, and the profile with its
    /// tokens and permissions.
    /// </summary>
    private LoginProfile CompleteLogin(SecurityUserEntity user, string agentUserName)
    {
        var httpContext = httpContextAccessor.HttpContext;
        // A new random session id links the JWT Sid claim, the web login row and Logout.
        var sessionId = Guid.NewGuid().ToString("N");
        var now = DateTime.Now;

        // The rows and the permissions below are the new user's, not the caller's.
        httpContext.User = new ClaimsPrincipal(new ClaimsIdentity(
            [new Claim(JwtRegisteredClaimNames.Name, user.UserName), new Claim(JwtRegisteredClaimNames.Sid, sessionId)],
            "Bearer", JwtRegisteredClaimNames.Name, null));

        user.ErrorLoginCount = 0;
        user.LastLoginDatetime = now;
        // This save also writes any changes the caller made to the user beforehand, such as a new
        // password or a passkey counter and last-used time.
        repository.UpdateNow(user);

        // HostIp is null when the connection has no remote address, and the user agent is an empty
        // string when the header is missing.
        var login = new SecurityUserWebLoginEntity
        {
            SessionId = sessionId,
            Username = user.UserName,
            HostIp = httpContext.Connection.RemoteIpAddress?.ToString(),
            HostUserAgent = httpContext.Request.Headers.UserAgent.ToString(),
            LoginTime = now,
            RefreshToken = NewRefreshToken(),
            RefreshTokenRefreshedTime = now
        };
        service.GetRepository<IRepository<SecurityUserWebLoginEntity>>().InsertNow(login);
        // The log row holds the agent's name for LoginAgent and null for every other sign-in.
        service.GetRepository<IRepository<SecurityUserLoginLogEntity>>().InsertNow(new SecurityUserLoginLogEntity
        {
            UserName = user.UserName,
            AgentUserName = agentUserName,
            IpAddress = login.HostIp
        });

        // The profile carries the refresh token just stored on the session row, so RefreshToken
        // can find that row later.
        return new LoginProfile
        {
            Token = CreateJwtInfo(user.UserName, sessionId, login.RefreshToken),
            UserType = user.UserType,
            Username = user.UserName,
            UserLocalName = user.UserLocalName,
            UserEngName = user.UserEngName,
            UserMobile = user.UserMobile,
            PermissionInfo = new PermissionContext(service).GetUserPermissionInfo()
        };
    }

    private JwtInfo CreateJwtInfo(string userName, string sessionId, string refreshToken)
    {
        // The HMAC key is the UTF-8 bytes of Jwt:Key, used with HS256.
        var key = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(service.Configuration["Jwt:Key"]));
        // Only the name and session id are claimed; the expiry is Jwt:ExpireMinutes from now in
        // UTC, and a missing setting converts to 0 minutes.
        var token = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
        {
            Claims = new Dictionary<string, object>
            {
                [JwtRegisteredClaimNames.Name] = userName,
                [JwtRegisteredClaimNames.Sid] = sessionId
            },
            Expires = DateTime.UtcNow.AddMinutes(Convert.ToDouble(service.Configuration["Jwt:ExpireMinutes"])),
            SigningCredentials = new SigningCredentials(key, SecurityAlgorithms.HmacSha256)
        });
        return new JwtInfo { AccessToken = token, RefreshToken = refreshToken };
    }

    private static string NewRefreshToken()
    {
        // Made of 32 bytes from the cryptographic random generator, written as Base64Url text.
        return MyBase64Url.Encode(RandomNumberGenerator.GetBytes(32));
    }

    /// <summary>
    /// The plain password, or the RSA one decrypted with SecuritySettings:RsaPrivateKey.
    /// </summary>
    private string Password(string userPassword, string rsaUserPassword)
    {
        // With no RSA text, the plain field is returned as it is, null included.
        if (string.IsNullOrEmpty(rsaUserPassword)) return userPassword;
        using var rsa = RSA.Create();
        rsa.ImportFromPem(service.Configuration[SecuritySettingsPolicy.SecuritySettings_RsaPrivateKey]);
        try
        {
            // The RSA field is the Base64 form of PKCS#1-padded ciphertext, and the decrypted
            // bytes are read as UTF-8.
            return Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(rsaUserPassword), RSAEncryptionPadding.Pkcs1));
        }
        catch (Exception e) when (e is FormatException or CryptographicException)
        {
            // Bad Base64 or a failed decryption reaches the caller as a wrong password; other
            // exceptions pass through.
            throw new ValidatedException("用户名或密码错误.");
        }
    }

    /// <summary>
    /// The refusal whose message is the SecurityMessagePolicy text of the key.
    /// </summary>
    private ValidatedException Refusal(string key)
    {
        return new ValidatedException(messagePolicy.ComposeMessage(key, service.Locale));
    }

    private SecurityUserEntity CurrentUser()
    {
        // Uses First rather than FirstOrDefault, so it throws when no row exists for
        // service.UserId instead of returning null.
        return repository.DetachedEntities.Where(x => x.UserName == service.UserId).First();
    }

    /// <summary>
    /// Runs a passkey check; a response that fails it is refused with its reason.
    /// </summary>
    private static T Verify<T>(Func<Task<T>> check)
    {
        try
        {
            // Blocks until the asynchronous check has finished.
            return check().GetAwaiter().GetResult();
        }
        catch (Exception e) when (e is Fido2VerificationException or InvalidOperationException)
        {
            // Only verification and invalid-operation failures become refusals carrying the
            // library's message; every other exception passes through unchanged.
            throw new ValidatedException(e.Message);
        }
    }
}
