using System.Threading.Tasks;
using Plugin.Connectivity;

namespace Synolin.Helpers
{
    public static class NetworkHelper
    {
        /// <summary>
        /// Null when the device is connected, else the message to show.
        /// </summary>
        public static Task<string> TestConnectivityAsync()
        {
            return Task.FromResult(CrossConnectivity.Current.IsConnected ? null : "No internet connection. Please check your network and try again.");
        }
    }
}
