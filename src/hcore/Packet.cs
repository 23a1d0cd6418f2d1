/*
 * Reads a flat attribute set from a NetBuffer into a dictionary keyed by field index, for later
 * lookup with Get. Each Load starts from an empty dictionary, so keys from an earlier buffer do
 * not survive. Get never throws for a missing key or a wrong type; instead it returns the default
 * the caller passes.
 */
using System;
using System.Collections.Generic;

namespace hcore
{
    /// <summary>
    /// Key/value attributes packed in a NetBuffer: a count, then one tagged field per key (the key is
    /// the field index). Values of plain types are kept; others are skipped.
    /// </summary>
    public class Packet
    {
        Dictionary<int, object> values = new Dictionary<int, object>();

        public void Load(NetBuffer buffer)
        {
            values.Clear();
            NetInStream inStream = new NetInStream(buffer);
            for (int n = inStream.ReadCount(); n > 0; n--)
            {
                ushort tag = inStream.ReadCount();
                Serializer.DataType dataType = Serializer.ParseDataType(tag);
                Type type = PlainType(dataType);
                if (type == null)
                {
                    Serializer.SkipBuffer(dataType, inStream);
                    continue;
                }
                object value = null;
                // PlainType returns exactly the type that Serializer.TypeOf maps back to this data
                // type, so Load's type check never fails here.
                Serializer.Load(inStream, dataType, type, ref value);
                // A key that appears twice keeps the later value.
                values[Serializer.ParseFieldIndex(tag)] = value;
            }
        }

        public T Get<T>(int key, T defaultValue = default(T))
        {
            object value;
            // The match is on the stored type. A key read as Int32 holds a boxed int, so Get<long>
            // on it returns defaultValue rather than converting the value.
            if (values.TryGetValue(key, out value) && value is T)
                return (T)value;
            return defaultValue;
        }

        static Type PlainType(Serializer.DataType dataType)
        {
            switch (dataType)
            {
            case Serializer.DataType.Bool: return typeof(bool);
            case Serializer.DataType.Byte: return typeof(byte);
            case Serializer.DataType.Int32: return typeof(int);
            case Serializer.DataType.Int64: return typeof(long);
            case Serializer.DataType.Float: return typeof(float);
            case Serializer.DataType.Double: return typeof(double);
            case Serializer.DataType.String: return typeof(string);
            case Serializer.DataType.Buffer: return typeof(NetBuffer);
            }
            return null;
        }
    }
}
