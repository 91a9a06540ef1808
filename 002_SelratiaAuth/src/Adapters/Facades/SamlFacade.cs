/*
 * Builds SAML 2.0 AuthnRequest and LogoutRequest redirect URLs, and checks and reads the SAML
 * responses an identity provider sends back. Outgoing requests are assembled as XML text,
 * deflated, Base64- and URL-encoded, and placed in a SAMLRequest query parameter; a fresh random
 * ID is returned so it can be matched against a later InResponseTo. An incoming response is
 * Base64-decoded once, and the bytes then pass through a fixed order of steps: signature,
 * signature coverage, time conditions, user name, then IDs and groups. Each reading step opens its
 * own XmlReader over the same bytes, so no step depends on another's reader position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Framework.Interfaces;

namespace Selratia.Auth.Adapters.Facades
{
    public class SamlFacade : ISamlService
    {
        /// <summary>
        /// Maps each 4-bit value from 0 to 15 to one of sixteen letters; CreateId uses these
        /// letters in place of hex digits.
        /// </summary>
        private readonly char[] charMapping = "abcdefghijklmnop".ToCharArray();

        private readonly IColibriLogger log;

        public SamlFacade(IColibriLogger log)
        {
            // Registers the SHA-256 description under the rsa-sha256 signature method URI so that
            // SignedXml in ValidateSignature can resolve that algorithm. CryptoConfig is
            // process-wide, so every construction repeats the same registration.
            CryptoConfig.AddAlgorithm(typeof(RsaPkCs1Sha256SignatureDescription),
                "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256");

            this.log = log;
        }

        public string GetSamlAuthnRequestUrl(string idpUrl, string issuer, string serviceUrl, string relayState,
            bool? forceAuthn)
        {
            // Returns only the URL and drops the generated request ID; use GetSamlAuthnRequest
            // when the ID is needed to match InResponseTo later.
            return GetSamlAuthnRequest(idpUrl, issuer, serviceUrl, relayState, forceAuthn).Url;
        }

        public SamlRequestDto GetSamlAuthnRequest(string idpUrl, string issuer, string serviceUrl, string relayState,
            bool? forceAuthn)
        {
            var request = new StringBuilder("<samlp:AuthnRequest ");
            // Writes the namespaces, new ID, version, timestamp, destination and optional
            // ForceAuthn into the still-open start tag, and returns the ID through requestId.
            AppendNamespaceIdVersionIssueInstantDestination(request, idpUrl, forceAuthn, out var requestId);
            request.Append(" AssertionConsumerServiceURL=\"")
                .Append(serviceUrl)
                .Append("\"");
            // The start tag is closed only here, after AssertionConsumerServiceURL, so the order
            // of these appends is what produces one well-formed start tag.
            request.Append("><saml:Issuer>")
                .Append(issuer)
                .Append("</saml:Issuer>");
            request.Append("</samlp:AuthnRequest>");
            // A null relayState would be replaced by "/" inside GetSamlUrl.
            var samlRequestUrl = GetSamlUrl(idpUrl, request.ToString(), relayState);
            return new SamlRequestDto(
                requestId,
                samlRequestUrl,
                forceAuthn);
        }

        public string GetSamlLogoutRequestUrl(string idpUrl, string issuer, string serviceUrl, string nameId)
        {
            return GetSamlLogoutRequest(idpUrl, issuer, serviceUrl, nameId).Url;
        }

        public SamlRequestDto GetSamlLogoutRequest(string idpUrl, string issuer, string serviceUrl, string nameId)
        {
            var request = new StringBuilder("<samlp:LogoutRequest ");
            // Passing null leaves ForceAuthn out of the logout request.
            AppendNamespaceIdVersionIssueInstantDestination(request, idpUrl, null, out var id);


            // The NameID is sent in the transient format, with serviceUrl as its SPNameQualifier.
            request.Append("><saml:Issuer>")
                .Append(issuer)
                .Append("</saml:Issuer>")
                .Append("<saml:NameID SPNameQualifier=\"")
                .Append(serviceUrl)
                .Append("\" Format=\"urn:oasis:names:tc:SAML:2.0:nameid-format:transient\">")
                .Append(nameId)
                .Append("</saml:NameID>")
                .Append("</samlp:LogoutRequest>");
            // Unlike the AuthnRequest path, the URL is produced by substituting into a {0}
            // placeholder in idpUrl, with a fixed RelayState of "/".
            var samlRequestUrl = GetSamlUrlForFormatString(idpUrl, request.ToString());
            return new SamlRequestDto(
                id,
                samlRequestUrl,
                null);
        }

        /// <summary>
        /// Ignores whether validation succeeded; a failed check yields an empty string, because the
        /// out value is never null.
        /// </summary>
        public string GetUserNameFromSamlResponse(string samlResponse, string certificate, string nameAttribute,
            bool ignoreConditions, TimeSpan? clockSkew)
        {
            ExtractUserNameAndGroupsFromSamlResponse(
                samlResponse,
                certificate,
                null,
                nameAttribute,
                ignoreConditions,
                clockSkew,
                out var userName,
                out _);
            return userName;
        }

        /// <summary>
        /// Adapts ExtractFromSamlResponse to out parameters. userName becomes "" and groups an
        /// empty set when absent, so the return value is the only sign of failure. A null
        /// groupsAttribute skips group extraction.
        /// </summary>
        public bool ExtractUserNameAndGroupsFromSamlResponse(
            string samlResponse,
            string certificate,
            string? groupsAttribute,
            string nameAttribute,
            bool ignoreConditions,
            TimeSpan? clockSkew,
            out string userName,
            out ISet<string>? groups)
        {
            var result =
                ExtractFromSamlResponse(samlResponse, certificate, groupsAttribute, nameAttribute, ignoreConditions,
                    clockSkew);

            userName = result.UserName ?? "";
            groups = result.Groups ?? new HashSet<string>();

            return result.Success;
        }

        public SamlResponseDto ExtractFromSamlResponse(string samlResponse, string certificate, string? groupsAttribute,
            string nameAttribute, bool ignoreConditions, TimeSpan? clockSkew)
        {
            // Every rejected response yields the same DTO, with success false and all other fields
            // null, so the result does not show which check failed.
            SamlResponseDto CreateInvalid()
            {
                return new SamlResponseDto(null, false, null, null, null);
            }

            log.DebugFormat(
                "GetPrincipalFromSamlResponse: certificate={0}, groupsAttribute={1}, nameAttribute={2}",
                certificate,
                groupsAttribute,
                nameAttribute);

            // Throws FormatException, instead of returning an invalid result, when samlResponse is
            // not valid Base64.
            var decodedSamlResponse = Convert.FromBase64String(samlResponse);
            // The signature and its coverage are checked before anything is read, so conditions,
            // name and groups come only from a response whose signed part contains them.
            if (!ValidateSignature(decodedSamlResponse, certificate)) return CreateInvalid();

            if (!ValidateConditions(decodedSamlResponse, ignoreConditions, clockSkew)) return CreateInvalid();

            var userName = GetUserName(decodedSamlResponse, nameAttribute);

            // A response with no NameID, or with no matching name attribute, is rejected even when
            // the signature and conditions pass.
            if (string.IsNullOrEmpty(userName)) return CreateInvalid();

            var inResponseToId = GetInResponseTo(decodedSamlResponse);

            var responseId = GetResponseId(decodedSamlResponse);

            var groups = ExtractGroups(groupsAttribute, decodedSamlResponse);

            return new SamlResponseDto(responseId, true, userName, groups, inResponseToId);
        }

        /// <summary>
        /// Checks only the first element whose qualified name is Conditions; if there is none, or
        /// it has neither NotBefore nor NotOnOrAfter, the response passes. The clock skew widens
        /// the window on both sides. Example: with a skew of 30 s, NotBefore 10:00:20 and now
        /// 10:00:00, the test is 09:59:50 &gt; 10:00:00, which is false, so the response passes; a
        /// NotOnOrAfter of 10:05:00 rejects it from 10:05:30 on.
        /// </summary>
        protected bool ValidateConditions(byte[] decodedSamlResponse, bool ignoreConditions, TimeSpan? clockSkew)
        {
            // The clock is read before the ignore check, but its value is used only when
            // conditions are checked.
            var currentDateTime = DateTime.UtcNow;

            if (ignoreConditions) return true;

            var clockSkewTimeSpan = clockSkew ?? TimeSpan.Zero;

            using (var inStream = new MemoryStream(decodedSamlResponse))
            {
                using (var reader = XmlReader.Create(inStream))
                {
                    if (reader.ReadToDescendant("Conditions"))
                    {
                        var notBeforeString = reader.GetAttribute("NotBefore");

                        if (!string.IsNullOrEmpty(notBeforeString))
                        {
                            // Parsed values are converted to UTC so they compare with
                            // DateTime.UtcNow; a string that does not parse throws
                            // FormatException.
                            var notBefore = DateTime.Parse(notBeforeString).ToUniversalTime();

                            if (notBefore - clockSkewTimeSpan > currentDateTime)
                            {
                                log.DebugFormat("Validation of Condition NotBefore failed: {0}", notBeforeString);
                                return false;
                            }
                        }

                        var notOnOrAfterString = reader.GetAttribute("NotOnOrAfter");

                        if (!string.IsNullOrEmpty(notOnOrAfterString))
                        {
                            var notOnOrAfter = DateTime.Parse(notOnOrAfterString).ToUniversalTime();

                            notOnOrAfter = notOnOrAfter + clockSkewTimeSpan;

                            if (currentDateTime >= notOnOrAfter)
                            {
                                log.DebugFormat("Validation of Condition NotOnOrAfter failed: {0}", notOnOrAfterString);
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Loads the Base64 DER certificate, verifies the document's first signature with its
        /// public key, then requires that this signature cover every element read later. Passing
        /// true to CheckSignature verifies only the signature, without checking the certificate
        /// chain or validity.
        /// </summary>
        protected bool ValidateSignature(byte[] decodedSamlResponse, string certificate)
        {
            var xmlCertificate =
                X509CertificateLoader.LoadCertificate(Convert.FromBase64String(certificate));

            var decodedSamlResponseString = Encoding.UTF8.GetString(decodedSamlResponse);

            var samlDocument = new XmlDocument();

            using (var reader = new StringReader(decodedSamlResponseString))
            {
                samlDocument.Load(reader);
            }

            // GetElementsByTagName matches qualified names, so the unprefixed form is tried first
            // and the ds: prefix second.
            var signatures = samlDocument.GetElementsByTagName("Signature");

            if (signatures.Count == 0)
            {
                signatures = samlDocument.GetElementsByTagName("ds:Signature");
            }

            var signedXml = new SignedXml(samlDocument);
            // Only the first signature found is checked. If neither search finds one,
            // signatures[0] is null and LoadXml throws instead of returning false.
            signedXml.LoadXml((XmlElement)signatures[0]);

            if (!signedXml.CheckSignature(xmlCertificate, true))
            {
                log.Error("Signature check FAILED");
                return false;
            }

            if (!CoversResponseContent(samlDocument, signedXml))
            {
                log.Error("Signature does not cover the response content");
                return false;
            }

            log.Debug("Signature check OK");
            return true;
        }

        /// <summary>
        /// Accepts a signature whose single reference covers either the whole document (an empty
        /// URI or the root's ID) or an Assertion that contains every NameID, Conditions, Attribute
        /// and AttributeValue element in the document. Any other shape is refused, including
        /// several references or a URI that does not start with #.
        /// </summary>
        private static bool CoversResponseContent(XmlDocument samlDocument, SignedXml signedXml)
        {
            if (signedXml.SignedInfo == null || signedXml.SignedInfo.References.Count != 1) return false;

            // A URI of the form #id names an element by its ID attribute; GetIdElement resolves it
            // once the leading # is stripped.
            var uri = (signedXml.SignedInfo.References[0] as Reference)?.Uri;

            XmlElement? signedElement;
            if (string.IsNullOrEmpty(uri))
                signedElement = samlDocument.DocumentElement;
            else if (uri.StartsWith("#", StringComparison.Ordinal))
                signedElement = signedXml.GetIdElement(samlDocument, uri.Substring(1));
            else
                return false;

            if (signedElement == null) return false;
            if (signedElement == samlDocument.DocumentElement) return true;
            if (signedElement.LocalName != "Assertion") return false;

            // GetUserName, ExtractGroups and ValidateConditions scan the whole document by name,
            // so any such element outside the signed assertion would be read unsigned; finding one
            // fails the check here.
            foreach (XmlNode node in samlDocument.GetElementsByTagName("*"))
            {
                if ((node.LocalName is "NameID" or "Conditions" or "Attribute" or "AttributeValue") &&
                    !IsWithin(node, signedElement))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Walks upward from the node's parent, so a node never counts as within itself; the result
        /// is true only when ancestor is a proper ancestor.
        /// </summary>
        private static bool IsWithin(XmlNode node, XmlNode ancestor)
        {
            for (var current = node.ParentNode; current != null; current = current.ParentNode)
            {
                if (current == ancestor) return true;
            }

            return false;
        }

        /// <summary>
        /// Returns 40 lowercase letters made from 20 random bytes, two letters per byte. Example:
        /// byte 0x3C has high nibble 3, giving 'd', and low nibble 12, giving 'm'. Starting with a
        /// letter keeps the value a valid XML ID, since an ID may not begin with a digit.
        /// </summary>
        protected string CreateId()
        {
            var bytes = new byte[20];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
                var result = new char[40];
                for (var i = 0; i < bytes.Length; i++)
                {
                    var hex = (bytes[i] >> 4) & 0x0f;
                    var hex2 = bytes[i] & 0x0f;
                    result[i * 2] = charMapping[hex];
                    result[i * 2 + 1] = charMapping[hex2];
                }

                return new string(result);
            }
        }

        /// <summary>
        /// Writes the attributes shared by both request types into a start tag without closing it;
        /// callers append further attributes and then '&gt;'. Each call makes a new ID.
        /// IssueInstant uses the round-trip format of a UTC time, so it ends in Z.
        /// </summary>
        protected void AppendNamespaceIdVersionIssueInstantDestination(StringBuilder sb, string idpUrl, bool? forceAuthn,
            out string requestId)
        {
            requestId = CreateId();

            sb.Append(
                    "xmlns:samlp=\"urn:oasis:names:tc:SAML:2.0:protocol\" xmlns:saml=\"urn:oasis:names:tc:SAML:2.0:assertion\" ID=\"")
                .Append(requestId)
                .Append("\" Version=\"2.0\" IssueInstant=\"")
                .Append(DateTime.UtcNow.ToString("o"))
                .Append("\" Destination=\"")
                .Append(idpUrl)
                .Append("\"");

            // ForceAuthn is written only when a value is given; null omits the attribute entirely.
            if (forceAuthn != null)
            {
                sb.Append(" ForceAuthn=\"")
                    .Append(forceAuthn.Value ? "true" : "false")
                    .Append("\" ");
            }
        }

        /// <summary>
        /// Follows the redirect binding layout: a deflated, Base64- and URL-encoded request plus a
        /// URL-encoded RelayState. The ? is always added, so idpUrl must not already carry a query
        /// string.
        /// </summary>
        private static string GetSamlUrl(string idpUrl, string request, string? relayState)
        {
            if (relayState == null)
                relayState = "/";
            var deflatedAndEncodedAuthRequest = UrlEncode(Compress(request));
            var encodedRelayState = UrlEncode(relayState);
            var queryString = $"SAMLRequest={deflatedAndEncodedAuthRequest}&RelayState={encodedRelayState}";
            return idpUrl + "?" + queryString;
        }

        /// <summary>
        /// If idpUrl has no {0} placeholder, it is returned unchanged and the request is not
        /// included. string.Format also reads any other braces in idpUrl as format items.
        /// </summary>
        private static string GetSamlUrlForFormatString(string idpUrl, string request)
        {
            if (idpUrl.Contains("{0}"))
            {
                var builder = new StringBuilder("SAMLRequest=");
                builder.Append(UrlEncode(Compress(request)))
                    .Append("&amp;RelayState=%2F");
                return string.Format(idpUrl, builder);
            }

            return idpUrl;
        }

        /// <summary>
        /// Produces raw DEFLATE data (no zlib header) from UTF-8 text without a byte order mark,
        /// then encodes it as Base64. The DeflateStream leaves the MemoryStream open, and the
        /// writer is disposed before reading, which flushes the last compressed block. GetBuffer
        /// bounded by Length skips the buffer's unused capacity.
        /// </summary>
        private static string Compress(string str)
        {
            using (var stream = new MemoryStream())
            {
                using (var streamWriter = new StreamWriter(
                           new DeflateStream(
                               stream,
                               CompressionMode.Compress,
                               true),
                           new UTF8Encoding(false)))
                {
                    streamWriter.Write(str);
                }

                var data = Convert.ToBase64String(
                    stream.GetBuffer(),
                    0,
                    (int)stream.Length,
                    Base64FormattingOptions.None);

                return data;
            }
        }

        /// <summary>
        /// Percent-escapes the Base64 characters '+', '/' and '=' so they survive in a query
        /// string.
        /// </summary>
        private static string UrlEncode(string str)
        {
            return WebUtility.UrlEncode(str);
        }

        /// <summary>
        /// Collects the text of every AttributeValue under every Attribute whose Name equals
        /// attributeName; the set drops duplicates. Example: the values Admins, Users and Admins
        /// give {Admins, Users}. A null or empty name returns an empty set without parsing.
        /// </summary>
        private static ISet<string> ExtractGroups(string? attributeName, byte[] decodedSamlResponse)
        {
            var groups = new HashSet<string>();

            if (string.IsNullOrEmpty(attributeName)) return groups;

            using (var inStream = new MemoryStream(decodedSamlResponse))
            {
                using (var reader = XmlReader.Create(inStream))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType != XmlNodeType.Element || reader.Name != "Attribute" ||
                            reader.GetAttribute("Name") != attributeName || !reader.ReadToDescendant("AttributeValue"))
                            continue;

                        // Moves from the AttributeValue start tag to its text node, whose Value is
                        // the group name; the next Read steps onto the end tag, where
                        // ReadToNextSibling starts from.
                        reader.Read();
                        groups.Add(reader.Value);

                        reader.Read();

                        while (reader.ReadToNextSibling("AttributeValue"))
                        {
                            reader.Read();
                            groups.Add(reader.Value);
                            reader.Read();
                        }
                    }
                }
            }

            return groups;
        }

        /// <summary>
        /// Without nameAttribute, returns the text of the first NameID; otherwise returns the first
        /// AttributeValue of the first Attribute named nameAttribute. Returns null when neither is
        /// present.
        /// </summary>
        protected string? GetUserName(byte[] decodedSamlResponse, string? nameAttribute = null)
        {
            using (var inStream = new MemoryStream(decodedSamlResponse))
            {
                using (var reader = XmlReader.Create(inStream))
                {
                    if (string.IsNullOrEmpty(nameAttribute))
                    {
                        if (!reader.ReadToDescendant("NameID"))
                        {
                            return null;
                        }

                        reader.Read();

                        return reader.Value;
                    }

                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element && reader.Name == "Attribute" &&
                            reader.GetAttribute("Name") == nameAttribute && reader.ReadToDescendant("AttributeValue"))
                        {
                            reader.Read();

                            return reader.Value;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Reads InResponseTo from the first element named exactly samlp:Response; returns null if
        /// that element or the attribute is missing.
        /// </summary>
        protected string? GetInResponseTo(byte[] decodedSamlResponse)
        {
            using (var inStream = new MemoryStream(decodedSamlResponse))
            {
                using (var reader = XmlReader.Create(inStream))
                {
                    if (!reader.ReadToFollowing("samlp:Response"))
                    {
                        return null;
                    }

                    var inResponseToId = reader.GetAttribute("InResponseTo");

                    return inResponseToId;
                }
            }
        }

        /// <summary>
        /// Uses the same lookup as GetInResponseTo but returns the response's own ID attribute.
        /// </summary>
        public string? GetResponseId(byte[] decodedSamlResponse)
        {
            using (var inStream = new MemoryStream(decodedSamlResponse))
            {
                using (var reader = XmlReader.Create(inStream))
                {
                    if (!reader.ReadToFollowing("samlp:Response"))
                    {
                        return null;
                    }

                    var inResponseToId = reader.GetAttribute("ID");

                    return inResponseToId;
                }
            }
        }
    }
}
