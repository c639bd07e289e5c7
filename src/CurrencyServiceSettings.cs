/*
 * Settings type for the currency client; it adds no members beyond a parameterless constructor.
 */
using GALREVAN.Framework.ServiceClient.Configs;

namespace GALREVAN.Dictionary.Currencies.Client;
public class CurrencyServiceSettings : BaseServiceSettings
{
    public CurrencyServiceSettings() { }
}
