/*
 * Holds a currency's code and name, as the currency endpoints return them.
 */
namespace GALREVAN.Dictionary.Currencies.Apis.Models
{
    public class CurrencyResponseModel
    {
        public string? Code { get; set; }
        public string? Name { get; set; }
    }
}
