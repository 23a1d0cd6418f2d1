/*
 * Adds JSON conversion to Serializer that keeps the binary form's choice of fields. The shared
 * options include fields, and the ProtoMembersOnly modifier then strips every member not backed by
 * a [ProtoMember] field. ToJson and FromJson both use those options, so the JSON names are the C#
 * field names rather than the tag indexes.
 */
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace hcore
{
    /// <summary>JSON of the same [ProtoMember] fields the binary form carries, by field name.</summary>
    public static partial class Serializer
    {
        static JsonSerializerOptions json = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { ProtoMembersOnly } }
        };

        static void ProtoMembersOnly(JsonTypeInfo info)
        {
            // Walks backwards so that RemoveAt does not shift the entries still to be checked.
            for (int i = info.Properties.Count - 1; i >= 0; i--)
            {
                FieldInfo field = info.Properties[i].AttributeProvider as FieldInfo;
                if (field == null || !field.IsDefined(typeof(ProtoMemberAttribute)))
                    info.Properties.RemoveAt(i);
            }
        }

        public static string ToJson(Type type, object value)
        {
            return JsonSerializer.Serialize(value, type, json);
        }

        public static void FromJson(string text, Type type, ref object value)
        {
            // value is replaced rather than filled in, and a JSON null yields null.
            value = JsonSerializer.Deserialize(text, type, json);
        }
    }
}
