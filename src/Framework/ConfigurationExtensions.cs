using Microsoft.Extensions.Configuration;

namespace GALREVAN.Framework.Configuration
{
    public static class ConfigurationExtensions
    {
        /// <summary>
        /// Binds the configuration section of that name; null when there is no such section.
        /// </summary>
        public static T? GetSetting<T>(this IConfiguration configuration, string name) where T : class
        {
            var section = configuration.GetSection(name);
            return section.Exists() ? section.Get<T>() : null;
        }
    }
}
