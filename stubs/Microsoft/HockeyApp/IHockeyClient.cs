// Stand-in for HockeyApp crash reporting (a retired service): the client interface.
namespace Microsoft.HockeyApp
{
    /// <summary>
    /// A crash reporting client.
    /// </summary>
    public interface IHockeyClient
    {
    }
}
