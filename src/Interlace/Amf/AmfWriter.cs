/*
 * Encodes one AmfDataStruct as AMF3 into a stream, mirroring AmfReader. WriteValue resets the
 * string table, the object table and the traits flag, then WriteAny dispatches on the value's
 * type. Strings are matched by content and containers by identity, and a repeat is written as a
 * back-reference. Every entry enters its table before its children are written, numbered as the
 * reader numbers them, so indices on both sides stay in step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Interlace.Amf
{
    /// <summary>
    /// Writes AmfDataStruct values as AMF3. Each WriteValue starts fresh reference tables. Int
    /// values within 29 bits go as integers, the rest as doubles; None goes as null (or as a byte
    /// array when Value holds a byte[]); objects go as anonymous dynamic objects.
    /// </summary>
    public class AmfWriter
    {
        /// <summary>
        /// The signed 29-bit range, -268435456 to 268435455, that an AMF3 integer can hold.
        /// </summary>
        private const int MinInt = -(1 << 28);
        private const int MaxInt = (1 << 28) - 1;

        private readonly Stream _stream;
        private readonly Dictionary<string, int> _strings = new Dictionary<string, int>();
        /// <summary>
        /// Reference equality: two distinct but equal objects are both written in full, while the
        /// same instance twice becomes a reference.
        /// </summary>
        private readonly Dictionary<object, int> _objects = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        /// <summary>
        /// Set once the first object has written its inline traits; later objects refer to traits
        /// 0.
        /// </summary>
        private bool _traitsWritten;

        public AmfWriter(Stream stream)
        {
            _stream = stream;
        }

        public static byte[] Write(AmfDataStruct value)
        {
            var stream = new MemoryStream();
            new AmfWriter(stream).WriteValue(value);
            return stream.ToArray();
        }

        public void WriteValue(AmfDataStruct value)
        {
            _strings.Clear();
            _objects.Clear();
            _traitsWritten = false;
            WriteAny(value);
        }

        private void WriteAny(AmfDataStruct value)
        {
            if (value == null)
            {
                _stream.WriteByte(0x01);
                return;
            }
            switch (value.Type)
            {
                case DataType.Bool:
                    _stream.WriteByte(value.BoolValue ? (byte)0x03 : (byte)0x02);
                    break;
                case DataType.Int:
                    // Outside this range the value is written as a double, so the reader returns
                    // it as DataType.Double. Example: 300000000 is written as a double.
                    if (value.DoubleValue >= MinInt && value.DoubleValue <= MaxInt)
                    {
                        _stream.WriteByte(0x04);
                        // Masking to 29 bits keeps the two's complement bits of negative values:
                        // -1 becomes 0x1FFFFFFF, which the reader sign-extends back to -1.
                        WriteU29((int)value.DoubleValue & 0x1FFFFFFF);
                    }
                    else
                    {
                        WriteDouble(value.DoubleValue);
                    }
                    break;
                case DataType.Double:
                    WriteDouble(value.DoubleValue);
                    break;
                case DataType.String:
                    // A null string is written as AMF null, not as an empty string.
                    if (value.StringValue == null)
                    {
                        _stream.WriteByte(0x01);
                        break;
                    }
                    _stream.WriteByte(0x06);
                    WriteString(value.StringValue);
                    break;
                case DataType.Array:
                    WriteArray(value.AmfArrayValue);
                    break;
                case DataType.Object:
                    WriteObject(value.AmfObjectValue);
                    break;
                default:
                    byte[] bytes = value.Value as byte[];
                    if (bytes == null)
                    {
                        _stream.WriteByte(0x01);
                    }
                    else
                    {
                        _stream.WriteByte(0x0C);
                        // Byte arrays use the object table shared with arrays and objects, as in
                        // the reader.
                        if (!WriteReference(bytes))
                        {
                            WriteU29((bytes.Length << 1) | 1);
                            _stream.Write(bytes, 0, bytes.Length);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Inverse of ReadU29: values below 0x80 take one byte, below 0x4000 two, below 0x200000
        /// three, and larger ones four, with a full 8-bit last byte. Example: 300 becomes 0x82
        /// 0x2C.
        /// </summary>
        private void WriteU29(int value)
        {
            if (value < 0x80)
            {
                _stream.WriteByte((byte)value);
            }
            else if (value < 0x4000)
            {
                _stream.WriteByte((byte)((value >> 7) | 0x80));
                _stream.WriteByte((byte)(value & 0x7F));
            }
            else if (value < 0x200000)
            {
                _stream.WriteByte((byte)((value >> 14) | 0x80));
                _stream.WriteByte((byte)(((value >> 7) & 0x7F) | 0x80));
                _stream.WriteByte((byte)(value & 0x7F));
            }
            else
            {
                _stream.WriteByte((byte)((value >> 22) | 0x80));
                _stream.WriteByte((byte)(((value >> 15) & 0x7F) | 0x80));
                _stream.WriteByte((byte)(((value >> 8) & 0x7F) | 0x80));
                _stream.WriteByte((byte)(value & 0xFF));
            }
        }

        private void WriteDouble(double value)
        {
            _stream.WriteByte(0x05);
            byte[] bytes = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
            {
                // Reversed on little-endian hosts because AMF doubles are big-endian.
                Array.Reverse(bytes);
            }
            _stream.Write(bytes, 0, 8);
        }

        private void WriteString(string value)
        {
            // An empty string is the inline length-0 header and never enters the table, so reader
            // and writer indices agree.
            if (value.Length == 0)
            {
                _stream.WriteByte(0x01);
                return;
            }
            int index;
            if (_strings.TryGetValue(value, out index))
            {
                WriteU29(index << 1);
                return;
            }
            // Count is read before the insert, so the first string gets index 0.
            _strings[value] = _strings.Count;
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            WriteU29((bytes.Length << 1) | 1);
            _stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Writes the reference when the object was written before; otherwise adds it to the
        /// table and returns false.
        /// </summary>
        private bool WriteReference(object value)
        {
            int index;
            if (_objects.TryGetValue(value, out index))
            {
                WriteU29(index << 1);
                return true;
            }
            // Numbered the same way as strings: the first object written gets index 0.
            _objects[value] = _objects.Count;
            return false;
        }

        private void WriteArray(AmfArray array)
        {
            if (array == null)
            {
                _stream.WriteByte(0x01);
                return;
            }
            _stream.WriteByte(0x09);
            if (WriteReference(array))
            {
                return;
            }
            // The header carries the dense count in its upper bits and 1 for inline. Example:
            // three elements give 7.
            WriteU29((array.DenseElements.Count << 1) | 1);
            foreach (KeyValuePair<string, AmfDataStruct> pair in array.AssociativeElements)
            {
                WriteString(pair.Key);
                WriteAny(pair.Value);
            }
            // An empty string ends the named elements, before the dense ones.
            _stream.WriteByte(0x01);
            foreach (AmfDataStruct element in array.DenseElements)
            {
                WriteAny(element);
            }
        }

        private void WriteObject(AmfObject obj)
        {
            if (obj == null)
            {
                _stream.WriteByte(0x01);
                return;
            }
            _stream.WriteByte(0x0A);
            if (WriteReference(obj))
            {
                return;
            }
            if (_traitsWritten)
            {
                // Reference to traits 0: the anonymous dynamic traits written first.
                _stream.WriteByte(0x01);
            }
            else
            {
                // Inline dynamic traits, no sealed members, empty class name.
                _stream.WriteByte(0x0B);
                _stream.WriteByte(0x01);
                _traitsWritten = true;
            }
            // Properties follow as dynamic name/value pairs in dictionary order, ended by an empty
            // string.
            foreach (KeyValuePair<string, AmfDataStruct> pair in obj.Properties)
            {
                WriteString(pair.Key);
                WriteAny(pair.Value);
            }
            _stream.WriteByte(0x01);
        }
    }
}
