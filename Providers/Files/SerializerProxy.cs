using System.Linq;

namespace Providers.Files;

public static class SerializerProxyExtensions
{
    public static SerializerProxy<T> GetSerializerProxy<T>(this T target) where T : class => new(target);
}

/// <summary>
/// Reads and writes an object as XML. DeserializeFromFile fills the object it was made for, so
/// callers keep their reference to it.
/// </summary>
public class SerializerProxy<T> where T : class
{
    private readonly T _target;

    public SerializerProxy(T target)
    {
        _target = target;
    }

    public void Serialize(string path)
    {
        ScageXml.AddKnownType(_target.GetType());
        ScageXml.Write(_target, path);
    }

    public void DeserializeFromFile(string path)
    {
        ScageXml.AddKnownType(_target.GetType());
        var read = ScageXml.Read<T>(path);
        foreach (var property in _target.GetType().GetProperties().Where(p => p.CanRead && p.CanWrite))
        {
            property.SetValue(_target, property.GetValue(read));
        }
    }
}
