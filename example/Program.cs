// Does a host's part: registers the client from appsettings.json and prints what each call returns.
// Usage: dotnet run --project example -- [applicationId] [currencyCode] [page] [size]
using GALREVAN.Dictionary.Currencies.Client;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;

// Guid.Empty is the default, and it matches no application section. A malformed argument here or
// in the int parses below throws before any call is made.
var applicationId = args.Length > 0 ? Guid.Parse(args[0]) : Guid.Empty;
var currencyCode = args.Length > 1 ? args[1] : "EUR";
var page = args.Length > 2 ? int.Parse(args[2]) : 1;
var size = args.Length > 3 ? int.Parse(args[3]) : 20;

// The file is read from the build output directory, not the working directory. It is not marked
// optional, so if it is missing this throws.
IConfiguration configuration = new ConfigurationBuilder()
    .AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json"))
    .Build();
// The same configuration is registered as a singleton, so anything resolving IConfiguration gets
// this instance.
var services = new ServiceCollection()
    .AddSingleton(configuration)
    .RegisterCurrenciesClientComponents(configuration)
    .BuildServiceProvider();

using var scope = services.CreateScope();
var client = scope.ServiceProvider.GetRequiredService<ICurrenciesServiceClient>();

// The three calls are awaited one after another, and each result is printed as indented JSON.
Console.WriteLine("GetCurrencies: " + JsonConvert.SerializeObject(await client.GetCurrencies(applicationId, page, size), Formatting.Indented));
Console.WriteLine("FindCurrency: " + JsonConvert.SerializeObject(await client.FindCurrency(applicationId, currencyCode), Formatting.Indented));
Console.WriteLine("FindCurrencyRates: " + JsonConvert.SerializeObject(await client.FindCurrencyRates(applicationId, currencyCode), Formatting.Indented));
