/*
 * Holds one rate between a currency and a target currency.
 */
namespace GALREVAN.Dictionary.Entities
{
    public class CurrencyRate
    {
        public string? CurrencyCode { get; set; }
        public string? TargetCurrencyCode { get; set; }
        public decimal Rate { get; set; }
    }
}
