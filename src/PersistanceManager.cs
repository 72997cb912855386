using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Keeps the player's settings and saved records: one XML file per type in directory. Get returns
/// the record kept in memory, else reads its file, else makes a new one; Save writes it.
/// </summary>
public static class PersistanceManager
{
    public static string directory;

    private static readonly Dictionary<Type, object> items_ = new Dictionary<Type, object>();

    public static T Get<T>() where T : class, new()
    {
        object item;
        if (!items_.TryGetValue(typeof(T), out item))
        {
            item = Load<T>() ?? new T();
            items_[typeof(T)] = item;
        }
        return (T)item;
    }

    public static void Get<T>(out T item) where T : class, new()
    {
        item = Get<T>();
    }

    public static void Save(object item)
    {
        items_[item.GetType()] = item;
        if (directory == null)
        {
            return;
        }
        Directory.CreateDirectory(directory);
        using (FileStream stream = File.Create(PathOf(item.GetType())))
        {
            new XmlSerializer(item.GetType()).Serialize(stream, item);
        }
    }

    /// <summary>
    /// Forgets the records kept in memory, so the next Get reads the files again.
    /// </summary>
    internal static void Clear()
    {
        items_.Clear();
    }

    private static T Load<T>() where T : class
    {
        if (directory == null || !File.Exists(PathOf(typeof(T))))
        {
            return null;
        }
        try
        {
            using (FileStream stream = File.OpenRead(PathOf(typeof(T))))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
        catch (Exception e)
        {
            Log.Error("[PersistanceManager::Load] {0} unreadable: {1}", typeof(T).Name, e.Message);
            return null;
        }
    }

    private static string PathOf(Type type)
    {
        return Path.Combine(directory, type.Name + ".xml");
    }
}
