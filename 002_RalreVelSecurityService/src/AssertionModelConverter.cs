/*
 * Turns the string-based assertion model posted by a browser into the library's raw assertion
 * response. Each Base64URL field is decoded into bytes, while the id, type and extension results
 * pass through unchanged.
 */
using System;
using System.Buffers.Text;

namespace RalreVel.Security.Service;

using Fido2NetLib;
using Fido2NetLib.Objects;

public static class AssertionModelConverter {

    public static AuthenticatorAssertionRawResponse ToLibAuthenticatorAssertionRawResponse(
        AuthenticatorAssertionRawResponseModel model
    ) {
        if (model == null) throw new ArgumentNullException(nameof(model));
        // Response is checked on its own because its fields are read below; a null Response would
        // otherwise fail with a NullReferenceException partway through building the result.
        if (model.Response == null) throw new ArgumentNullException(nameof(model.Response));

        // A null or empty user handle becomes null rather than an empty byte array. Malformed
        // Base64URL in any decoded field makes the decoder throw.
        return new AuthenticatorAssertionRawResponse {
            Id = model.Id,
            RawId = Base64Url.DecodeFromChars(model.RawId),
            Type = model.Type,
            ClientExtensionResults = model.ClientExtensionResults,
            Response = new AuthenticatorAssertionRawResponse.AssertionResponse {
                AuthenticatorData = Base64Url.DecodeFromChars(model.Response.AuthenticatorData),
                Signature = Base64Url.DecodeFromChars(model.Response.Signature),
                ClientDataJson = Base64Url.DecodeFromChars(model.Response.ClientDataJSON),
                UserHandle = string.IsNullOrEmpty(model.Response.UserHandle) ? null : Base64Url.DecodeFromChars(model.Response.UserHandle)
            }
        };
    }
}
