// Stand-in for Odin (Sirenix.OdinInspector, Sirenix.Utilities, Sirenix.Serialization), which no registry
// serves: only the members that src/ calls. Lists and JSON are handed on to System.Collections.Immutable
// and System.Text.Json.
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public class SerializedScriptableObject : ScriptableObject
    {
    }
}

namespace Sirenix.Utilities
{
    public static class LinqExtensions
    {
        public static ImmutableList<T> ToImmutableList<T>(this IEnumerable<T> source)
        {
            return ImmutableList.CreateRange(source);
        }
    }
}

namespace Sirenix.Serialization
{
    public enum DataFormat
    {
        JSON
    }

    public class SerializationContext
    {
    }

    public interface IDataWriter
    {
        Stream Stream { get; }
    }

    public static class SerializationUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        private class JsonDataWriter : IDataWriter
        {
            public Stream Stream { get; set; }
        }

        /// <summary>
        /// A deep copy: the value's fields are written out and read back into a new object.
        /// </summary>
        public static object CreateCopy(object value)
        {
            return JsonSerializer.Deserialize(JsonSerializer.SerializeToUtf8Bytes(value, value.GetType(), options), value.GetType(), options);
        }

        public static IDataWriter CreateWriter(Stream stream, SerializationContext context, DataFormat format)
        {
            return new JsonDataWriter { Stream = stream };
        }

        public static void SerializeValue<T>(T value, IDataWriter writer)
        {
            JsonSerializer.Serialize(writer.Stream, value, value.GetType(), options);
            writer.Stream.Flush();
        }
    }
}
