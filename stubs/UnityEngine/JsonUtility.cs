// Stand-in for Unity's UnityEngine.JsonUtility: Unity's JSON rules (public and [SerializeField] fields of serializable types, no properties) through Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static partial class JsonUtility
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            Converters = new List<JsonConverter>()
        };

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            // Malformed JSON throws Newtonsoft's JsonReaderException or JsonSerializationException
            // here, while Unity throws ArgumentException. A top-level array or plain value, which
            // Unity's FromJson refuses, is read here without complaint.
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }

        private sealed class UnityFieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (var t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsNotSerialized) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                        if (typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                        if (!Engine.IsSerializableType(f.FieldType, true)) continue;
                        members.Add(f);
                    }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.PropertyName = member.Name;
                p.Ignored = false;
                p.Readable = true;
                p.Writable = true;
                p.Converter = null;
                p.Required = Required.Default;
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                c.Converter = null;
                c.MemberSerialization = MemberSerialization.Fields;
                var ctor = objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                c.OverrideCreator = ctor != null || objectType.IsValueType
                    ? (ObjectConstructor<object>)(args => Activator.CreateInstance(objectType, true))
                    : (args => RuntimeHelpers.GetUninitializedObject(objectType));
                c.CreatorParameters.Clear();
                return c;
            }
        }
    }
}
