/*
 * Holds one AMF value as a tagged record: Type says which of the payload fields is meaningful, and
 * the other fields keep their defaults. Implicit conversions from bool, int, double, string,
 * AmfObject and AmfArray fill the matching field and set the tag. Conversions back read by tag and
 * fall back to a default (false, 0 or empty string) instead of failing. Ints and doubles share
 * DoubleValue and differ only by tag.
 */
namespace Interlace.Amf
{
    public class AmfDataStruct
    {
        /// <summary>
        /// Every reader and ToString branch on this tag; a freshly constructed instance is None.
        /// </summary>
        public DataType Type;
        public object Value;
        /// <summary>
        /// Payload for both Int and Double tags, so an int 5 is stored as 5.0.
        /// </summary>
        public double DoubleValue;
        public bool BoolValue;
        public string StringValue;
        public AmfArray AmfArrayValue;
        public AmfObject AmfObjectValue;

        public AmfDataStruct()
        {
        }

        public override string ToString()
        {
            // Any Type value not listed below throws ArgumentOutOfRangeException.
            switch (Type)
            {
                case DataType.None:
                    return "Empty";
                case DataType.Bool:
                    return "Bool: " + BoolValue;
                case DataType.Int:
                    // Int is printed from DoubleValue, so an Int holding 5 prints "Int: 5".
                    return "Int: " + DoubleValue;
                case DataType.Double:
                    return "Double: " + DoubleValue;
                case DataType.String:
                    return "String: " + StringValue;
                case DataType.Array:
                    return "Array: " + SolleTo.AmfHelper.AmfToString(AmfArrayValue);
                case DataType.Object:
                    return "Object: " + SolleTo.AmfHelper.AmfToString(AmfObjectValue);
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        public static implicit operator AmfDataStruct(bool data)
        {
            var result = new AmfDataStruct();
            result.BoolValue = data;
            result.Type = DataType.Bool;
            return result;
        }

        /// <summary>
        /// Tags the wrapped object None, so ToString gives "Empty" and the bool, number and string
        /// readers return their defaults; the object is reachable only through Value.
        /// </summary>
        public static AmfDataStruct FromObject(object data)
        {
            var result = new AmfDataStruct();
            result.Value = data;
            result.Type = DataType.None;
            return result;
        }

        public static implicit operator AmfDataStruct(System.Int32 data)
        {
            var result = new AmfDataStruct();
            result.DoubleValue = data;
            result.Type = DataType.Int;
            return result;
        }


        /// <summary>
        /// A null input leaves DoubleValue at 0 but still tags Int, so null and 0 read back
        /// identically.
        /// </summary>
        public static implicit operator AmfDataStruct(int? data)
        {
            var result = new AmfDataStruct();
            if (data.HasValue)
            {
                result.DoubleValue = data.Value;
            }

            result.Type = DataType.Int;
            return result;
        }

        public static implicit operator AmfDataStruct(string data)
        {
            var result = new AmfDataStruct();
            result.StringValue = data;
            result.Type = DataType.String;
            return result;
        }

        public static implicit operator AmfDataStruct(System.Double data)
        {
            var result = new AmfDataStruct();
            result.DoubleValue = data;
            result.Type = DataType.Double;
            return result;
        }

        /// <summary>
        /// As with int?, null becomes a Double tag with value 0.
        /// </summary>
        public static implicit operator AmfDataStruct(double? data)
        {
            var result = new AmfDataStruct();
            if (data.HasValue)
            {
                result.DoubleValue = data.Value;
            }
            result.Type = DataType.Double;
            return result;
        }

        public static implicit operator AmfDataStruct(AmfObject data)
        {
            var result = new AmfDataStruct();
            result.AmfObjectValue = data;
            result.Type = DataType.Object;
            return result;
        }

        public static implicit operator AmfDataStruct(AmfArray data)
        {
            var result = new AmfDataStruct();
            result.AmfArrayValue = data;
            result.Type = DataType.Array;
            return result;
        }

        /// <summary>
        /// Numbers are true when nonzero; strings go through bool.TryParse, so "True" gives true
        /// and "yes" gives false; a null data throws on the Type access.
        /// </summary>
        public static implicit operator bool(AmfDataStruct data)
        {
            switch (data.Type)
            {
                case DataType.Bool:
                    return data.BoolValue;
                case DataType.Int:
                    return data.DoubleValue != 0;
                case DataType.Double:
                    return data.DoubleValue != 0;
                case DataType.String:
                    {
                        bool res;
                        bool.TryParse(data.StringValue, out res);
                        return res;
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// A Bool tag falls to the default and reads as 0; a string that double.TryParse rejects
        /// also reads as 0.
        /// </summary>
        public static implicit operator double(AmfDataStruct data)
        {
            switch (data.Type)
            {
                case DataType.Int:
                    return data.DoubleValue;
                case DataType.Double:
                    return data.DoubleValue;
                case DataType.String:
                    {
                        double res;
                        double.TryParse(data.StringValue, out res);
                        return res;
                    }
                default:
                    return 0;
            }
        }

        public static implicit operator float(AmfDataStruct data)
        {
            switch (data.Type)
            {
                case DataType.Int:
                    return (float)data.DoubleValue;
                case DataType.Double:
                    return (float)data.DoubleValue;
                case DataType.String:
                    {
                        float res;
                        float.TryParse(data.StringValue, out res);
                        return res;
                    }
                default:
                    return 0;
            }
        }

        /// <summary>
        /// The cast truncates toward zero (2.9 gives 2, -2.9 gives -2), while a string "2.5" fails
        /// int.TryParse and gives 0.
        /// </summary>
        public static implicit operator int(AmfDataStruct data)
        {
            switch (data.Type)
            {
                case DataType.Int:
                    return (int)data.DoubleValue;
                case DataType.Double:
                    return (int)data.DoubleValue;
                case DataType.String:
                    {
                        int res;
                        int.TryParse(data.StringValue, out res);
                        return res;
                    }
                default:
                    return 0;
            }
        }

        /// <summary>
        /// A Bool tag returns an empty string rather than "True"; numbers are formatted from
        /// DoubleValue.
        /// </summary>
        public static implicit operator string(AmfDataStruct data)
        {
            switch (data.Type)
            {
                case DataType.Int:
                case DataType.Double:
                    return data.DoubleValue.ToString();
                case DataType.String:
                    return data.StringValue;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// No tag check: this is null unless the instance was built from an AmfObject.
        /// </summary>
        public static implicit operator AmfObject(AmfDataStruct data)
        {
            return data.AmfObjectValue;
        }

        public static implicit operator AmfArray(AmfDataStruct data)
        {
            return data.AmfArrayValue;
        }
    }
}
