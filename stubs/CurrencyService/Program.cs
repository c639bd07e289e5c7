// Stand-in for the currency service that the client calls, which can't be had here: it serves
// the currencies and rates of currencies.json on the routes the client uses.
using System.Text.Json;
using GALREVAN.Dictionary.Currencies.Apis.Models;
using GALREVAN.Dictionary.Entities;
using GALREVAN.Framework.Common.Responses;

namespace CurrencyService
{
    public record CurrencyData(List<CurrencyResponseModel> Currencies, List<CurrencyRate> Rates);

    public class Program
    {
        public static void Main(string[] args) => Build(args).Run();

        /// <summary>
        /// Builds the stand-in's web application; tests start it on a loopback port.
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var data = JsonSerializer.Deserialize<CurrencyData>(
                File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "currencies.json")),
                new JsonSerializerOptions(JsonSerializerDefaults.Web))!;
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            var app = builder.Build();

            app.Use(async (context, next) =>
            {
                var headers = context.Request.Headers;
                Console.WriteLine($"{context.Request.Path}{context.Request.QueryString} " +
                    $"X-ApplicationId={headers["X-ApplicationId"]} Authorization={headers.Authorization}");
                await next();
            });

            app.MapGet("/v1/currencies", (int page, int size) => new ResponsePagination<CurrencyResponseModel>
            {
                Data = data.Currencies.Skip((page - 1) * size).Take(size).ToList(),
                Page = page,
                Size = size,
                Total = data.Currencies.Count
            });

            app.MapGet("/v1/currencies/{code}", (string code) =>
            {
                var currency = data.Currencies.FirstOrDefault(c => c.Code == code);
                var response = new ResponseObject<CurrencyResponseModel> { Data = currency };
                return currency == null ? Results.NotFound(response) : Results.Ok(response);
            });

            app.MapGet("/v1/currencies/{code}/rates", (string code) =>
            {
                var rates = data.Rates.Where(r => r.CurrencyCode == code).ToList();
                return new ResponsePagination<CurrencyRate> { Data = rates, Page = 1, Size = rates.Count, Total = rates.Count };
            });

            return app;
        }
    }
}
