/*
 * Wraps a FIDO2 library instance to run WebAuthn registration and sign-in with a platform
 * authenticator, using origin and relying-party settings from options. Registration takes two
 * calls: BuildCreationOptions produces the options and challenge sent to the browser, and
 * FinishRegistrationAsync needs those same options back together with the browser's attestation.
 * Sign-in passes the options from BuildRequestOptions to FinishAssertionAsync, which checks them
 * against the stored public key and signature counter. The class keeps no per-user state between
 * calls, so the caller holds the options and the stored credential values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalreVel.Core.Application.Options;
using Fido2NetLib;
using Fido2NetLib.Objects;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;

namespace RalreVel.Security.Service
{
    /// <summary>
    /// WebAuthn 服務實作
    /// </summary>
    public class WebAuthnService : IWebAuthnService
    {
        private readonly IFido2 _fido2;
        private readonly WebAuthnOptions _options;

        public WebAuthnService(
            IOptions<WebAuthnOptions> options,
            IFido2 fido2)
        {
            _options = options.Value;
            _fido2 = fido2;
        }

        /// <summary>
        /// 取得網站 Origin
        /// </summary>
        public string Origin => _options.Origin;

        /// <summary>
        /// 取得依賴方 ID
        /// </summary>
        public string RpId => _options.RpId;

        /// <summary>
        /// 建構創建憑証選項
        /// </summary>
        public CredentialCreateOptions BuildCreationOptions(
            string username, 
            byte[] userId, 
            IReadOnlyList<byte[]> existingCredentialIds)
        {
            // The username also serves as the display name. userId is the opaque user handle that
            // the authenticator stores with the credential.
            var user = new Fido2User
            {
                Name = username,
                Id = userId,
                DisplayName = username
            };

            // The user's existing credential ids are passed as exclusions, so the browser will not
            // create a second credential on an authenticator that already holds one of them. A
            // null list throws ArgumentNullException from Select.
            var excludeCredentials = existingCredentialIds
                .Select(id => new PublicKeyCredentialDescriptor(id))
                .ToList();

            // Platform attachment limits registration to authenticators built into the device.
            // User verification is preferred, not required.
            var authenticatorSelection = new AuthenticatorSelection
            {
                AuthenticatorAttachment = AuthenticatorAttachment.Platform,
                UserVerification = UserVerificationRequirement.Preferred
            };

            // Attestation preference None asks for no attestation statement. The returned options
            // carry the challenge and must be kept by the caller for FinishRegistrationAsync.
            return _fido2.RequestNewCredential(
                new RequestNewCredentialParams
                {
                    User = user,
                    ExcludeCredentials = excludeCredentials,
                    AuthenticatorSelection = authenticatorSelection,
                    AttestationPreference = AttestationConveyancePreference.None
                });
        }

        /// <summary>
        /// 完成註冊
        /// </summary>
        public async Task<StoredBiometricCredential> FinishRegistrationAsync(
            AuthenticatorAttestationRawResponse attestationResponse, 
            CredentialCreateOptions originalOptions,
            Func<byte[], Task<bool>> isCredentialIdUnique)
        {
            // The library verifies the attestation against the original options and throws if it
            // fails. Its own uniqueness callback accepts every id, so uniqueness is decided by the
            // caller's delegate below.
            var makeResult = await _fido2.MakeNewCredentialAsync(
                new MakeNewCredentialParams
                {
                    AttestationResponse = attestationResponse,
                    OriginalOptions = originalOptions,
                    IsCredentialIdUniqueToUserCallback = (args, ct) => Task.FromResult(true)
                });

            // 使用提供的回調驗證憑證 ID 的唯一性
            var isUnique = await isCredentialIdUnique(makeResult.Id);
            // The caller's check runs only after verification has succeeded. A duplicate id throws
            // InvalidOperationException, and no credential is returned.
            if (!isUnique)
            {
                throw new InvalidOperationException("Credential id duplicate");
            }

            // Only the id and public key leave this method; they are the values
            // BuildRequestOptions and FinishAssertionAsync later take as stored data.
            return new StoredBiometricCredential
            {
                CredentialId = makeResult.Id,
                PublicKey = makeResult.PublicKey
            };
        }

        /// <summary>
        /// 建構驗證選項
        /// </summary>
        public AssertionOptions BuildRequestOptions(byte[] storedCredentialId)
        {
            // Only the one stored credential is allowed, so the browser offers no other credential
            // for this sign-in.
            var allowedCredentials = new List<PublicKeyCredentialDescriptor>
            {
                new PublicKeyCredentialDescriptor(storedCredentialId)
            };
            return _fido2.GetAssertionOptions(
                new GetAssertionOptionsParams
                {
                    AllowedCredentials = allowedCredentials,
                    UserVerification = UserVerificationRequirement.Preferred
                });
        }

        /// <summary>
        /// 根據 storedCredentialId 產生 WebAuthn Assertion Options (JSON 格式，前端可直接用)
        /// </summary>
        /// <param name="storedCredentialId">使用者的 Credential ID</param>
        /// <returns>標準 WebAuthn assertion options JSON 字串</returns>
        public string BuildRequestOptionsJson(byte[] storedCredentialId)
        {
            // Builds a fresh AssertionOptions with its own challenge, independent of any from
            // BuildRequestOptions; only its serialized form leaves this method.
            var assertionOptions = _fido2.GetAssertionOptions(
                new GetAssertionOptionsParams
                {
                    AllowedCredentials = new List<PublicKeyCredentialDescriptor>
                    {
                        new PublicKeyCredentialDescriptor(storedCredentialId)
                    },
                    UserVerification = UserVerificationRequirement.Preferred
                });

            // 序列化為前端可用的 PublicKey 格式
            var publicKeyOptions = new
            {
                Challenge = assertionOptions.Challenge,
                RpId = assertionOptions.RpId,
                AllowCredentials = new[]
                {
                    new {
                        // The credential id is Base64Url encoded explicitly, while Challenge is
                        // left to the serializer. UserVerification is written as the lowercased
                        // enum name, so Preferred becomes "preferred", and "preferred" is also
                        // used when it is null.
                        Id = MyBase64Url.Encode(storedCredentialId),
                        Type = "public-key"
                    }
                },
                UserVerification = assertionOptions.UserVerification?.ToString().ToLower() ?? "preferred",
                Timeout = assertionOptions.Timeout
            };
            return JsonConvert.SerializeObject(publicKeyOptions);
        }

        /// <summary>
        /// 完成驗證
        /// </summary>
        public async Task<uint> FinishAssertionAsync(
            AuthenticatorAssertionRawResponse assertionResponse, 
            AssertionOptions originalOptions, 
            byte[] storedPublicKey, 
            uint storedCounter)
        {
            // The library verifies the assertion against originalOptions and the stored public
            // key, and throws if verification fails.
            var result = await _fido2.MakeAssertionAsync(
                new MakeAssertionParams
                {
                    AssertionResponse = assertionResponse,
                    OriginalOptions = originalOptions,
                    StoredPublicKey = storedPublicKey,
                    StoredSignatureCounter = storedCounter,
                    IsUserHandleOwnerOfCredentialIdCallback = (args, ct) => Task.FromResult(true)
                });

            var newCounter = result.SignCount;
            // A counter below the stored value throws, while an equal value passes, so
            // authenticators that always report 0 still work. For example, stored 5 with new 3
            // throws, and stored 5 with new 6 returns 6, to be used as the next storedCounter.
            if (newCounter < storedCounter)
            {
                throw new InvalidOperationException($"WebAuthn counter regression: stored={storedCounter}, new={newCounter}");
            }
            return newCounter;
        }
    }
}
