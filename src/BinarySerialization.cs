using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public static class BinarySerialization
{
    /// <summary>
    /// Writes the given object instance to a binary file.
    /// <para>Object type (and all child types) must be decorated with the [Serializable] attribute.</para>
    /// <para>To prevent a variable from being serialized, decorate it with the [NonSerialized] attribute; cannot be applied to properties.</para>
    /// </summary>
    /// <typeparam name="T">The type of object being written to the binary file.</typeparam>
    /// <param name="filePath">The file path to write the object instance to.</param>
    /// <param name="objectToWrite">The object instance to write to the binary file.</param>
    /// <param name="append">If false the file will be overwritten if it already exists. If true the contents will be appended to the file.</param>
    public static void WriteToBinaryFile<T>(string filePath, T objectToWrite, bool append = false)
    {
        // Append writes another serialized object after the existing ones. ReadFromBinaryFile
        // reads only the first object in the file.
        using (Stream stream = File.Open(filePath, append ? FileMode.Append : FileMode.Create))
        {
            var binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(stream, objectToWrite);
        }
    }

    /// <summary>
    /// Reads an object instance from a binary file.
    /// </summary>
    /// <typeparam name="T">The type of object to read from the file.</typeparam>
    /// <param name="filePath">The file path to read the object instance from.</param>
    /// <returns>Returns a new instance of the object read from the binary file.</returns>
    public static T ReadFromBinaryFile<T>(string filePath)
    {
        using (Stream stream = File.Open(filePath, FileMode.Open))
        {
            var binaryFormatter = new BinaryFormatter();
            // Deserialization accepts only types from the game's assembly or the core library, and never
            // delegate types. Any other type throws SerializationException.
            binaryFormatter.Binder = new RestrictedBinder(typeof(BinarySerialization).Assembly);
            return (T)binaryFormatter.Deserialize(stream);
        }
    }

    private sealed class RestrictedBinder : SerializationBinder
    {
        private readonly Assembly allowedAssembly;

        public RestrictedBinder(Assembly allowedAssembly)
        {
            this.allowedAssembly = allowedAssembly;
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            // Passing false makes an unresolved name return null instead of throwing, which then
            // reaches the SerializationException below.
            Type type = Type.GetType(typeName + ", " + assemblyName, false);
            if (type != null &&
                (type.Assembly == allowedAssembly || type.Assembly == typeof(object).Assembly) &&
                !typeof(Delegate).IsAssignableFrom(type))
            {
                return type;
            }
            throw new SerializationException("Type not allowed: " + typeName);
        }
    }
}
