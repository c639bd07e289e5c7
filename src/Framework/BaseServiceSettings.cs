namespace GALREVAN.Framework.ServiceClient.Configs
{
    /// <summary>
    /// Where a service is and the keys it is called with, bound from a configuration section.
    /// </summary>
    public class BaseServiceSettings
    {
        public string? ServiceBaseUrl { get; set; }
        public string? APIKey { get; set; }
        public string? BasicAuthKey { get; set; }
        public string? PublicKey { get; set; }
    }
}
