/*
 * Contract for the currency client: a paged list of currencies, a single currency by code, and
 * that currency's rates. Each call is scoped by application id and may return null.
 */
using Microsoft.AspNetCore.Mvc;
using GALREVAN.Dictionary.Currencies.Apis.Models;
using GALREVAN.Dictionary.Entities;
using GALREVAN.Framework.Common.Responses;

namespace GALREVAN.Dictionary.Currencies.Client
{
    public interface ICurrenciesServiceClient
    {
        Task<ResponsePagination<CurrencyResponseModel>?> GetCurrencies(Guid applicationId, [FromQuery] int page = 1, [FromQuery] int size = 20);
        Task<ResponseObject<CurrencyResponseModel>?> FindCurrency(Guid applicationId, string currencyCode);
        Task<ResponsePagination<CurrencyRate>?> FindCurrencyRates(Guid applicationId, string currencyCode);
    }
}
