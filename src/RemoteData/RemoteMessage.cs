/*
 * Gives every incoming message a common way to be read from AMF and recycled. Read reuses a free
 * instance of the exact type or makes a new one, then deserializes with logging on. TryRead turns
 * a null source or a missing required key into false. The protected Get helpers map a missing key
 * to FormatException when it is required, and to 0, false or null when it is optional.
 */
using System;
using System.Collections.Generic;
using Interlace.Amf;

namespace RemoteData
{
    /// <summary>
    /// A reply or a pushed message read from an AMF object. Subclasses read their keys in
    /// Deserialize through the Get helpers; a key that is missing and not optional throws
    /// FormatException, which the transports report as a parse error. Read takes instances from a
    /// pool per type and Free hands them back, so Deserialize must overwrite every field.
    /// </summary>
    public class RemoteMessage
    {
        /// <summary>
        /// Keyed by runtime type, so a freed subclass only goes back out through Read of that same
        /// type. Every access locks the dictionary.
        /// </summary>
        private static readonly Dictionary<Type, Stack<RemoteMessage>> pool_ = new Dictionary<Type, Stack<RemoteMessage>>();

        /// <summary>
        /// The base reads nothing, so a type that does not override this keeps its old field values
        /// when it comes from the pool.
        /// </summary>
        public virtual void Deserialize(AmfObject source, bool silent)
        {
        }

        public static T Read<T>(AmfObject source) where T : RemoteMessage, new()
        {
            T message = null;
            // Only the pop happens under the lock. Once popped, the instance is no longer in the
            // pool, so Deserialize runs outside the lock.
            lock (pool_)
            {
                Stack<RemoteMessage> free;
                if (pool_.TryGetValue(typeof(T), out free) && free.Count > 0)
                {
                    message = (T)free.Pop();
                }
            }
            if (message == null)
            {
                message = new T();
            }
            // Read always logs (silent is false). If Deserialize throws, the instance is dropped
            // and not returned to the pool.
            message.Deserialize(source, false);
            return message;
        }

        /// <summary>
        /// False when source is null (no reply) or when it lacks a required key.
        /// </summary>
        public static bool TryRead<T>(AmfObject source, out T message) where T : RemoteMessage, new()
        {
            message = null;
            if (source == null)
            {
                return false;
            }
            try
            {
                message = Read<T>(source);
                return true;
            }
            catch (FormatException e)
            {
                Log.Error("[RemoteMessage::TryRead] {0}: {1}", typeof(T).Name, e.Message);
                return false;
            }
        }

        /// <summary>
        /// Free each message at most once and keep no reference to it afterwards. A second Free
        /// puts it on the stack twice, and a later Read of the same type reuses and overwrites it.
        /// </summary>
        public static void Free(RemoteMessage message)
        {
            if (message == null)
            {
                return;
            }
            lock (pool_)
            {
                Stack<RemoteMessage> free;
                if (!pool_.TryGetValue(message.GetType(), out free))
                {
                    free = new Stack<RemoteMessage>();
                    pool_[message.GetType()] = free;
                }
                free.Push(message);
            }
        }

        protected static AmfDataStruct GetValue(AmfObject source, string key, bool isOptional)
        {
            AmfDataStruct value;
            // A key that exists but holds null or DataType.None counts as missing: an optional key
            // then yields the default, and a required one throws.
            if (source.Properties.TryGetValue(key, out value) && value != null && value.Type != DataType.None)
            {
                return value;
            }
            if (!isOptional)
            {
                throw new FormatException("required key '" + key + "' is missing");
            }
            return null;
        }

        protected int GetInt(AmfObject source, string key, bool isOptional = false)
        {
            AmfDataStruct value = GetValue(source, key, isOptional);
            // Example: an optional kills key absent from source gives a null value and so 0; if
            // present as 5, it is cast to 5.
            return value == null ? 0 : (int)value;
        }

        protected double GetDouble(AmfObject source, string key, bool isOptional = false)
        {
            AmfDataStruct value = GetValue(source, key, isOptional);
            return value == null ? 0 : (double)value;
        }

        protected float GetFloat(AmfObject source, string key, bool isOptional = false)
        {
            AmfDataStruct value = GetValue(source, key, isOptional);
            return value == null ? 0 : (float)value;
        }

        protected bool GetBool(AmfObject source, string key, bool isOptional = false)
        {
            AmfDataStruct value = GetValue(source, key, isOptional);
            return value != null && (bool)value;
        }

        protected string GetString(AmfObject source, string key, bool isOptional = false)
        {
            AmfDataStruct value = GetValue(source, key, isOptional);
            return value == null ? null : (string)value;
        }

        protected int[] GetInts(AmfObject source, string key, bool isOptional = false)
        {
            AmfDataStruct value = GetValue(source, key, isOptional);
            // A present value that is not an array, such as an empty Lua table arriving as an
            // object, gives an empty int array. A missing optional key gives null.
            if (value == null || value.Type != DataType.Array)
            {
                return value == null ? null : new int[0];
            }
            IList<AmfDataStruct> elements = value.AmfArrayValue.DenseElements;
            int[] result = new int[elements.Count];
            for (int i = 0; i < elements.Count; i++)
            {
                // Only the dense part of the AMF array is read, so any associative entries are
                // ignored.
                result[i] = elements[i];
            }
            return result;
        }

        protected AmfObject GetAmfObject(AmfObject source, string key, bool isOptional = false)
        {
            AmfDataStruct value = GetValue(source, key, isOptional);
            return value == null ? null : value.AmfObjectValue;
        }

        protected T GetMessage<T>(AmfObject source, string key, bool isOptional = false) where T : RemoteMessage, new()
        {
            AmfObject obj = GetAmfObject(source, key, isOptional);
            if (obj == null)
            {
                return null;
            }
            // Always a new instance rather than one from the pool, deserialized with silent set so
            // that nested reads do not log.
            T message = new T();
            message.Deserialize(obj, true);
            return message;
        }

        /// <summary>
        /// An AMF array of objects, each read as T. An empty Lua table may arrive as an empty
        /// object, which gives an empty array.
        /// </summary>
        protected T[] GetArray<T>(AmfObject source, string key, bool isOptional = false) where T : RemoteMessage, new()
        {
            AmfDataStruct value = GetValue(source, key, isOptional);
            if (value == null)
            {
                return null;
            }
            if (value.Type != DataType.Array)
            {
                return new T[0];
            }
            IList<AmfDataStruct> elements = value.AmfArrayValue.DenseElements;
            T[] result = new T[elements.Count];
            for (int i = 0; i < elements.Count; i++)
            {
                result[i] = new T();
                // Each element must be an AMF object and is read silently into a fresh T. A
                // required key missing from any element throws and aborts the whole array.
                result[i].Deserialize(elements[i].AmfObjectValue, true);
            }
            return result;
        }
    }
}
