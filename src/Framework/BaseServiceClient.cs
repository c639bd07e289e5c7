using GALREVAN.Framework.ServiceClient.Configs;

namespace GALREVAN.Framework.ServiceClient
{
    /// <summary>
    /// Base of the typed service clients: each instance owns the HttpClient that its requests and
    /// their default headers go through. Request URLs are absolute, built from the settings.
    /// </summary>
    public abstract class BaseServiceClient
    {
        protected HttpClient Client { get; } = new HttpClient();

        protected BaseServiceClient(BaseServiceSettings settings)
        {
        }
    }
}
