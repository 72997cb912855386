/*
 * Marks a property for AMF serialization with an optional name; SerializedName is null when the
 * parameterless constructor is used.
 */
namespace Interlace.Amf
{
    using System;

    [AttributeUsage(AttributeTargets.Property)]
    public class AmfPropertyAttribute : Attribute
    {
        private string _serializedName;

        public AmfPropertyAttribute()
        {
            _serializedName = null;
        }

        public AmfPropertyAttribute(string serializedName)
        {
            _serializedName = serializedName;
        }

        public string SerializedName
        {
            get
            {
                return _serializedName;
            }
        }
    }
}
