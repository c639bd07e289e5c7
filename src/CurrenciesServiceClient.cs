/*
 * Calls a remote currency service over HTTP for three read operations: a paged list of currencies,
 * one currency by code, and that currency's rates. Each call resolves the settings for the given
 * application id, builds the URL from those settings' base URL, resets the shared Client's default
 * headers for that application, sends a GET and deserializes the JSON body with Newtonsoft. If the
 * parsed body or its Data is null, the method returns null. The protected virtual helpers let a
 * subclass change how settings are looked up, how URLs are built or which headers are sent.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using GALREVAN.Dictionary.Currencies.Apis.Models;
using GALREVAN.Dictionary.Entities;
using GALREVAN.Framework.Common.Responses;
using GALREVAN.Framework.Configuration;
using GALREVAN.Framework.ServiceClient;

namespace GALREVAN.Dictionary.Currencies.Client
{
    public class CurrenciesServiceClient: BaseServiceClient, ICurrenciesServiceClient
    {
        /// <summary>
        /// Configuration searched for a per-application CurrencyServiceSettings entry keyed by the
        /// application id string.
        /// </summary>
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Default settings, used when no per-application entry is found.
        /// </summary>
        private readonly CurrencyServiceSettings _settings;
        /// <summary>
        /// Path prefix appended to the service base URL on every request.
        /// </summary>
        private string baseUrl = "/v1/currencies";
        public CurrenciesServiceClient(IConfiguration configuration, CurrencyServiceSettings settings) : base(settings)
        {
            _configuration = configuration;
            _settings = settings;
        }

        public async Task<ResponsePagination<CurrencyResponseModel>?> GetCurrencies(Guid applicationId,
            [FromQuery] int page = 1, [FromQuery] int size = 20)
        {
            var url = BuildUrl(applicationId, baseUrl);
            // Paging goes into the query string by hand, so page 2 with size 50 becomes
            // "?page=2&size=50".
            url += $"?page={page}&size={size}";

            // Headers are set after the URL is built; both steps look the settings up separately.
            BuildHttpClient(applicationId);
            HttpResponseMessage response = await Client.GetAsync(url);

            string apiResponse = await response.Content.ReadAsStringAsync();
            var result = JsonConvert.DeserializeObject<ResponsePagination<CurrencyResponseModel>>(apiResponse);

            // The body is parsed whatever the HTTP status was, and an envelope without Data is
            // treated the same as no envelope.
            if (result == null || result.Data == null)
            {
                return null;
            }

            return result;
        }

        public async Task<ResponseObject<CurrencyResponseModel>?> FindCurrency(Guid applicationId, string currencyCode)
        {
            var url = BuildUrl(applicationId, baseUrl + "/" + currencyCode);

            BuildHttpClient(applicationId);
            HttpResponseMessage response = await Client.GetAsync(url);

            string apiResponse = await response.Content.ReadAsStringAsync();
            var result = JsonConvert.DeserializeObject<ResponseObject<CurrencyResponseModel>>(apiResponse);

            if (result == null || result.Data == null)
            {
                return null;
            }

            return result;
        }

        public async Task<ResponsePagination<CurrencyRate>?> FindCurrencyRates(Guid applicationId, string currencyCode)
        {
            // For currency code "EUR" the path becomes "/v1/currencies/EUR/rates".
            var url = BuildUrl(applicationId, baseUrl + "/" + currencyCode + "/rates");

            BuildHttpClient(applicationId);
            HttpResponseMessage response = await Client.GetAsync(url);

            string apiResponse = await response.Content.ReadAsStringAsync();
            var result = JsonConvert.DeserializeObject<ResponsePagination<CurrencyRate>>(apiResponse);

            if (result == null || result.Data == null)
            {
                return null;
            }

            return result;
        }

        protected virtual void BuildHttpClient(Guid applicationId)
        {
            CurrencyServiceSettings settings = GetCurrenciesSettings(applicationId);

            // Each header is removed before it is added because Add appends to an existing header
            // instead of replacing it, so the reused Client would otherwise carry values from
            // earlier calls.
            Client.DefaultRequestHeaders.Remove("X-ApplicationId");
            Client.DefaultRequestHeaders.Add("X-ApplicationId", applicationId.ToString());

            Client.DefaultRequestHeaders.Remove("Authorization");
            Client.DefaultRequestHeaders.Remove("X-PublicKey");
            // Only one auth scheme is applied, checked in this order: APIKey, then BasicAuthKey,
            // then PublicKey; if none is set, no auth header is sent.
            if (!string.IsNullOrEmpty(settings.APIKey))
            {
                Client.DefaultRequestHeaders.Add("Authorization", settings.APIKey);
            }
            else if (!string.IsNullOrEmpty(settings.BasicAuthKey))
            {
                Client.DefaultRequestHeaders.Add("Authorization", settings.BasicAuthKey);
            }
            else if (!string.IsNullOrEmpty(settings.PublicKey))
            {
                Client.DefaultRequestHeaders.Add("X-PublicKey", settings.PublicKey);
                // The public key is sent twice, as X-PublicKey and as a Bearer token.
                Client.DefaultRequestHeaders.Add("Authorization", "Bearer " + settings.PublicKey);
            }
        }

        protected virtual string BuildUrl(Guid applicationId, string url)
        {
            var settings = GetCurrenciesSettings(applicationId);
            // Plain string concatenation with no separator added between base URL and path.
            return settings.ServiceBaseUrl + url;
        }

        protected virtual CurrencyServiceSettings GetCurrenciesSettings(Guid applicationId)
        {
            CurrencyServiceSettings? currencySettings =
                _configuration.GetSetting<CurrencyServiceSettings>(applicationId.ToString());

            // A null lookup falls back to the injected default settings.
            if (currencySettings == null)
            {
                return _settings;
            }

            return currencySettings;
        }
    }
}
