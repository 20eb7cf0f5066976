/*
 * Turns raw card details into a card token. The constructor builds three Refit clients.
 * GetCardToken encrypts the card number with RSA-OAEP under a public key fetched from the checkout
 * host. It then replaces the plain number with its encrypted and partial forms and posts the card
 * to the token endpoint. The API key sent there is either the one passed in or one fetched once
 * using the access token. The public key, API key and cipher are kept in fields after first use,
 * so later calls skip those fetches.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities;
using Refit;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using CloverApi.Api;
using CloverApi.Api.Handlers;
using CloverApi.Models;

namespace CloverApi
{
    public class CloverApiService : ICloverApiService
    {
        /// <summary>
        /// These public static URLs are read only in the constructor, so changing them affects only
        /// services built afterwards; the sandbox constants replace ApiUrl and TokenUrl when the
        /// sandbox flag is set.
        /// </summary>
        public static string PublicEncryptionKeysUrl = "https://checkout.clover.com";
        private const string PrefixId = "00000000";
        private const string SendBoxApiUrl = "https://apisandbox.dev.clover.com";
        public static string ApiUrl = "https://api.clover.com";
        private const string SendBoxTokenUrl = "https://token-sandbox.dev.clover.com";
        public static string TokenUrl = "https://token.clover.com";

        private readonly string _accessToken;
        private readonly bool _isSandBoxEnvironment;
        private readonly ICloverApi _cloverApi;
        private readonly ICloverTokenApi _cloverTokenApi;
        private readonly ICloverCheckoutApi _cloverCheckoutApi;

        /// <summary>
        /// Created on first encryption and reused, but re-initialised with the key before every
        /// use.
        /// </summary>
        private IBufferedCipher _cipher;

        /// <summary>
        /// Filled either by the constructor or by the first GetApiKey call, which then caches the
        /// fetched key here.
        /// </summary>
        private string _apiKey;
        private string _publicKey;

        public CloverApiService(bool isSandBoxEnvironment, string accessToken = null, string apiKey = null)
        {
            // At least one credential is required: an API key is used directly, while an access
            // token only serves to fetch an API key.
            if (string.IsNullOrEmpty(accessToken) && string.IsNullOrEmpty(apiKey))
            {
                throw new ArgumentNullException("Should pass access token or api key");
            }

            _isSandBoxEnvironment = isSandBoxEnvironment;
            _accessToken = accessToken;
            _apiKey = apiKey;

            var refitSettings = new RefitSettings
            {
                ContentSerializer = new NewtonsoftJsonContentSerializer()
            };

            // Each Refit interface gets its own HttpClient with a one-minute timeout; the checkout
            // client uses the same host whether or not the sandbox flag is set.
            _cloverApi = RestService.For<ICloverApi>(HttpClientCreator(client =>
            {
                client.BaseAddress = new Uri(isSandBoxEnvironment ? SendBoxApiUrl : ApiUrl);
                client.Timeout = TimeSpan.FromMinutes(1);
            }), refitSettings);
            _cloverTokenApi = RestService.For<ICloverTokenApi>(HttpClientCreator(client =>
            {
                client.BaseAddress = new Uri(isSandBoxEnvironment ? SendBoxTokenUrl : TokenUrl);
                client.Timeout = TimeSpan.FromMinutes(1);
            }), refitSettings);
            _cloverCheckoutApi = RestService.For<ICloverCheckoutApi>(HttpClientCreator(client =>
            {
                client.BaseAddress = new Uri(PublicEncryptionKeysUrl);
                client.Timeout = TimeSpan.FromMinutes(1);
            }), refitSettings);
        }

        public async Task<Tuple<string, bool>> GetCardToken(CardDto card)
        {
            // Encryption runs outside the try block, so failures fetching the public key or
            // encrypting propagate instead of becoming a false result. The Substring calls need a
            // number of at least six characters. The caller's CardDto is changed in place, and its
            // Number ends up null.
            card.EncryptedPan = await EncryptCardNumber(card.Number);
            card.FirstSixSymbolsFromCardNumber = card.Number.Substring(0, 6);
            card.LastFourSymbolsFromCardNumber = card.Number.Substring(card.Number.Length - 4);
            card.Number = null;

            var result = new CloverTokenResponse();
            try
            {
                result = await _cloverTokenApi.GetCardTokenAsync(new CloverCardInformationRequest
                {
                    Card = card
                }, await GetApiKey());
                return new Tuple<string, bool>(result.Id, true);
            }
            catch (ApiException ex)
            {
                var errorResponse = await ex.GetContentAsAsync<BaseCloverErrorResponseModel>();
                return new Tuple<string, bool>(errorResponse?.Error?.Message ?? string.Empty, false);
            }
            catch (Exception)
            {
                return new Tuple<string, bool>(string.Empty, false);
            }
        }

        private async Task<string> EncryptCardNumber(string cardNumber)
        {
            var publicPart = await GetPublicPartOfSecurityKey();

            // The fixed prefix is prepended before encryption; a 16-digit number gives 24 ASCII
            // bytes.
            var toBeEncrypted = System.Text.Encoding.ASCII.GetBytes(PrefixId + cardNumber);

            _cipher ??= CipherUtilities.GetCipher("RSA/None/OAEPWithSHA1AndMGF1Padding");
            _cipher.Init(true, publicPart);
            var encrypted = _cipher.DoFinal(toBeEncrypted);
            
            return Convert.ToBase64String(encrypted);
        }

        private async Task<RsaKeyParameters> GetPublicPartOfSecurityKey()
        {
            var base64Key = await GetPublicKey();
            var keyBytes = Convert.FromBase64String(base64Key);
            // The decoded key holds a 256-byte modulus followed by the exponent bytes from offset
            // 256 to 512; a zero byte is prepended so the big-endian modulus is read as positive.
            var modulus = new BigInteger(Arrays.Concatenate(new byte[1], Arrays.CopyOfRange(keyBytes, 0, 256)));
            var exp = new BigInteger(Arrays.CopyOfRange(keyBytes, 256, 512));

            return new RsaKeyParameters(false, modulus, exp);
        }

        private async Task<string> GetPublicKey()
        {
            if (!string.IsNullOrEmpty(_publicKey))
            {
                return _publicKey;
            }
            var publicKeys = await _cloverCheckoutApi.GetPublicKeyAsync();
            // Only the key for the current environment is cached, so the other key in the response
            // is discarded.
            _publicKey = _isSandBoxEnvironment ? publicKeys.DevKey : publicKeys.ProductionKey;
            return _publicKey;
        }

        private async Task<string> GetApiKey()
        {
            if (!string.IsNullOrEmpty(_apiKey))
            {
                return _apiKey;
            }
            // The stored access token is sent with a Bearer prefix; the returned key is cached so
            // later calls skip this request.
            var result = await _cloverApi.GetPakmsAsync("Bearer " + _accessToken);
            _apiKey = result.ApiKey;
            return _apiKey;
        }

        private HttpClient HttpClientCreator(Action<HttpClient> onSetupClient)
        {
            // Every client routes through LoggingMessageHandler, and the callback sets its base
            // address and timeout before Refit wraps it.
            var client = new HttpClient(new LoggingMessageHandler());
            onSetupClient(client);
            return client;
        }
    }
}
