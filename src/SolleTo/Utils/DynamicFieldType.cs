/*
 * Field member description with name, type name, default value string and union array.
 */
namespace SolleTo.Utils
{
	public class DynamicFieldType : DynamicMemberType
	{
		public DynamicFieldType(string name, string typeName)
		{
			memberName = name;
			this.typeName = typeName;
		}
		public string defaultValue;
		public string[] union;
	}
}
