/*
 * Decodes one AMF3 value from a stream into AmfDataStruct. ReadValue clears the string, object and
 * traits tables and calls ReadAny, which dispatches on the type marker. Strings, arrays, objects
 * and byte arrays each read a U29 header whose low bit tells an inline value from a back-reference
 * into a table. Containers are registered before their children are read, so a child can refer
 * back to its parent, and references never cross from one ReadValue to the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Interlace.Amf.Extended;

namespace Interlace.Amf
{
    /// <summary>
    /// Reads AMF3 values into AmfDataStruct. Each ReadValue starts fresh string, object and traits
    /// reference tables. Integers come back as DataType.Int, undefined and null as DataType.None,
    /// byte arrays as DataType.None with the byte[] in Value. With pooled set, objects and arrays
    /// are OptAmfObject and OptAmfArray, to be handed back with AmfDisposer.
    /// </summary>
    public class AmfReader
    {
        private readonly Stream _stream;
        private readonly bool _pooled;
        private readonly List<string> _strings = new List<string>();
        private readonly List<object> _objects = new List<object>();
        private readonly List<AmfTraits> _traits = new List<AmfTraits>();

        public AmfReader(Stream stream, bool pooled = false)
        {
            _stream = stream;
            _pooled = pooled;
        }

        public static AmfDataStruct Read(byte[] data, bool pooled = false)
        {
            return new AmfReader(new MemoryStream(data), pooled).ReadValue();
        }

        public AmfDataStruct ReadValue()
        {
            _strings.Clear();
            _objects.Clear();
            _traits.Clear();
            return ReadAny();
        }

        private AmfDataStruct ReadAny()
        {
            int marker = ReadByte();
            switch (marker)
            {
                case 0x00:
                case 0x01:
                    return new AmfDataStruct();
                case 0x02:
                    return false;
                case 0x03:
                    return true;
                case 0x04:
                    {
                        // Example: 0x1FFFFFFF shifted left 3 and arithmetically back becomes -1,
                        // while 0x0FFFFFFF stays 268435455.
                        int value = ReadU29();
                        // Sign-extend the 29-bit value.
                        return (value << 3) >> 3;
                    }
                case 0x05:
                    return ReadDouble();
                case 0x06:
                    return ReadString();
                case 0x09:
                    return ReadArray();
                case 0x0A:
                    return ReadObject();
                case 0x0C:
                    // Byte arrays share the object table with arrays and objects.
                    return AmfDataStruct.FromObject(ReadByteArray());
                default:
                    // Any marker not handled above, such as date or XML, throws.
                    throw new NotSupportedException("AMF3 marker " + marker);
            }
        }

        private int ReadByte()
        {
            int b = _stream.ReadByte();
            if (b < 0)
            {
                // Stream.ReadByte gives -1 at the end of the data, so a truncated value throws
                // instead of decoding garbage.
                throw new EndOfStreamException();
            }
            return b;
        }

        private byte[] ReadBytes(int count)
        {
            byte[] bytes = new byte[count];
            // ReadExactly throws when the stream ends before count bytes arrive.
            _stream.ReadExactly(bytes, 0, count);
            return bytes;
        }

        /// <summary>
        /// Variable-length 29-bit unsigned int: up to three bytes carry 7 bits each while their
        /// high bit is set, and a fourth byte adds a full 8 bits. Example: 0x81 0x00 gives 1, then
        /// 128.
        /// </summary>
        private int ReadU29()
        {
            int result = 0;
            for (int i = 0; i < 3; i++)
            {
                int b = ReadByte();
                result = (result << 7) | (b & 0x7F);
                if ((b & 0x80) == 0)
                {
                    return result;
                }
            }
            return (result << 8) | ReadByte();
        }

        private double ReadDouble()
        {
            byte[] bytes = ReadBytes(8);
            // AMF doubles are big-endian, so the bytes are flipped on little-endian hosts before
            // conversion.
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            return BitConverter.ToDouble(bytes, 0);
        }

        private string ReadString()
        {
            int header = ReadU29();
            // An even header is a reference, with index header >> 1 into the strings read so far.
            if ((header & 1) == 0)
            {
                return _strings[header >> 1];
            }
            int length = header >> 1;
            if (length == 0)
            {
                // Empty strings are never added to the table, matching the writer, so later
                // indices stay aligned.
                return string.Empty;
            }
            string value = Encoding.UTF8.GetString(ReadBytes(length));
            _strings.Add(value);
            return value;
        }

        private byte[] ReadByteArray()
        {
            int header = ReadU29();
            if ((header & 1) == 0)
            {
                return (byte[])_objects[header >> 1];
            }
            byte[] bytes = ReadBytes(header >> 1);
            _objects.Add(bytes);
            return bytes;
        }

        private AmfArray ReadArray()
        {
            int header = ReadU29();
            if ((header & 1) == 0)
            {
                // A reference returns the very same array instance, so shared or cyclic structure
                // is preserved.
                return (AmfArray)_objects[header >> 1];
            }
            AmfArray array = _pooled ? new OptAmfArray() : new AmfArray();
            // Registered before its children are read, so a nested reference to this array
            // resolves.
            _objects.Add(array);
            // Named elements come first and end at an empty key; then header >> 1 dense elements
            // follow.
            for (string key = ReadString(); key.Length > 0; key = ReadString())
            {
                array.AssociativeElements[key] = ReadAny();
            }
            int count = header >> 1;
            for (int i = 0; i < count; i++)
            {
                array.DenseElements.Add(ReadAny());
            }
            return array;
        }

        private AmfObject ReadObject()
        {
            int header = ReadU29();
            if ((header & 1) == 0)
            {
                return (AmfObject)_objects[header >> 1];
            }
            AmfTraits traits;
            // Bit 1 clear means the traits are a reference, with index header >> 2. Example:
            // header 0x01 is an inline object using traits 0.
            if ((header & 2) == 0)
            {
                traits = _traits[header >> 2];
            }
            else
            {
                if ((header & 4) != 0)
                {
                    throw new NotSupportedException("AMF3 externalizable object");
                }
                // For inline traits, bit 2 marks externalizable, bit 3 marks dynamic, and header
                // >> 4 gives the sealed member count; 0x0B is dynamic with no sealed members.
                AmfTraitsKind kind = (header & 8) != 0 ? AmfTraitsKind.Dynamic : AmfTraitsKind.Static;
                string className = ReadString();
                string[] members = new string[header >> 4];
                for (int i = 0; i < members.Length; i++)
                {
                    members[i] = ReadString();
                }
                traits = new AmfTraits(className, kind, members);
                // Stored before the object's values are read, so later objects can reuse these
                // traits.
                _traits.Add(traits);
            }
            AmfObject obj = _pooled ? new OptAmfObject() : new AmfObject();
            _objects.Add(obj);
            // Sealed members are read in trait order, then dynamic pairs until an empty key.
            foreach (string member in traits.MemberNames)
            {
                obj.Properties[member] = ReadAny();
            }
            if (traits.Kind == AmfTraitsKind.Dynamic)
            {
                for (string key = ReadString(); key.Length > 0; key = ReadString())
                {
                    obj.Properties[key] = ReadAny();
                }
            }
            return obj;
        }
    }
}
