/*
 * Decrypts a Base64 message with an RSA key given as XML and checks that its first EEGStudioKey
 * element carries this installation's UserID and that an OpenedFeature element names the requested
 * feature. It then uses that feature's AccessCode as a second RSA key to decrypt an application
 * resource into assembly bytes. CheckAndLoad compares the SHA-1 of those bytes with the expected
 * hash before loading them, and caches the loaded assembly. Failures along this path come back as
 * null rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Resources;
using System.Xml;
using System.Linq;

namespace Ralvidor.EEG9.Protection
{
    internal class TextFeatureInitiator
    {
        #region Ctor

        /// <summary>
        /// The URI is rebuilt as relative from its original string, the form
        /// Application.GetResourceStream takes. The hash is copied, so later changes to the
        /// caller's array do not affect the comparison.
        /// </summary>
        public TextFeatureInitiator(RestrictedFeatures rf, System.Uri codeUri, String messageKey, Byte[] assemblyCodeHash)
        {
            CodeUri = new Uri(codeUri.OriginalString, UriKind.Relative);
            MessageKey = messageKey;
            Feature = rf;
            AssemblyCodeHash = new Byte[assemblyCodeHash.Length];
            assemblyCodeHash.CopyTo(AssemblyCodeHash, 0);
        }
        #endregion

        /// <summary>
        /// Расшифровывает встроенный файл параметров <paramref name="message"/>,
        /// проверяет доступ к функциональности,
        /// загружает управляющую сборку.
        /// Хэш кода сборки сверяется с ожидаемым значением
        /// </summary>
        /// <param name="message"> файл с параметрами регулировки функциональности (зашифрованный)</param>
        /// <returns>Загруженную сборку</returns>
        public Assembly CheckAndLoad(string message, out string encrypted_options)
        {
            // This stays empty on the early returns. Once the feature node is found, it holds that
            // node's inner XML even if a later step, such as the hash check, fails.
            encrypted_options = "";
            if (String.IsNullOrEmpty(message))
            {
                return null;
            }
            // Получаем код сборки со встроенными в него параметрами
            MemoryStream assemblyStream = GetAssemblyCode(message, MessageKey, Feature.ToString(), CodeUri, out encrypted_options);
            if (assemblyStream == null)
            {
                return null;
            }

            // Rewinding ensures the whole decrypted content is hashed, whatever position the
            // decryption left.
            assemblyStream.Position = 0;
            Byte[] hash = SHA1.Create().ComputeHash(assemblyStream);
            if (!hash.SequenceEqual(AssemblyCodeHash)) { return null; }

            try
            {
                // The cache check comes after the hash check, so each call still decrypts and
                // verifies before the cached assembly is returned.
                if (LoadedAssembly != null) { return LoadedAssembly; }
                // ToArray copies the whole buffer regardless of Position.
                LoadedAssembly = Assembly.Load(assemblyStream.ToArray());
                return LoadedAssembly;
            }
            catch (Exception) {}

            return null;
        }
        #region private

        byte[] AssemblyCodeHash;
        RestrictedFeatures Feature;
        String MessageKey;
        System.Uri CodeUri;
        Assembly LoadedAssembly;

        // Извлекает код сборки для заданной функциональности
        private static MemoryStream GetAssemblyCode(string message, String message_key, String feature_name, Uri code, out string options)
        {
            StreamResourceInfo sri = null;
            options = "";
            try
            {
                XmlDocument doc = GetMessage(message, message_key);
                if (doc == null)
                    return null;
                XmlNodeList codes = doc.GetElementsByTagName("EEGStudioKey");
                if (codes == null || codes.Count == 0)
                    return null;
                string id = ActivationCodeHelper.GetInstallationID();
                // A missing UserID attribute makes Attributes["UserID"] null; the resulting
                // exception is swallowed by the catch below, giving null.
                if (codes[0].Attributes["UserID"].Value != id)
                    return null;
                // Example: feature name X gives descendant::OpenedFeature[@Name='X'], which
                // matches the first such element anywhere in the document.
                string xpath = "descendant::OpenedFeature[@Name='" + feature_name + "']";
                XmlNode node = doc.SelectSingleNode(xpath);
                if (node == null)
                    return null;
                // The inner XML includes the AccessCode child read next.
                options = node.InnerXml;
                string key = "";
                var key_node = node.SelectSingleNode("AccessCode");
                if (key_node == null)
                    return null;
                key = key_node.InnerXml;
                // The finally block closes this resource stream after PublicDecryption has
                // produced the returned MemoryStream.
                sri = Application.GetResourceStream(code);
                if (sri == null)
                    return null;
                var pd = TextFeatureInitiator.CreateDecoder(key);
                return RSAExtensions.StreamExtention.PublicDecryption(pd, sri.Stream);
            }
            catch (Exception)
            {
            }
            finally
            {
                if (sri != null && sri.Stream != null)
                    sri.Stream.Close();
            }
            return null;

        }

        /// <summary>
        /// The XML key replaces the provider's generated key. The same helper builds both the
        /// message decoder and each feature's AccessCode decoder.
        /// </summary>
        private static RSACryptoServiceProvider CreateDecoder(string key)
        {
            CspParameters cspp = new CspParameters();
            cspp.ProviderType = 1; // PROV_RSA_FULL
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(384, cspp);

            rsa.FromXmlString(key);
            return rsa;
        }

        /// <summary>
        /// Bad Base64, a bad key or content that is not XML all end in the catch and return null.
        /// </summary>
        private static XmlDocument GetMessage(String enc_message, string key)
        {

            try
            {
                RSACryptoServiceProvider RSA = CreateDecoder(key);
                MemoryStream stream = new MemoryStream(Convert.FromBase64String(enc_message));
                System.IO.MemoryStream s = RSAExtensions.StreamExtention.PublicDecryption(RSA, stream);
                var doc = new XmlDocument();
                s.Position = 0;
                doc.Load(s);
                return doc;

            }
            catch (Exception)
            {
            }
            return null;
        }
        #endregion
    }
}
