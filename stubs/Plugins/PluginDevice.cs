// Stand-in for Plugin.DeviceInfo, Plugin.DeviceSensors and ModernHttpClient: the device's identity, its sensors
// and the native HTTP handler (here Mono's own, which honours http_proxy).
using System;
using System.Net.Http;
using PriviMex.Stubs.Plugins;

namespace Plugin.DeviceInfo.Abstractions
{
    public enum Platform { Unknown, Android, iOS, WindowsPhone, Windows, WindowsTablet, WindowsPhoneRT, tvOS, macOS, watchOS, Tizen }

    public enum Idiom { Unknown, Phone, Tablet, Desktop, TV, Watch, Car }

    /// <summary>What the device says about itself.</summary>
    public interface IDeviceInfo
    {
        string Id { get; }
        string Model { get; }
        string Manufacturer { get; }
        string DeviceName { get; }
        string Version { get; }
        Version VersionNumber { get; }
        string AppVersion { get; }
        string AppBuild { get; }
        Platform Platform { get; }
        Idiom Idiom { get; }
        bool IsDevice { get; }
        string GenerateAppId(bool usingPhoneId = false, string prefix = null, string suffix = null);
    }
}

namespace Plugin.DeviceInfo
{
    using Plugin.DeviceInfo.Abstractions;

    /// <summary>The device information of the running device.</summary>
    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new DeviceInfoImplementation();

        public static bool IsSupported => true;
    }

    class DeviceInfoImplementation : IDeviceInfo
    {
        public string Id => DeviceIdentity.Id;
        public string Model => DeviceIdentity.Model;
        public string Manufacturer => DeviceIdentity.Manufacturer;
        public string DeviceName => DeviceIdentity.Name;
        public string Version => DeviceIdentity.OsVersion;
        public Version VersionNumber => System.Version.TryParse(Version.Contains(".") ? Version : Version + ".0", out var v) ? v : new Version(0, 0);
        public string AppVersion => DeviceIdentity.AppVersion;
        /// <summary>
        /// AppBuild repeats AppVersion in this stub, whereas the plugin on Android gives the
        /// package's version code.
        /// </summary>
        public string AppBuild => AppVersion;
        /// <summary>
        /// Platform, Idiom and IsDevice are fixed here (Android, Phone, true), while the plugin
        /// reads them from the running device.
        /// </summary>
        public Platform Platform => Platform.Android;
        public Idiom Idiom => Idiom.Phone;
        public bool IsDevice => true;

        /// <summary>A new id: prefix, then the device id or a fresh GUID, then suffix.</summary>
        public string GenerateAppId(bool usingPhoneId = false, string prefix = null, string suffix = null)
        {
            return (prefix ?? string.Empty) + (usingPhoneId ? Id : Guid.NewGuid().ToString()) + (suffix ?? string.Empty);
        }
    }
}

namespace Plugin.DeviceSensors.Abstractions
{
    /// <summary>One sensor of the device.</summary>
    public interface IDeviceSensor<T>
    {
        bool IsSupported { get; }
        bool IsActive { get; }
        T LastReading { get; }
        int ReadingInterval { get; set; }
        void StartReading(int readingInterval = -1);
        void StopReading();
        event EventHandler<DeviceSensorReadingEventArgs<T>> OnReadingChanged;
    }

    public class DeviceSensorReadingEventArgs<T> : EventArgs
    {
        public DeviceSensorReadingEventArgs(T reading) { Reading = reading; }
        public T Reading { get; }
    }

    public class MotionVector
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }

    public interface IDeviceSensors
    {
        IDeviceSensor<MotionVector> Accelerometer { get; }
        IDeviceSensor<MotionVector> Gyroscope { get; }
        IDeviceSensor<MotionVector> Magnetometer { get; }
    }
}

namespace Plugin.DeviceSensors
{
    using Plugin.DeviceSensors.Abstractions;

    /// <summary>The device's motion sensors; a phone has them unless $PRIVIMEX_NO_SENSORS names them ("Gyroscope,Accelerometer").</summary>
    public static class CrossDeviceSensors
    {
        public static IDeviceSensors Current { get; } = new DeviceSensorsImplementation();

        class DeviceSensorsImplementation : IDeviceSensors
        {
            public IDeviceSensor<MotionVector> Accelerometer { get; } = new Sensor("Accelerometer");
            public IDeviceSensor<MotionVector> Gyroscope { get; } = new Sensor("Gyroscope");
            public IDeviceSensor<MotionVector> Magnetometer { get; } = new Sensor("Magnetometer");
        }

        /// <summary>A sensor lying still: its reading stays at rest.</summary>
        class Sensor : IDeviceSensor<MotionVector>
        {
            readonly string name;

            public Sensor(string name) { this.name = name; }

            public bool IsSupported => !(Environment.GetEnvironmentVariable("PRIVIMEX_NO_SENSORS") ?? string.Empty).Contains(name);
            public bool IsActive { get; private set; }
            public MotionVector LastReading { get; } = new MotionVector();
            public int ReadingInterval { get; set; } = 100;
            /// <summary>
            /// StartReading ignores its interval argument and never starts readings, so
            /// OnReadingChanged is never raised and LastReading stays at zero, unlike the plugin,
            /// which delivers the sensor's readings.
            /// </summary>
            public void StartReading(int readingInterval = -1) { IsActive = IsSupported; }
            public void StopReading() { IsActive = false; }
            public event EventHandler<DeviceSensorReadingEventArgs<MotionVector>> OnReadingChanged;
        }
    }
}

namespace ModernHttpClient
{
    /// <summary>The platform HTTP handler; here Mono's handler (proxy from http_proxy, certificates from Mono's store).</summary>
    public class NativeMessageHandler : HttpClientHandler
    {
        public NativeMessageHandler()
        {
        }

        /// <summary>
        /// Both arguments are ignored and the handler is Mono's own HttpClientHandler, whereas
        /// ModernHttpClient hands requests to the platform's native HTTP stack.
        /// </summary>
        public NativeMessageHandler(bool throwOnCaptiveNetwork, bool customSSLVerification)
        {
        }
    }
}
