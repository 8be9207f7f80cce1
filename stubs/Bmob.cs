// Stand-in for the Bmob cloud SDK (cn.bmob.*: BmobUnity, BmobTable, BmobUser, BmobInt, the
// callback data and BmobException). There is no cloud: the rows of each table are kept in a local
// JSON file, <save folder>/bmob/<table>.json, an object of rows by objectId (FindAll reads them all); a table with no file
// there starts from the cloud's rows shipped in stubs/bmob/<table>.json (the BroadMsg row). Each call is answered
// on a later frame through its callback; an unknown row (Get or Update of an objectId that is not
// there), an unknown login or a taken user name answers with a BmobException.
// A table class's stored fields are its public fields and read/write properties (string, numbers,
// bool, BmobInt); a null field is left out, so Update changes only the fields that are set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using cn.bmob.exception;
using cn.bmob.http;
using cn.bmob.io;
using cn.bmob.response;
using UnityEngine;

namespace cn.bmob.exception
{
    public class BmobException : Exception
    {
        public BmobException(string message) : base(message) { }
    }
}

namespace cn.bmob.http
{
    public delegate void BmobCallback<T>(T response, BmobException exception);
}

namespace cn.bmob.response
{
    public class CreateCallbackData
    {
        public string objectId;
        public string createdAt;
    }

    public class UpdateCallbackData
    {
        public string updatedAt;
    }

    public class SignupCallbackData
    {
        public string objectId;
        public string createdAt;
    }
}

namespace cn.bmob.io
{
    public class BmobInt
    {
        readonly int _value;
        public BmobInt(int value) { _value = value; }
        public int Get() => _value;
        public override string ToString() => _value.ToString();
    }

    /// <summary>The base of every table class: its name and the row's objectId and times.</summary>
    public abstract class BmobTable
    {
        readonly string _tableName;
        protected BmobTable() { }
        protected BmobTable(string tableName) { _tableName = tableName; }

        public virtual string table => _tableName ?? GetType().Name;
        public string objectId { get; set; }
        public string createdAt { get; set; }
        public string updatedAt { get; set; }
    }

    public class BmobUser : BmobTable
    {
        public BmobUser() : base("_User") { }
        public string username { get; set; }
        public string password { get; set; }
    }
}

namespace cn.bmob.api
{
    public class BmobUnity : MonoBehaviour
    {
        public string ApplicationId { get; set; }
        public string RestKey { get; set; }

        public void Create<T>(T data, BmobCallback<CreateCallbackData> callback) where T : BmobTable
            => Answer(callback, () =>
            {
                string id = BmobStore.Insert(data.table, BmobStore.ToRow(data), out string at);
                return new CreateCallbackData { objectId = id, createdAt = at };
            });

        public void Get<T>(string tableName, string objectId, BmobCallback<T> callback) where T : BmobTable
            => Answer(callback, () => BmobStore.FromRow<T>(BmobStore.Find(tableName, objectId), objectId));

        /// <summary>Every row of the table; none when it has none.</summary>
        public void FindAll<T>(string tableName, BmobCallback<List<T>> callback) where T : BmobTable
            => Answer(callback, () => BmobStore.Rows(tableName).Select(r => BmobStore.FromRow<T>(r.Value.AsObject(), r.Key)).ToList());

        public void Update(string tableName, string objectId, BmobTable data, BmobCallback<UpdateCallbackData> callback)
            => Answer(callback, () => new UpdateCallbackData { updatedAt = BmobStore.Merge(tableName, objectId, BmobStore.ToRow(data)) });

        public void Signup(BmobUser user, BmobCallback<SignupCallbackData> callback)
            => Answer(callback, () =>
            {
                if (BmobStore.Rows(user.table).Any(r => (string)r.Value["username"] == user.username))
                    throw new BmobException("username " + user.username + " already taken.");
                string id = BmobStore.Insert(user.table, BmobStore.ToRow(user), out string at);
                return new SignupCallbackData { objectId = id, createdAt = at };
            });

        public void Login(string username, string password, BmobCallback<BmobUser> callback)
            => Answer(callback, () =>
            {
                var row = BmobStore.Rows("_User").FirstOrDefault(r => (string)r.Value["username"] == username && (string)r.Value["password"] == password);
                if (row.Value == null) throw new BmobException("username or password incorrect.");
                BmobUser user = BmobStore.FromRow<BmobUser>(row.Value.AsObject(), row.Key);
                user.password = null;
                return user;
            });

