/*
 * Turns values into tagged binary fields and back by reflection, for call arguments, replies,
 * attribute packets and records. TypeOf maps a C# type to one of the DataType codes. Save writes
 * the tag and hands the value to Write, while Load checks the tag's data type against the target
 * type before Read decodes it. Records go through WriteFields and ReadFields, which use the
 * [ProtoMember] fields that Members finds once per type and caches. Lists, dictionaries and nested
 * records recurse through Write and Read, and their items carry no tags of their own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace hcore
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ProtoMemberAttribute : Attribute
    {
        /// <summary>
        /// This is the field's index in tags; it must be below 4096 to fit the 12 bits above the
        /// data type in a ushort tag.
        /// </summary>
        public int Index;

        public ProtoMemberAttribute(int index)
        {
            Index = index;
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ProtoFunctionAttribute : Attribute
    {
        public ProtoFunctionAttribute(int id, bool oneWay, int timeout)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    public class ProtoParamAttribute : Attribute
    {
        public ProtoParamAttribute(int index)
        {
        }
    }

    /// <summary>
    /// Tagged binary fields: a ushort tag (field index &lt;&lt; 4 | data type), then the value. Strings,
    /// buffers, lists, dictionaries and data classes carry an int byte length (-1 for null), so an
    /// unknown field can be skipped whole.
    /// </summary>
    public static partial class Serializer
    {
        public enum DataType
        {
            /// <summary>
            /// Codes run from Bool = 1 to Object = 11, so they fit the 4 low bits of a tag; 0 names
            /// no type.
            /// </summary>
            Bool = 1, Byte, Int32, Int64, Float, Double, String, Buffer, List, Dictionary, Object
        }

        static Dictionary<Type, Dictionary<int, FieldInfo>> members = new Dictionary<Type, Dictionary<int, FieldInfo>>();

        public static ushort ParseFieldIndex(ushort tag)
        {
            // For tag 55: 55 >> 4 gives index 3, and 55 & 0xF gives 7, which is DataType.String.
            return (ushort)(tag >> 4);
        }

        public static DataType ParseDataType(ushort tag)
        {
            return (DataType)(tag & 0xF);
        }

        public static DataType TypeOf(Type type)
        {
            if (type == typeof(bool)) return DataType.Bool;
            if (type == typeof(byte)) return DataType.Byte;
            // Enums share the Int32 code; Write converts them with Convert.ToInt32 and Read
            // rebuilds them with Enum.ToObject.
            if (type == typeof(int) || type.IsEnum) return DataType.Int32;
            if (type == typeof(long)) return DataType.Int64;
            if (type == typeof(float)) return DataType.Float;
            if (type == typeof(double)) return DataType.Double;
            if (type == typeof(string)) return DataType.String;
            if (type == typeof(NetBuffer)) return DataType.Buffer;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return DataType.List;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return DataType.Dictionary;
            // Any other type counts as a record and is written through its [ProtoMember] fields.
            return DataType.Object;
        }

        public static void Save(NetOutStream outStream, int index, Type type, object value)
        {
            // Index 3 with a string gives the tag (3 << 4) | 7 = 55.
            outStream.WriteCount((index << 4) | (int)TypeOf(type));
            Write(outStream, type, value);
        }

        public static void Load(NetInStream inStream, DataType dataType, Type type, ref object value)
        {
            // The stored value is skipped before throwing, so a caller that catches the exception
            // finds the stream at the next field.
            if (dataType != TypeOf(type))
            {
                SkipBuffer(dataType, inStream);
                throw new runtime_exception("a " + dataType + " field cannot be read as " + type.Name);
            }
            value = Read(inStream, type);
        }

        public static T Load<T>(NetInStream inStream)
        {
            // T needs a public parameterless constructor, and fields the input lacks keep their
            // constructed values.
            object value = Activator.CreateInstance(typeof(T));
            ReadFields(inStream, typeof(T), value);
            return (T)value;
        }

        /// <summary>A record's fields alone, as Load&lt;T&gt; reads them.</summary>
        public static NetBuffer SaveFields(object value)
        {
            NetOutStream outStream = new NetOutStream();
            // Writes only a count and the tagged fields, with no outer tag or length, which is the
            // shape Load<T> reads.
            WriteFields(outStream, value.GetType(), value);
            return new NetBuffer(outStream.ToArray());
        }

        public static void SkipBuffer(DataType dataType, NetInStream inStream)
        {
            int size;
            switch (dataType)
            {
            case DataType.Bool:
            case DataType.Byte: size = 1; break;
            case DataType.Int32:
            case DataType.Float: size = 4; break;
            case DataType.Int64:
            case DataType.Double: size = 8; break;
            // Strings, buffers, lists, dictionaries, records and any unknown code start with an
            // int length. A null's -1 becomes 0, so nothing more is skipped.
            default: size = Math.Max(inStream.ReadInt32(), 0); break;
            }
            inStream.ReadBytes(size);
        }

        static Dictionary<int, FieldInfo> Members(Type type)
        {
            Dictionary<int, FieldInfo> fields;
            // The cache is shared by all callers, so lookup and filling happen under one lock, and
            // each type's fields are collected once.
            lock (members)
            {
                if (!members.TryGetValue(type, out fields))
                {
                    fields = new Dictionary<int, FieldInfo>();
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                    {
                        ProtoMemberAttribute a = f.GetCustomAttribute<ProtoMemberAttribute>();
                        // If two fields share an index, only one of them is kept in the map.
                        if (a != null)
                            fields[a.Index] = f;
                    }
                    members[type] = fields;
                }
            }
            return fields;
        }

        static void Write(NetOutStream o, Type type, object value)
        {
            switch (TypeOf(type))
            {
            case DataType.Bool: o.Write((bool)value); return;
            case DataType.Byte: o.Write((byte)value); return;
            case DataType.Int32: o.Write(Convert.ToInt32(value)); return;
            case DataType.Int64: o.Write((long)value); return;
            case DataType.Float: o.Write((float)value); return;
            case DataType.Double: o.Write((double)value); return;
            }
            // Fixed-size values have returned above. From here every value carries an int length,
            // and null is just -1 with no body.
            if (value == null)
            {
                o.Write(-1);
                return;
            }
            byte[] body;
            if (type == typeof(string))
                body = Encoding.UTF8.GetBytes((string)value);
            else if (type == typeof(NetBuffer))
                body = ((NetBuffer)value).Data;
            else
            {
                // Lists, dictionaries and nested records are first written into inner, so that
                // their byte length is known before it is written.
                NetOutStream inner = new NetOutStream();
                Type[] args = type.IsGenericType ? type.GetGenericArguments() : null;
                if (TypeOf(type) == DataType.List)
                {
                    IList list = (IList)value;
                    inner.WriteCount(list.Count);
                    // Items are written with Write, not Save, so they carry no tags. The List<int>
                    // [5, 7] becomes count 2 plus two ints, a 10-byte body behind length 10.
                    foreach (object item in list)
                        Write(inner, args[0], item);
                }
                else if (TypeOf(type) == DataType.Dictionary)
                {
                    IDictionary dict = (IDictionary)value;
                    inner.WriteCount(dict.Count);
                    foreach (DictionaryEntry e in dict)
                    {
                        Write(inner, args[0], e.Key);
                        Write(inner, args[1], e.Value);
                    }
                }
                else
                    WriteFields(inner, type, value);
                body = inner.ToArray();
            }
            o.Write(body.Length);
            o.Write(body);
        }

        static void WriteFields(NetOutStream o, Type type, object value)
        {
            Dictionary<int, FieldInfo> fields = Members(type);
            // The count is the number of [ProtoMember] fields, and every one of them is written,
            // whether null or not.
            o.WriteCount(fields.Count);
            foreach (KeyValuePair<int, FieldInfo> f in fields)
                Save(o, f.Key, f.Value.FieldType, f.Value.GetValue(value));
        }

        static object Read(NetInStream i, Type type)
        {
            switch (TypeOf(type))
            {
            case DataType.Bool: return i.ReadBoolean();
            case DataType.Byte: return i.ReadByte();
            case DataType.Int32: return type.IsEnum ? Enum.ToObject(type, i.ReadInt32()) : i.ReadInt32();
            case DataType.Int64: return i.ReadInt64();
            case DataType.Float: return i.ReadSingle();
            case DataType.Double: return i.ReadDouble();
            }
            // A negative length means null for strings, buffers, lists, dictionaries and records
            // alike.
            int length = i.ReadInt32();
            if (length < 0)
                return null;
            if (type == typeof(string))
                return Encoding.UTF8.GetString(i.ReadBytes(length));
            if (type == typeof(NetBuffer))
                return new NetBuffer(i.ReadBytes(length));
            // Lists, dictionaries and records are created with Activator, so their types need a
            // public parameterless constructor.
            object value = Activator.CreateInstance(type);
            Type[] args = type.IsGenericType ? type.GetGenericArguments() : null;
            if (TypeOf(type) == DataType.List)
            {
                for (int n = i.ReadCount(); n > 0; n--)
                    ((IList)value).Add(Read(i, args[0]));
            }
            else if (TypeOf(type) == DataType.Dictionary)
            {
                for (int n = i.ReadCount(); n > 0; n--)
                {
                    // The key is read before its value, the same order Write used, and a repeated
                    // key keeps the later value.
                    object key = Read(i, args[0]);
                    ((IDictionary)value)[key] = Read(i, args[1]);
                }
            }
            else
                ReadFields(i, type, value);
            return value;
        }

        static void ReadFields(NetInStream i, Type type, object value)
        {
            Dictionary<int, FieldInfo> fields = Members(type);
            for (int n = i.ReadCount(); n > 0; n--)
            {
                ushort tag = i.ReadCount();
                FieldInfo f;
                if (fields.TryGetValue(ParseFieldIndex(tag), out f))
                {
                    object v = null;
                    Load(i, ParseDataType(tag), f.FieldType, ref v);
                    // A field whose stored data type does not match its declared type makes Load
                    // throw, which stops reading the whole record.
                    f.SetValue(value, v);
                }
                else
                {
                    // Fields the type does not declare are skipped by their data type and logged,
                    // so a sender with extra fields can still be read.
                    SkipBuffer(ParseDataType(tag), i);
                    LogSystem<LogicLog>.Warn("field " + ParseFieldIndex(tag) + " not found in " + type.Name + "!");
                }
            }
        }
    }
}
