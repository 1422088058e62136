/*
 * Keeps string-keyed objects in an in-memory cache and stores each one as an XML file named after
 * its key, under __AEData/<secondary directory> relative to the working directory. Set changes
 * only the cache, so Save(key) or Save() must follow before anything is written. Get checks the
 * cache first, then deserializes the file and caches the result. A null value marks a key for
 * deletion: saving it deletes the file instead of writing one. Shared is one instance rooted at
 * __Shared, which the payment code uses as its storage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// 存储操作封装类
/// </summary>
public sealed class AEStateManager
{
    private const string ROOT_DIRECTORY = "__AEData";
    private const string SHARED_DIRECTORY = "__Shared";

    private static class Nested
    {
        /// <summary>
        /// The single shared instance; its files live in __AEData/__Shared.
        /// </summary>
        internal static AEStateManager instance = new AEStateManager(AEStateManager.SHARED_DIRECTORY);

    }

    /// <summary>
    /// Values set or read so far, keyed by the same string that names the file; a key may map to
    /// null, which Save turns into a file deletion.
    /// </summary>
    private Dictionary<string, object> cache;
    private string secondaryDirectory;

    private string DeviceId
    {
        get
        {
            return AE_Unity3d_Library.WinPhoneTools.DeviceId;
        }
    }

    /// <summary>
    /// 构造函数
    /// </summary>
    public AEStateManager(string root)
    {
        cache = new Dictionary<string, object>();

        secondaryDirectory = root;
    }

    public static AEStateManager Shared
    {
        get
        {
            return AEStateManager.Nested.instance;
        }
    }

    /// <summary>
    /// 判断是否已经包含该键的值
    /// </summary>
    /// <param name="key">键名称</param>
    /// <returns>是或否</returns>
    public bool Contains(string key)
    {
        // A key counts as present if it is cached, even with a null value, or if its file exists
        // on disk.
        if (cache.ContainsKey(key) || File.Exists(KeyPath(key)))
        {
            return true;
        }
        return false;
    }

    public String[] AllKeys
    {
        get
        {
            // Merges cached keys with the file names in the folder and skips names already listed,
            // so a key that is both cached and saved appears once.
            List<String> keys = new List<String>(cache.Keys);
            if (Directory.Exists(Folder))
            {
                foreach (string file in Directory.GetFiles(Folder))
                {
                    if (!keys.Contains(Path.GetFileName(file)))
                    {
                        keys.Add(Path.GetFileName(file));
                    }
                }
            }
            return keys.ToArray();
        }
    }

    /// <summary>
    /// 取得指定的键值存储键值，如果键值不存在则会返回给定类型的空值
    /// </summary>
    /// <typeparam name="T">值类型</typeparam>
    /// <param name="key">键名称</param>
    /// <returns>存储键值</returns>
    public T Get<T>(string key)
    {
        T value = default(T);
        if (cache.ContainsKey(key))
        {
            // The cached object is cast straight to T, so a key must be read with the type it was
            // stored or first read as, or the cast throws.
            value = (T)cache[key];

            return value;
        }
        // On a miss the file is deserialized with an XmlSerializer for T and cached; with no file,
        // default(T) is returned and nothing is cached, e.g. null for List<string>.
        if (File.Exists(KeyPath(key)))
        {
            using (FileStream stream = File.OpenRead(KeyPath(key)))
            {
                value = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
            cache[key] = value;
        }
        return value;
    }

    /// <summary>
    /// 设置指定的键值存储键值
    /// </summary>
    /// <typeparam name="T">值类型</typeparam>
    /// <param name="key">键名称</param>
    /// <param name="value">键值</param>
    public void Set<T>(string key, T value)
    {
        // Only the cache changes here; nothing reaches disk until Save is called for this key.
        if (!cache.ContainsKey(key))
        {
            cache[key] = value;
        }
        else
        {
            if (value == null)
            {
                if (cache[key] != null)
                {
                    cache[key] = value;
                }
            }
            else
            {
                if (value.GetType().IsValueType || value.GetType() == typeof(String))
                {
                    if (cache[key] != (object)value)
                    {
                        cache[key] = value;
                    }
                }
                else
                {
                    cache[key] = value;
                }
            }
        }
    }

    /// <summary>
    /// 移除指定的键值
    /// </summary>
    /// <param name="key">键名称</param>
    public void Remove(string key)
    {
        try
        {
            //处理保存key时的value=null
            cache[key] = null;
            // Setting null and saving deletes the key's file, and the entry is then dropped from
            // the cache; any exception, such as an IO failure, is swallowed.
            Save(key);
            cache.Remove(key);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// 移除指定的键值
    /// </summary>
    /// <param name="key">键名称</param>
    /// <param name="onlyCache">不保存进文件</param>
    public void Remove(string key, bool onlyCache)
    {
        try
        {
            // Drops only the cached entry and leaves any file in place, so a later Get reloads the
            // saved value from disk.
            cache.Remove(key);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// 清除所有的键值数据
    /// </summary>
    public void Clear()
    {
        Clear(false);
    }

    /// <summary>
    /// 清除所有的键值数据
    /// </summary>
    /// <param name="onlyCache">不清除文件</param>
    public void Clear(bool onlyCache)
    {
        try
        {
            cache.Clear();
            // With onlyCache false the whole folder is deleted recursively, including files for
            // keys never loaded; exceptions are swallowed, so a failed delete leaves files behind
            // without notice.
            if (!onlyCache && Directory.Exists(Folder))
            {
                Directory.Delete(Folder, true);
            }
        }
        catch (Exception)
        {
        }
    }

    public void Save()
    {
        // Writes every cached key, iterating a copy of the key list; null entries delete their
        // files.
        foreach (string key in new List<string>(cache.Keys))
        {
            Save(key);
        }
    }

    public void Save(string key)
    {
        // The indexer throws KeyNotFoundException when the key was never set or read, so Save(key)
        // needs an earlier Set or a Get that found a file.
        object value = cache[key];
        // Creating the folder first lets the first save succeed; the call does nothing when the
        // folder already exists.
        Directory.CreateDirectory(Folder);
        if (value == null)
        {
            File.Delete(KeyPath(key));
            return;
        }
        using (FileStream stream = File.Create(KeyPath(key)))
        {
            // Serializes with the value's runtime type, so Get must later ask for that same type;
            // File.Create overwrites any earlier file.
            new XmlSerializer(value.GetType()).Serialize(stream, value);
        }
    }

    private string Folder
    {
        get
        {
            return Path.Combine(ROOT_DIRECTORY, secondaryDirectory);
        }
    }

    private string KeyPath(string key)
    {
        // The key is used directly as a file name, so it must be a valid file name, such as
        // AEStore.DeliveredOrders.
        return Path.Combine(Folder, key);
    }



}
