// Stand-ins for the device plugins: Plugin.DeviceInfo (a stable id), Plugin.Connectivity (connected is
// settable), Plugin.Geolocator (the device position is settable; none = unavailable), Plugin.Permissions
// (camera status and the answer to a request are settable, OpenAppSettings is recorded) and CrashlyticsKit
// (the exception goes to standard error).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions.Abstractions;

namespace Plugin.DeviceInfo
{
    public class DeviceInfo
    {
        public string Id { get; } = "device-" + Environment.MachineName.ToLowerInvariant();
    }

    public static class CrossDeviceInfo
    {
        public static DeviceInfo Current { get; } = new DeviceInfo();
    }
}

namespace Plugin.Connectivity
{
    public class Connectivity
    {
        public bool IsConnected { get; set; } = true;
    }

    public static class CrossConnectivity
    {
        public static Connectivity Current { get; } = new Connectivity();
    }
}

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public class GeolocationException : Exception
    {
        public GeolocationException() : base("The device position is unavailable.") { }
    }
}

namespace Plugin.Geolocator
{
    public class Geolocator
    {
        /// <summary>Where the device is; null when it has no position.</summary>
        public Position DevicePosition { get; set; }

        public Task<Position> GetPositionAsync(TimeSpan? timeout = null)
        {
            if (DevicePosition == null) throw new GeolocationException();
            return Task.FromResult(DevicePosition);
        }
    }

    public static class CrossGeolocator
    {
        public static Geolocator Current { get; } = new Geolocator();
    }
}

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Camera
    }

    public enum PermissionStatus
    {
        Denied,
        Granted
    }
}

namespace Plugin.Permissions
{
    public class Permissions
    {
        public PermissionStatus CameraStatus { get; set; } = PermissionStatus.Granted;
        /// <summary>What the person answers when the app asks for the camera.</summary>
        public PermissionStatus RequestAnswer { get; set; } = PermissionStatus.Granted;
        public int AppSettingsOpened { get; set; }

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) => Task.FromResult(CameraStatus);

        /// <summary>A rationale is due once the person has refused before.</summary>
        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission) => Task.FromResult(CameraStatus == PermissionStatus.Denied);

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            CameraStatus = RequestAnswer;
            var results = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions) results[permission] = CameraStatus;
            return Task.FromResult(results);
        }

        public bool OpenAppSettings()
        {
            AppSettingsOpened++;
            return true;
        }
    }

    public static class CrossPermissions
    {
        public static Permissions Current { get; } = new Permissions();
    }
}

namespace CrashlyticsKit
{
    public class Crashlytics
    {
        public static Crashlytics Instance { get; } = new Crashlytics();

        public void RecordException(Exception exception) => Console.Error.WriteLine($"[crashlytics] {exception}");
    }
}
