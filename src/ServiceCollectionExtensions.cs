/*
 * Registers the currency client for dependency injection. The "CurrencyServiceSettings"
 * configuration section is bound once and registered as a singleton holding the default settings.
 * The client is registered as scoped, so each scope gets its own instance.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using GALREVAN.Dictionary.Currencies.Apis;

namespace GALREVAN.Dictionary.Currencies.Client
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection RegisterCurrenciesClientComponents(this IServiceCollection services,
            IConfiguration configuration)
        {
            var settings = configuration.GetSection("CurrencyServiceSettings").Get<CurrencyServiceSettings>();
            services.AddSingleton(typeof(CurrencyServiceSettings), settings);
            services.AddScoped<ICurrenciesServiceClient, CurrenciesServiceClient>();
            return services;
        }
    }
}
