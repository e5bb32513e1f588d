/*
 * Declares the WebAuthn steps built on Fido2NetLib types. Registration builds creation options,
 * then verifies the attestation against those same options. Login builds assertion options from
 * one stored credential id, then verifies the assertion against them.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RalreVel.Core.Application.Options;
using RalreVel.Core.Service;
using Fido2NetLib;

namespace RalreVel.Security.Service
{
    public interface IWebAuthnService : IService
    {
        // ── Registration ──────────────────────────────────────────────────────
        CredentialCreateOptions BuildCreationOptions(
            string username,
            byte[] userId,
            IReadOnlyList<byte[]> existingCredentialIds);

        /// <summary>
        /// The caller supplies the callback that reports whether a new credential id is unique, and
        /// receives the credential to store.
        /// </summary>
        Task<StoredBiometricCredential> FinishRegistrationAsync(
            AuthenticatorAttestationRawResponse attestationResponse,
            CredentialCreateOptions originalOptions,
            System.Func<byte[], Task<bool>> isCredentialIdUnique);

        // ── Login ─────────────────────────────────────────────────────────────
        AssertionOptions BuildRequestOptions(byte[] storedCredentialId);

        /// <summary>
        /// Same input as BuildRequestOptions, returned as a JSON string for the client.
        /// </summary>
        string BuildRequestOptionsJson(byte[] storedCredentialId);

        /// <summary>
        /// Needs the stored public key and counter, and returns a uint of the counter's type.
        /// </summary>
        Task<uint> FinishAssertionAsync(
            AuthenticatorAssertionRawResponse assertionResponse,
            AssertionOptions originalOptions,
            byte[] storedPublicKey,
            uint storedCounter);
    }
}
