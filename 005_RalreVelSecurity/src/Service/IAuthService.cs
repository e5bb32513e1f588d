/*
 * Declares the authentication contract: password login and registration, token refresh, agent
 * login, password change, logout and RSA public key retrieval, plus WebAuthn biometric login and
 * registration, each split into a Begin and a Finish call.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.Service;
using RalreVel.Security.Data;
using Fido2NetLib.Objects;

namespace RalreVel.Security.Service
{
    public interface IAuthService : IService
    {
        LoginProfile Login(LoginData data);
        string Register(RegisterData data);
        JwtInfo RefreshToken(JwtInfo jwtInfo);
        LoginProfile LoginAgent(LoginData data);
        LoginProfile AmendPassword(LoginData data);
        void Logout();
        string GetRsaPublicKey();

        // ── WebAuthn ──────────────────────────────────────────────────────────
        BiometricLoginChallengeDto BeginBiometricLogin(string username);
        /// <summary>
        /// Finish takes the client's reply to the challenge from BeginBiometricLogin and returns
        /// the same LoginProfile as password login.
        /// </summary>
        LoginProfile FinishBiometricLogin(FinishBiometricLoginData dto);
        bool ConfirmPassword(string password);
        string BeginBiometricRegistration(string deviceName);
        BiometricRegistrationResultDto FinishBiometricRegistration(FinishBiometricRegistrationData dto);
        void RemoveBiometric();
    }
}
