/*
 * Grades an Android device once, in the constructor, into a low flag and a DeviceQuality. The
 * grade uses core count, clock speed, memory, screen size and GPU name. Version, version code,
 * country and the MAC value are empty strings, while model and OS come from Unity's SystemInfo.
 */
namespace engine.system
{
    using UnityEngine;
    using System;
    using System.Text.RegularExpressions;
    using System.Linq;
    
    public sealed class AndroidSystemInfo : ISystemInfo
    {
        private bool _isLowDevice;
        private DeviceQuality _deviceQuality;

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
            get { return string.Empty; }
        }

        public AndroidSystemInfo()
        {           
            SetRangeDevice();
        }

        public override bool IsLowDevice
        {
            get { return _isLowDevice; }
        }

        public override DeviceQuality DeviceQuality
        {
            get { return _deviceQuality; }
        }

        private void SetRangeDevice()
        {
            bool isLowDevice = true;
            int processorCount = SystemInfo.processorCount;
            int processorFrequency = SystemInfo.processorFrequency;
            int systemMemorySize = SystemInfo.systemMemorySize;
            string gpuDeviceName = SystemInfo.graphicsDeviceName;

            Log.Info("[AndroidSystemInfo::SetRangeDevice] Device info: {{ 'processorCount':{0}, 'processorFrequency (MHz)':{1}, 'systemMemorySize':{2}, 'gpuDeviceName':{3} }}",
                processorCount, processorFrequency, systemMemorySize, gpuDeviceName);

            // One core is always Low and more than four cores always High, with no other checks.
            // Two to four cores go through the memory, clock and screen tests.
            if (processorCount == 1)
            {
                _isLowDevice = true;
                _deviceQuality = DeviceQuality.Low;
            }
            else if (processorCount > 4)
            {
                _isLowDevice = false;
                _deviceQuality = DeviceQuality.High;
            }
            else
            {
                // Memory of at most 1024 MB or a clock of at most 1200 MHz counts as weak.
                // Separately, the screen test holds for a screen narrower than 720 or shorter than
                // 1280 pixels.
                bool memoryCondition = systemMemorySize <= 1024 || (processorFrequency <= 1200);
                bool clockCondition = Screen.width < 720 || Screen.height < 1280;

                if (processorCount == 2)
                {
                    // With two cores the device is low only when memory or clock is weak and the
                    // screen is at least 720x1280. For example, 1024 MB on a 1080x1920 screen
                    // gives Low, and the same memory on a 480x800 screen gives Middle.
                    _isLowDevice = memoryCondition && !clockCondition;
                    _deviceQuality = _isLowDevice ? DeviceQuality.Low : DeviceQuality.Middle;
                }
                else
                {
                    // isLowDevice is still true here, so with three or four cores the device is
                    // low exactly when memoryCondition holds. Otherwise it starts as High.
                    _isLowDevice = (memoryCondition == isLowDevice);
                    _deviceQuality = _isLowDevice ? DeviceQuality.Low : DeviceQuality.High;

                    try
                    {/* "gpu" : "Qualcomm®Adreno™ 320", */
                        // For an Adreno GPU, the first number in the name decides: 320 keeps the
                        // grade, while 305 or less sets Middle. That also replaces Low, but
                        // _isLowDevice keeps its value.
                        Regex regexAdreno = new Regex("Adreno", RegexOptions.IgnoreCase);
                        if (regexAdreno.IsMatch(gpuDeviceName))
                        {
                            Regex regexAnyNumber = new Regex(@"\d+", RegexOptions.IgnoreCase);

                            System.Collections.Generic.List<Match> matchesGPU = regexAnyNumber.Matches(gpuDeviceName).Cast<Match>().ToList();
                            if (matchesGPU.Count > 0)
                            {
                                var key = matchesGPU[0].Value;
                                var deginInitNumber = int.Parse(key);
                                if (deginInitNumber <= 305)
                                    _deviceQuality = DeviceQuality.Middle;
                            }
                        }

                    }
                    catch(System.Exception)
                    {
                        // Any exception, such as a number too large for int.Parse, leaves the
                        // grade set above.
                        Log.Info("[AndroidSystemInfo::SetRangeDevice] GPU Parsing Failure: {0}", gpuDeviceName);
                    }

                    Log.Info("[AndroidSystemInfo::SetRangeDevice] Device Quality: {0}, Device is low: {1}", _deviceQuality, _isLowDevice);
                }
            }

        }

    }

}
