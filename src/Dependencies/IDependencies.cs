/*
 * Declares platform services that shared code calls through interfaces: geocoding in both
 * directions, location checks and settings, map-app detection, opening a video and file-folder
 * access. All members that do I/O return Tasks.
 */
using Synolin.Maps;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms.GoogleMaps;

namespace Synolin.Dependencies
{
    public interface IGeocoder
    {
        Task<IEnumerable<string>> GetAddressesForPositionAsync(Position position);
        Task<IEnumerable<Position>> GetPositionsForAddressAsync(string address);
    }

    public interface ILocationService
    {
        bool IsLocationEnabled();
        void OpenLocationSetting();
    }

    public interface IAppManager
    {
        bool IsGoogleMapAvailable();
    }

    public interface IYoutubeHelper
    {
        void OpenYoutube(string videoId);
    }

    public interface IFileSystem
    {
        Task<string> GetApplicationFolder();
        Task<string> GetDocumentsFolder();
        Task<string> GetFileFromApplicationFolder(string fileName);
        Task<string> GetFileFromDocumentsFolder(string fileName);
        Task<string> GetResource(string fileName);
        /// <summary>
        /// A call that omits toApplicationFolder passes false. The result is returned as a string.
        /// </summary>
        Task<string> WriteFile(string fileName, byte[] data, bool toApplicationFolder = false);
    }
}
