/*
 * Resolves an address against a base URI and fetches its bytes with WebClient, which reads both
 * file paths and web addresses. LoadXml deserializes the bytes with XmlSerializer, and LoadStream
 * returns them in memory.
 */
using System;
using System.IO;
using System.Net;
using System.Xml.Serialization;

/// <summary>
/// 下载封装类：文件路径或网址，相对地址按其来源解析
/// </summary>
internal static class AEDownloader
{
    internal static Uri ToUri(string address, Uri baseUri)
    {
        // With no base, relative addresses resolve against the current directory. The trailing
        // separator keeps that directory as the base, so "ads.xml" from C:\app gives
        // C:\app\ads.xml.
        return new Uri(baseUri ?? new Uri(Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar), address);
    }

    internal static T LoadXml<T>(Uri uri)
    {
        using (WebClient client = new WebClient())
        using (Stream stream = new MemoryStream(client.DownloadData(uri)))
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }
    }

    internal static Stream LoadStream(string address, Uri baseUri)
    {
        using (WebClient client = new WebClient())
        {
            // The downloaded array is wrapped in a MemoryStream, so the returned stream stays
            // readable after the WebClient is disposed.
            return new MemoryStream(client.DownloadData(ToUri(address, baseUri)));
        }
    }
}
