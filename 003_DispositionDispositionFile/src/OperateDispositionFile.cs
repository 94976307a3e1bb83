using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Disposition.LoadDisposition
{
    /// <summary>
    /// 配置文件读写: a [Serializable] object is stored as JSON of its fields, private ones
    /// included, so the translating property getters are bypassed.
    /// </summary>
    public static class OperateDispositionFile
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver { IgnoreSerializableAttribute = false },
            TypeNameHandling = TypeNameHandling.Objects,
            Formatting = Formatting.Indented,
            // UserConfig.Equals compares values, so the loop check compares references.
            EqualityComparer = new SameObject(),
        };

        /// <summary>
        /// A table is stored as its rows, so an empty one would come back without its columns: it
        /// is left out, and its getter builds it again.
        /// </summary>
        private class FieldResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                if (property.PropertyType == typeof(System.Data.DataTable))
                    property.ShouldSerialize = o => { var t = property.ValueProvider.GetValue(o) as System.Data.DataTable; return null != t && t.Rows.Count > 0; };
                return property;
            }
        }

        private class SameObject : System.Collections.IEqualityComparer
        {
            public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(object obj) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj); }
        }

        /// <summary>
        /// 读取配置文件; null when the file is missing or cannot be read.
        /// </summary>
        public static object fileToClass(string path)
        {
            try
            {
                if (!File.Exists(path)) return null;
                return JsonConvert.DeserializeObject(File.ReadAllText(path), settings);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 写入配置文件, creating its folder.
        /// </summary>
        public static void classToFile(string path, object obj)
        {
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(path, JsonConvert.SerializeObject(obj, settings));
        }
    }
}
