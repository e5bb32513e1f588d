/*
 * Lets synchronous callers use the server's authentication endpoints: each method sends one HTTP
 * call through the shared IServiceRequest and blocks until its typed result arrives. The class
 * keeps no state beyond that service. Any ordering, such as beginning a biometric registration or
 * login before finishing it, is left to the caller and the server.
 */
using RalreVel.Core.DependencyInjection.Request;
using RalreVel.Core.Authorization;
using RalreVel.Security.Data;

namespace RalreVel.Request.Security;

public class AuthRequest : IRequest
{
    /// <summary>
    /// The only dependency, set once in the constructor; every method routes its call through it.
    /// </summary>
    private readonly IServiceRequest serviceRequest;
    public AuthRequest(IServiceRequest serviceRequest)
    {
        this.serviceRequest = serviceRequest;
    }

    /// <summary>
    /// Task.Run starts the async call on a thread-pool thread, so blocking here does not wait on a
    /// continuation queued to the caller's synchronization context. GetAwaiter().GetResult() then
    /// rethrows any failure unwrapped rather than as an AggregateException. Every method in this
    /// class uses the same pattern.
    /// </summary>
    public LoginProfile Login(LoginData data) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<LoginData, LoginProfile>("/Auth/Login", data)).GetAwaiter().GetResult();

    public LoginProfile LoginAgent(LoginData data) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<LoginData, LoginProfile>("/Auth/LoginAgent", data)).GetAwaiter().GetResult();

    public string Register(RegisterData data) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<RegisterData, string>("/Auth/Register", data)).GetAwaiter().GetResult();

    public LoginProfile AmendPassword(LoginData data) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<LoginData, LoginProfile>("/Auth/AmendPassword", data)).GetAwaiter().GetResult();

    public string GetRsaPublicKey() =>
        Task.Run(() => serviceRequest.GetAsync<string>("/Auth/GetRsaPublicKey")).GetAwaiter().GetResult();

    public JwtInfo RefreshToken(JwtInfo jwtInfo) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<JwtInfo, JwtInfo>("/Auth/RefreshToken", jwtInfo)).GetAwaiter().GetResult();

    /// <summary>
    /// Nothing is returned, so the caller learns only whether the call completed or threw.
    /// </summary>
    public void Logout() =>
        Task.Run(() => serviceRequest.PostAsync("/Auth/Logout")).GetAwaiter().GetResult();

    /// <summary>
    /// The password is sent in the query string, escaped so characters such as &amp; or = stay
    /// inside one value. A null password makes Uri.EscapeDataString throw inside the task, and
    /// GetResult rethrows that exception.
    /// </summary>
    public bool ConfirmPassword(string password) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<bool>($"/Auth/ConfirmPassword?password={Uri.EscapeDataString(password)}")).GetAwaiter().GetResult();

    public string BeginBiometricRegistration(string deviceName) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<string>($"/Auth/BeginBiometricRegistration?deviceName={Uri.EscapeDataString(deviceName)}")).GetAwaiter().GetResult();

    public BiometricRegistrationResultDto FinishBiometricRegistration(FinishBiometricRegistrationData dto) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<FinishBiometricRegistrationData, BiometricRegistrationResultDto>("/Auth/FinishBiometricRegistration", dto)).GetAwaiter().GetResult();

    public BiometricLoginChallengeDto BeginBiometricLogin(string username) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<BiometricLoginChallengeDto>($"/Auth/BeginBiometricLogin?username={Uri.EscapeDataString(username)}")).GetAwaiter().GetResult();

    public LoginProfile FinishBiometricLogin(FinishBiometricLoginData dto) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<FinishBiometricLoginData, LoginProfile>("/Auth/FinishBiometricLogin", dto)).GetAwaiter().GetResult();

    public void RemoveBiometric() =>
        Task.Run(() => serviceRequest.PostAsync("/Auth/RemoveBiometric")).GetAwaiter().GetResult();

}
