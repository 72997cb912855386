// Stand-in for the game servers: building and reading the AMF3 objects they exchange with the client.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using Interlace.Amf;

namespace GameServer
{
    internal static class Amf
    {
        /// <summary>
        /// An object from key/value pairs; a null value leaves the key out.
        /// </summary>
        public static AmfObject Obj(params object[] pairs)
        {
            var obj = new AmfObject();
            for (int i = 0; i + 1 < pairs.Length; i += 2)
            {
                if (pairs[i + 1] != null)
                {
                    obj.Properties[(string)pairs[i]] = Value(pairs[i + 1]);
                }
            }
            return obj;
        }

        public static AmfArray List(IEnumerable items)
        {
            var array = new AmfArray();
            foreach (object item in items)
            {
                array.DenseElements.Add(Value(item));
            }
            return array;
        }

        public static AmfDataStruct Value(object value)
        {
            switch (value)
            {
                case AmfDataStruct v: return v;
                case AmfObject o: return o;
                case AmfArray a: return a;
                case int i: return i;
                case long l: return (double)l;
                case double d: return d;
                case float f: return (double)f;
                case bool b: return b;
                case string s: return s;
                case JsonElement e: return FromJson(e);
                case IEnumerable list: return List(list);
                default: return new AmfDataStruct();
            }
        }

        public static AmfObject Vector(double[] v)
        {
            return Obj("x", v[0], "y", v[1], "z", v[2]);
        }

        /// <summary>
        /// JSON as AMF: whole numbers as integers, other numbers as doubles, arrays dense, objects
        /// anonymous.
        /// </summary>
        public static AmfDataStruct FromJson(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Number:
                    int i;
                    if (e.TryGetInt32(out i))
                    {
                        return i;
                    }
                    return e.GetDouble();
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                case JsonValueKind.Array:
                    var array = new AmfArray();
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        array.DenseElements.Add(FromJson(item));
                    }
                    return array;
                case JsonValueKind.Object:
                    var obj = new AmfObject();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        obj.Properties[p.Name] = FromJson(p.Value);
                    }
                    return obj;
                default:
                    return new AmfDataStruct();
            }
        }

        public static int Int(AmfObject obj, string key, int def = 0)
        {
            AmfDataStruct v;
            return obj != null && obj.Properties.TryGetValue(key, out v) && v != null && v.Type != DataType.None ? (int)v : def;
        }

        public static double Double(AmfObject obj, string key)
        {
            AmfDataStruct v;
            return obj != null && obj.Properties.TryGetValue(key, out v) && v != null ? (double)v : 0;
        }

        public static string Str(AmfObject obj, string key)
        {
            AmfDataStruct v;
            return obj != null && obj.Properties.TryGetValue(key, out v) && v != null && v.Type != DataType.None ? (string)v : null;
        }

        public static AmfObject Child(AmfObject obj, string key)
        {
            AmfDataStruct v;
            return obj != null && obj.Properties.TryGetValue(key, out v) && v != null ? v.AmfObjectValue : null;
        }

        public static IEnumerable<AmfObject> Items(AmfObject obj, string key)
        {
            AmfDataStruct v;
            if (obj != null && obj.Properties.TryGetValue(key, out v) && v != null && v.AmfArrayValue != null)
            {
                foreach (AmfDataStruct item in v.AmfArrayValue.DenseElements)
                {
                    if (item.AmfObjectValue != null)
                    {
                        yield return item.AmfObjectValue;
                    }
                }
            }
        }

        public static double[] Vec(AmfObject obj)
        {
            return obj == null ? null : new[] { Double(obj, "x"), Double(obj, "y"), Double(obj, "z") };
        }

        public static double Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0;
        }
    }
}
