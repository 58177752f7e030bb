using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using ScageBusinessLibrary;

namespace Providers.Files;

/// <summary>
/// XML form of the project files and result files: every public read-write property is written,
/// shared objects once (phases, envelopes and their results refer to each other).
/// </summary>
public static class ScageXml
{
    public static void Write(object value, string path)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path))!);
        using var writer = XmlWriter.Create(path, new XmlWriterSettings { Indent = true });
        Serializer.WriteObject(writer, value);
    }

    public static T Read<T>(string path)
    {
        using var reader = XmlReader.Create(path);
        return (T)Serializer.ReadObject(reader)!;
    }

    /// <summary>Known types: the model's classes and those registered with AddKnownType.</summary>
    private static readonly List<Type> _knownTypes = KnownTypes(typeof(IScageFile).Assembly).ToList();

    private static DataContractSerializer Serializer
    {
        get
        {
            lock (_knownTypes)
                return new(typeof(object), new DataContractSerializerSettings { PreserveObjectReferences = true, KnownTypes = _knownTypes.ToList() });
        }
    }

    /// <summary>
    /// Lets objects of a type outside the model (for example the validation report) be written
    /// and read; the types of its properties follow from their declarations.
    /// </summary>
    public static void AddKnownType(Type type)
    {
        lock (_knownTypes)
        {
            if (!_knownTypes.Contains(type))
                _knownTypes.Add(type);
        }
    }

    private static IEnumerable<Type> KnownTypes(System.Reflection.Assembly assembly) =>
        assembly.GetExportedTypes().Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && t.GetConstructor(Type.EmptyTypes) != null);
}
