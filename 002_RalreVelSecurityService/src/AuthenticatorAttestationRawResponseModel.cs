namespace RalreVel.Security.Service;

using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

/// <summary>
/// Registration response returned by the browser containing the attestation result.
/// Unlike the Fido2.Models version, uses byte[] for all binary fields for simplicity.
/// </summary>
/// <remarks>
/// The actual attestation data (authenticatorData, attestation format and statement) is CBOR encoded.
/// </remarks>
public class AuthenticatorAttestationRawResponseModel {
    
    /// <summary>
    /// Base64URL-encoded credential ID. Decoded to raw bytes via <see cref="Base64UrlConverterModel"/>.
    /// </summary>
    [JsonConverter(typeof(Base64UrlConverterModel))]
    public byte[] Id { get; set; }
    
    /// <summary>
    /// Base64URL-encoded raw credential ID. Decoded to raw bytes via <see cref="Base64UrlConverterModel"/>.
    /// </summary>
    [JsonConverter(typeof(Base64UrlConverterModel))]
    public byte[] RawId { get; set; }
    
    /// <summary>
    /// Always "public-key" for WebAuthn credentials.
    /// </summary>
    /// <remarks>
    /// Uses <see cref="System.String"/> instead of <see cref="Fido2NetLib.Objects.PublicKeyCredentialType"/> for simplicity.
    /// </remarks>
    public string Type { get; set; }
    
    /// <summary>
    /// This nested object has no converter of its own, and only its byte fields are decoded. These
    /// are Newtonsoft.Json attributes, so the decoding happens only when this model is bound with
    /// Newtonsoft.Json, not with System.Text.Json.
    /// </summary>
    public ResponseData Response { get; set; }

    /// <summary>
    /// Both fields already hold decoded bytes, so readers must not Base64URL-decode them again.
    /// AttestationObject still needs CBOR parsing.
    /// </summary>
    public class ResponseData {
        /// <summary>
        /// Attestation object containing the authenticator's attestation statement (format + payload). 
        /// CBOR-encoded. Base64URL-encoded, decoded to raw bytes via <see cref="Base64UrlConverterModel"/>.
        /// </summary>
        [JsonConverter(typeof(Base64UrlConverterModel))]
        public byte[] AttestationObject { get; set; }
        
        /// <summary>
        /// Client data JSON containing the challenge, origin, and type. 
        /// Normally UTF8 encoded, but theoretically can be an array of other bytes. 
        /// Base64URL-encoded, decoded to raw bytes via <see cref="Base64UrlConverterModel"/>.
        /// </summary>
        [JsonConverter(typeof(Base64UrlConverterModel))]
        public byte[] ClientDataJson { get; set; }
    }
}
