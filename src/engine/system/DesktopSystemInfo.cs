/*
 * Reports desktop device info. The device is always graded High and never low, and the version
 * fields and country are empty. Model and OS come from Unity's SystemInfo, and the unique id is
 * the physical address of a network interface.
 */
namespace engine.system
{
    using UnityEngine;
    using System;
    using System.Net.NetworkInformation;
    

    public sealed class DesktopSystemInfo : ISystemInfo
    {
        /// <summary>
        /// Keeps the last address found, so a read that finds no qualifying interface returns the
        /// earlier value.
        /// </summary>
        private string _macAdres = string.Empty;

        /// <summary>
        /// The id is the MAC address of the first non-loopback interface that is up, or an empty string if none
        /// has been found yet.
        /// </summary>
        public override string UniqueDeviceId
        {
            get { return XoredMac; }
        }

        public override string Version
        {
            get { return string.Empty; }
        }

        public override string VersionCode
        {
            get { return string.Empty; }
        }

        public override string ModelDeviceName
        {
            get { return string.Format("{0}:{1}", SystemInfo.deviceModel, SystemInfo.deviceName); }
        }

        public override string DeviceSystemName
        {
            get { return SystemInfo.operatingSystem; }
        }

        public override string SystemCoutry
        {
            get { return string.Empty; }
        }

        public override string XoredMac
        {
            get
            {
                // Interfaces are queried on every read, in the order the system returns them.
                // PhysicalAddress.ToString gives the address as hex digits without separators.
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    var state = nic.OperationalStatus == OperationalStatus.Up
                                && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback;
                    if (state)
                    {
                        _macAdres = nic.GetPhysicalAddress().ToString();
                        break;
                    }
                }
                return _macAdres;
            }
        }

        public override bool IsLowDevice
        {
            get { return false; }
        }

        public override DeviceQuality DeviceQuality
        {
            get { return DeviceQuality.High; }
        }
    }
}
