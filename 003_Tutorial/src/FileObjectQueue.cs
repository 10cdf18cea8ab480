using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// A queue of objects that is read from its file when created and written back on Save, so queued
/// objects outlive the session.
/// </summary>
public sealed class FileObjectQueue<T> where T : class
{
    private readonly string filePath;
    private readonly IDataSerializer serializer;
    private readonly Queue<T> queue;

    public FileObjectQueue(string filePath, IDataSerializer serializer)
    {
        AssertUtils.NotEmpty(filePath, "filePath");
        AssertUtils.NotNull(serializer, "serializer");

        this.filePath = filePath;
        this.serializer = serializer;
        queue = new Queue<T>(Load());
    }

    public int Count
    {
        get { return queue.Count; }
    }

    /// <summary>
    /// The most recently queued object, or null when the queue is empty.
    /// </summary>
    public T Last
    {
        get { return queue.LastOrDefault(); }
    }

    public void Enqueue(T item)
    {
        queue.Enqueue(item);
    }

    public T Dequeue()
    {
        return queue.Dequeue();
    }

    public void Save()
    {
        File.WriteAllText(filePath, serializer.Serialize(queue.ToList()));
    }

    private IEnumerable<T> Load()
    {
        if (!File.Exists(filePath))
        {
            return Enumerable.Empty<T>();
        }

        try
        {
            return serializer.Deserialize<List<T>>(File.ReadAllText(filePath)) ?? new List<T>();
        }
        catch (Newtonsoft.Json.JsonException e)
        {
            Logger.LogWarning(string.Format("The queue file {0} can't be read and is started anew: {1}", filePath, e.Message));
            return Enumerable.Empty<T>();
        }
    }
}
