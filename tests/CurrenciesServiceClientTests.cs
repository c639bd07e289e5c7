using System.Net.Http.Headers;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GALREVAN.Dictionary.Currencies.Client.Tests
{
    public class CurrenciesServiceClientTests
    {
        /// <summary>
        /// Created once per run and shared by all the tests in this class; it names the
        /// configuration section that holds one application's own settings.
        /// </summary>
        private static readonly Guid Tenant = Guid.NewGuid();

        /// <summary>
        /// Internal so that CurrencyServiceCallTests can build its in-memory configuration the same
        /// way.
        /// </summary>
        internal static IConfiguration Configuration(Dictionary<string, string?> values) =>
            new ConfigurationBuilder().AddInMemoryCollection(values).Build();

        /// <summary>
        /// Shows what BuildHttpClient and BuildUrl produce.
        /// </summary>
        private class ProbeClient : CurrenciesServiceClient
        {
            /// <summary>
            /// The default settings passed to the base constructor are what applies when
            /// configuration has no section for the application Guid.
            /// </summary>
            public ProbeClient(IConfiguration configuration)
                : base(configuration, new CurrencyServiceSettings { ServiceBaseUrl = "http://default" })
            {
            }

            /// <summary>
            /// Client is the one HttpClient this instance owns, so its DefaultRequestHeaders keep
            /// whatever earlier BuildHttpClient calls left on it.
            /// </summary>
            public HttpRequestHeaders Headers(Guid applicationId)
            {
                BuildHttpClient(applicationId);
                return Client.DefaultRequestHeaders;
            }

            public string Url(Guid applicationId) => BuildUrl(applicationId, "/v1/currencies");
        }

        [Fact]
        public void BuildHttpClient_SendsOneAuthHeaderInPriorityOrder()
        {
            // Stores each named key under the tenant's section, with the value key name plus
            // "-value". It returns the Authorization header that the client then builds.
            string? Authorization(params string[] keys)
            {
                var values = new Dictionary<string, string?>();
                foreach (var key in keys)
                {
                    values[$"{Tenant}:{key}"] = key + "-value";
                }
                var headers = new ProbeClient(Configuration(values)).Headers(Tenant);
                return headers.Authorization?.ToString();
            }

            // The expected order is APIKey, then BasicAuthKey, then PublicKey. Only the PublicKey
            // value gets the Bearer scheme, and with no key set there is no Authorization header.
            Assert.Equal("APIKey-value", Authorization("APIKey", "BasicAuthKey", "PublicKey"));
            Assert.Equal("BasicAuthKey-value", Authorization("BasicAuthKey", "PublicKey"));
            Assert.Equal("Bearer PublicKey-value", Authorization("PublicKey"));
            Assert.Null(Authorization());

            var client = new ProbeClient(Configuration(new()
            {
                [$"{Tenant}:PublicKey"] = "key",
                [$"{Guid.Empty}:APIKey"] = "api"
            }));
            // The first call's result is thrown away, so the next assertion checks that a second
            // build does not add X-PublicKey again: exactly one "key" value is expected.
            client.Headers(Tenant);
            var headers = client.Headers(Tenant);
            Assert.Equal(new[] { "key" }, headers.GetValues("X-PublicKey"));
            Assert.Equal(new[] { Tenant.ToString() }, headers.GetValues("X-ApplicationId"));
            // The empty Guid's section has only an APIKey, so a build for it on this same client
            // is expected to drop the X-PublicKey left by the tenant build.
            Assert.False(client.Headers(Guid.Empty).Contains("X-PublicKey"));
        }

        [Fact]
        public void BuildUrl_TenantSectionOverridesDefaults()
        {
            var client = new ProbeClient(Configuration(new() { [$"{Tenant}:ServiceBaseUrl"] = "http://tenant" }));

            Assert.Equal("http://tenant/v1/currencies", client.Url(Tenant));
            // A Guid with no section falls back to the constructor's default base URL.
            Assert.Equal("http://default/v1/currencies", client.Url(Guid.NewGuid()));
        }
    }

    /// <summary>
    /// The client as a host registers it, against the stand-in service on a loopback port.
    /// </summary>
    public class CurrencyServiceCallTests : IAsyncLifetime
    {
        /// <summary>
        /// Assigned in InitializeAsync. xUnit creates a new instance for each test and calls that
        /// method first, so each test gets its own service.
        /// </summary>
        private WebApplication _service = null!;
        private ICurrenciesServiceClient _client = null!;

        public async Task InitializeAsync()
        {
            // Port 0 lets the system pick a free port. The real address is only known once
            // StartAsync has bound it, which is why Urls is read after starting.
            _service = CurrencyService.Program.Build(new[] { "--urls", "http://127.0.0.1:0" });
            await _service.StartAsync();
            var configuration = CurrenciesServiceClientTests.Configuration(new()
            {
                ["CurrencyServiceSettings:ServiceBaseUrl"] = _service.Urls.First()
            });
            _client = new ServiceCollection()
                .AddSingleton(configuration)
                .RegisterCurrenciesClientComponents(configuration)
                .BuildServiceProvider()
                .CreateScope().ServiceProvider.GetRequiredService<ICurrenciesServiceClient>();
        }

        public async Task DisposeAsync() => await _service.DisposeAsync();

        [Fact]
        public async Task GetCurrencies_ReturnsRequestedPageWithTotal()
        {
            // Page 2 of size 2 skips (2 - 1) * 2 = 2 currencies and takes the next 2. Total counts
            // all 5 currencies, not just the page.
            var result = await _client.GetCurrencies(Guid.Empty, 2, 2);

            Assert.Equal(new[] { "GBP", "JPY" }, result!.Data!.Select(c => c.Code));
            Assert.Equal(2, result.Page);
            Assert.Equal(5, result.Total);
        }

        [Fact]
        public async Task FindCurrency_ReturnsKnownCurrencyAndNullForUnknown()
        {
            Assert.Equal("Euro", (await _client.FindCurrency(Guid.Empty, "EUR"))!.Data!.Name);
            Assert.Null(await _client.FindCurrency(Guid.Empty, "XXX"));
        }

        [Fact]
        public async Task FindCurrencyRates_ReturnsThatCurrencysRatesOnly()
        {
            var result = await _client.FindCurrencyRates(Guid.Empty, "EUR");

            Assert.Equal(new[] { "USD", "GBP" }, result!.Data!.Select(r => r.TargetCurrencyCode));
            Assert.All(result.Data!, r => Assert.Equal("EUR", r.CurrencyCode));
        }
    }
}
