/*
 * Holds one tracking record of app, user and device details plus an action, and renders it as an
 * escaped query string that carries the seconds elapsed since Ticks.
 */
using System;
using AE_Unity3d_Library;

/// <summary>
/// 用户追踪数据类
/// </summary>
public class UserTrackingData
{
    /// <summary>
    /// 应用ID
    /// </summary>
    public int AppId { get; set; }

    /// <summary>
    /// 信息版本号
    /// </summary>
    public int VersionId { get; set; }

    /// <summary>
    /// 用户ID
    /// </summary>
    public string UserId { get; set; }

    /// <summary>
    /// 设备ID
    /// </summary>
    public string DeviceId { get; set; }

    /// <summary>
    /// 设备名称
    /// </summary>
    public string DeviceName { get; set; }

    /// <summary>
    /// 设备制造商
    /// </summary>
    public string DeviceManufacturer { get; set; }

    /// <summary>
    /// 设备固件版本
    /// </summary>
    public string DeviceFirmwareVersion { get; set; }

    /// <summary>
    /// 设备硬件版本
    /// </summary>
    public string DeviceHardwareVersion { get; set; }

    /// <summary>
    /// 设备运营商
    /// </summary>
    public string CellularMobileOperator { get; set; }

    /// <summary>
    /// 平台
    /// </summary>
    public string Platform { get; set; }

    /// <summary>
    /// 操作系统版本号
    /// </summary>
    public string OSVersion { get; set; }

    public string NetworkType { get; set; }

    public string MemorySize { get; set; }

    /// <summary>
    /// 国家代码
    /// </summary>
    public string Country { get; set; }

    /// <summary>
    /// 操作
    /// </summary>
    public string Action { get; set; }

    /// <summary>
    /// 参数（可以为空）
    /// </summary>
    public string Param { get; set; }

    /// <summary>
    /// 当前时间戳
    /// </summary>
    public long Ticks { get; set; }

    /// <summary>
    /// ToString方法重载，用于返回实际输出的数据内容
    /// </summary>
    /// <returns>输出数据</returns>
    public override string ToString()
    {
        // Ticks is compared with DateTime.Now, so it must be a local-time tick count; the
        // difference in 100 ns ticks is divided down to whole seconds, e.g. a record made 90.7
        // seconds ago gives timegap=90.
        long timeGap = (DateTime.Now.Ticks - Ticks) / TimeSpan.TicksPerSecond;
        // A Ticks value in the future would give a negative gap, so the gap is clamped to 0.
        if (timeGap < 0)
        {
            timeGap = 0;
        }
        // The param pair is emitted only when Param is non-empty, which shifts the later
        // placeholders down by one in the second format string.
        if (Param != null && Param.Length > 0)
        {
            // The whole query, separators included, goes through Uri.EscapeDataString, so '&' and
            // '=' come out as %26 and %3D and the result is one escaped value; null properties
            // format as empty strings.
            return Uri.EscapeDataString(String.Format("appId={0}&versionId={1}&userId={2}&deviceId={3}&deviceName={4}&deviceManufacturer={5}&deviceFirmwareVersion={6}&deviceHardwareVersion={7}&cellularMobileOperator={8}&platform={9}&osVersion={10}&country={11}&action={12}&param={13}&timegap={14}&networkType={15}&memorySize={16}", AppId, VersionId, UserId, DeviceId, DeviceName, DeviceManufacturer, DeviceFirmwareVersion, DeviceHardwareVersion, CellularMobileOperator, Platform, OSVersion, Country, Action, Param, timeGap, NetworkType, MemorySize));
        }
        else
        {
            return Uri.EscapeDataString(String.Format("appId={0}&versionId={1}&userId={2}&deviceId={3}&deviceName={4}&deviceManufacturer={5}&deviceFirmwareVersion={6}&deviceHardwareVersion={7}&cellularMobileOperator={8}&platform={9}&osVersion={10}&country={11}&action={12}&timegap={13}&networkType={14}&memorySize={15}", AppId, VersionId, UserId, DeviceId, DeviceName, DeviceManufacturer, DeviceFirmwareVersion, DeviceHardwareVersion, CellularMobileOperator, Platform, OSVersion, Country, Action, timeGap, NetworkType, MemorySize));
        }
    }
}
