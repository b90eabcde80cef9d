/*
 * Supplies a request URL and reads a country code from the response text.
 */
namespace Hive.GeoLocations.Providers
{
    public interface IGeoLocationProvider
    {
        string RequestUrl { get; }
        string ParseCountryCode(string responseText);
    }
}