        /// <summary>Does the work on a later frame and answers the callback with its result or error.</summary>
        static void Answer<R>(BmobCallback<R> callback, Func<R> work)
        {
            SdkMainThread.Post(() =>
            {
                R result = default(R);
                BmobException error = null;
                try { result = work(); }
                catch (BmobException e) { error = e; }
                catch (Exception e) { error = new BmobException(e.GetBaseException().Message); }
                callback?.Invoke(result, error);
            });
        }
    }

    /// <summary>The local tables: one JSON file per table in the save folder.</summary>
    internal static class BmobStore
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { WriteIndented = true, IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        static string PathOf(string table) => Path.Combine(Application.persistentDataPath, "bmob", table + ".json");
        static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        static JsonObject Load(string table)
        {
            string file = PathOf(table);
            if (!File.Exists(file)) file = Path.Combine(AppContext.BaseDirectory, "bmob", table + ".json");
            return File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsObject() : new JsonObject();
        }

        static void Save(string table, JsonObject rows)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(PathOf(table)));
            File.WriteAllText(PathOf(table), rows.ToJsonString(Options));
        }

        internal static List<KeyValuePair<string, JsonNode>> Rows(string table) => Load(table).ToList();

        internal static JsonObject Find(string table, string objectId)
        {
            if (objectId == null || !(Load(table)[objectId] is JsonObject row))
                throw new BmobException("object not found for " + objectId + " in " + table + ".");
            return row;
        }

        internal static string Insert(string table, JsonObject row, out string createdAt)
        {
            JsonObject rows = Load(table);
            int n = rows.Count + 1;
            while (rows.ContainsKey(IdOf(n))) n++;
            createdAt = Now();
            row["createdAt"] = createdAt;
            row["updatedAt"] = createdAt;
            rows[IdOf(n)] = row;
            Save(table, rows);
            return IdOf(n);
        }
        /// <summary>
        /// Ids here are "L" followed by nine digits, counted on from the table's row count and
        /// skipping any already taken: a table holding L000000001 and L000000002 gives L000000003
        /// to its next row. The cloud gives out ids of its own, so code and data should not rely on
        /// this pattern.
        /// </summary>
        static string IdOf(int n) => "L" + n.ToString("D9");

        internal static string Merge(string table, string objectId, JsonObject changes)
        {
            JsonObject rows = Load(table);
            if (objectId == null || !(rows[objectId] is JsonObject row))
                throw new BmobException("object not found for " + objectId + " in " + table + ".");
            foreach (var kv in changes.ToList())
            {
                changes.Remove(kv.Key);
                row[kv.Key] = kv.Value;
            }
            string at = Now();
            row["updatedAt"] = at;
            Save(table, rows);
            return at;
        }

        static IEnumerable<(MemberInfo member, Type type)> Columns(Type t)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
            foreach (FieldInfo f in t.GetFields(flags))
                if (f.DeclaringType != typeof(BmobTable) && !f.IsInitOnly) yield return (f, f.FieldType);
            foreach (PropertyInfo p in t.GetProperties(flags))
                if (p.DeclaringType != typeof(BmobTable) && p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0) yield return (p, p.PropertyType);
        }

        static object GetValue(MemberInfo m, object o) => m is FieldInfo f ? f.GetValue(o) : ((PropertyInfo)m).GetValue(o);
        static void SetValue(MemberInfo m, object o, object v) { if (m is FieldInfo f) f.SetValue(o, v); else ((PropertyInfo)m).SetValue(o, v); }

        internal static JsonObject ToRow(BmobTable data)
        {
            var row = new JsonObject();
            foreach (var (member, type) in Columns(data.GetType()))
            {
                object v = GetValue(member, data);
                if (v == null) continue;
                row[member.Name] = v is BmobInt b ? JsonValue.Create(b.Get()) : JsonSerializer.SerializeToNode(v, type, Options);
            }
            return row;
        }

        internal static T FromRow<T>(JsonObject row, string objectId) where T : BmobTable
        {
            T obj = Make<T>();
            foreach (var (member, type) in Columns(typeof(T)))
            {
                if (!row.TryGetPropertyValue(member.Name, out JsonNode node) || node == null) continue;
                SetValue(member, obj, type == typeof(BmobInt) ? new BmobInt(node.GetValue<int>()) : node.Deserialize(type, Options));
            }
            obj.objectId = objectId;
            obj.createdAt = (string)row["createdAt"];
            obj.updatedAt = (string)row["updatedAt"];
            return obj;
        }

        static T Make<T>()
        {
            Type t = typeof(T);
            const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            if (t.GetConstructor(any, null, Type.EmptyTypes, null) is ConstructorInfo none) return (T)none.Invoke(null);
            if (t.GetConstructor(any, null, new[] { typeof(string) }, null) is ConstructorInfo named) return (T)named.Invoke(new object[] { t.Name });
            return (T)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }
    }
}
