// Stand-in for the phone: the device's facts are fixed values, and OpenURL writes the address to the
// console in place of the phone's browser.
using System;

namespace AE_Unity3d_Library
{
    /// <summary>
    /// 实用工具类
    /// </summary>
    public class WinPhoneTools
    {

        private static string platform;

        private static string osVersion;

        /// <summary>
        /// 打开应用详细
        /// </summary>
        public static void OpenDetail(string contentIdentifier)
        {
            // Builds the platform's store navigation URI for the given app id;
            // RecommendApp.AppDownload passes its store AppId here.
            OpenURL("zune:navigate?appid=" + contentIdentifier);
        }

        public static void Review()
        {
            // The app id comes from the MSIAP wrapper and is written after the "app" prefix.
            OpenURL("zune:reviewapp?appid=app" + new MSIAPWrapper.MSIAP().AppId);
        }

        /// <summary>
        /// 打开网址
        /// </summary>
        public static void OpenURL(string url)
        {
            // Every URL opened in this code, AE store checkout pages included, ends up here.
            Console.WriteLine("OpenURL: " + url);
        }

        

        /// <summary>
        /// 获取广告唯一标识
        /// </summary>
        public static String ANID
        {
            get
            {                
                    return "";
               
            }
        }

        public static String[] TrustEmulatorDeviceId
        {
            get
            {
                return new string[] { };
            }
        }

        public static bool IsEmulator
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 是否为可信设备
        /// </summary>
        public static bool IsTrustDevice
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// 应用版本
        /// </summary>
        public static string AppVersion
        {
            get
            {
                return "1.0.0.0";
            }
        }

        /// <summary>
        /// 设备ID
        /// </summary>
        public static String DeviceId
        {
            get
            {
                // Sent as the deviceId query value in AE store list and checkout URLs, and read by
                // AEStateManager.DeviceId.
                return "A598F378DAA8E8C57921EC0897F3B9C72F33863D";
            }
        }

        /// <summary>
        /// 设备名称
        /// </summary>
        public static String DeviceName
        {
            get
            {
                return "lumia 920";
            }
        }

        /// <summary>
        /// 设备制造商
        /// </summary>
        public static String DeviceManufacturer
        {
            get
            {
                return "nokia";
            }
        }

        /// <summary>
        /// 设备固件版本
        /// </summary>
        public static String DeviceFirmwareVersion
        {
            get
            {
                return "8.0";
            }
        }

        /// <summary>
        /// 设备硬件版本
        /// </summary>
        public static String DeviceHardwareVersion
        {
            get
            {
                return "8.0";
            }
        }

        /// <summary>
        /// 蜂窝移动运营商CellularMobileOperator
        /// </summary>
        public static String CellularMobileOperator
        {
            get
            {
                return "cmcc";
            }
        }

        /// <summary>
        /// 平台
        /// </summary>
        public static String Platform
        {
            get
            {
                return "wp8";
            }
        }

        /// <summary>
        /// 操作系统平台
        /// </summary>
        public static String OSVersion
        {
            get
            {
                return "8.0";
            }
        }

        /// <summary>
        /// 网络类型
        /// </summary>
        public static String NetworkType
        {
            get
            {
                return "Unknown";
            }
        }

        /// <summary>
        /// 内存大小
        /// </summary>
        public static String MemorySize
        {
            get
            {
                return "180";
            }
        }

        /// <summary>
        /// 国家代码
        /// </summary>
        public static String CountryCode
        {
            get
            {
                // Used as CurrentMarket in the MSIAP listing and copied to AEPayment.CountryCode.
                return "us";
            }
        }

        /// <summary>
        /// 国家
        /// </summary>
        public static String Country
        {
            get
            {
                // AeAdContrl matches this against culture descriptor names, so descriptors named
                // "en-US" win over "default"; AEPayment.Country gets a copy.
                return "en-US";
            }
        }

        /// <summary>
        /// 用户代理
        /// </summary>
        public static String UserAgent
        {
            get
            {
                return "ae-test";
            }
        }
    }
}
