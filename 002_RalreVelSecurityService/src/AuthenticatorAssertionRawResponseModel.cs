using System.Text.Json.Serialization;

namespace RalreVel.Security.Service;

using Fido2NetLib;
using Fido2NetLib.Objects;

/// <summary>
/// Authentication response returned by the browser containing the assertion result.
/// String-based variant of <see cref="Fido2NetLib.AuthenticatorAssertionRawResponse"/> that avoids manual Base64URL conversions.
/// Bridged to <c>AuthenticatorAssertionRawResponse</c> via <see cref="AssertionModelConverter.ToLibAuthenticatorAssertionRawResponse"/>.
/// </summary>
public class AuthenticatorAssertionRawResponseModel {
    /// <summary>
    /// The assertion response from the browser.
    /// </summary>
    public AssertionResponseModel Response { get; set; } = new();

    /// <summary>
    /// Client extension outputs from the browser. Empty unless the relying party requested extensions such as AppId.
    /// </summary>
    /// <remarks>
    /// Binding requires the property to be non-null via property initialization or constructor assignment.
    /// </remarks>
    public AuthenticationExtensionsClientOutputs ClientExtensionResults { get; set; } = new();

    /// <summary>
    /// Base64URL-encoded credential ID allocated during the registration ceremony.
    /// </summary>
    public string Id { get; set; } = string.Empty;

    /// <summary>
    /// Base64URL-encoded raw credential ID, identical to <see cref="Id"/> for current clients.
    /// </summary>
    public string RawId { get; set; } = string.Empty;

    /// <summary>
    /// Always <see cref="PublicKeyCredentialType.PublicKey"/> for WebAuthn credentials.
    /// </summary>
    /// <remarks>
    /// Usually deserialized as a string when sent as JSON over HTTP.
    /// </remarks>
    public PublicKeyCredentialType Type { get; set; }

    /// <summary>
    /// Authentication data and signature returned by the authenticator.
    /// </summary>
    public sealed class AssertionResponseModel {
        /// <summary>
        /// Base64URL-encoded authenticator data.
        /// </summary>
        public string AuthenticatorData { get; set; } = string.Empty;

        /// <summary>
        /// Base64URL-encoded signature over the client data hash and authenticator data, produced with the
        /// credential public key from the attestation object.
        /// </summary>
        public string Signature { get; set; } = string.Empty;

        /// <summary>
        /// Base64URL-encoded client data JSON containing the challenge, origin, and type.
        /// </summary>
        public string ClientDataJSON { get; set; } = string.Empty;

        /// <summary>
        /// Optional base64URL-encoded user handle returned by the authenticator. May be null for non-discoverable credentials.
        /// </summary>
        public string? UserHandle { get; set; }
    }
}
