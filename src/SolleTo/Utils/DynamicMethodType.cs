/*
 * Method member description: return type, argument strings, body text, constructor and destructor
 * flags, and base arguments.
 */
namespace SolleTo.Utils
{
	public class DynamicMethodType : DynamicMemberType
	{
		public DynamicMethodType(string methodName)
		{
			memberName = methodName;
		}

		public string returnType;
		public string[] args;
		public string body;
		public bool isConstructor;
		public bool isDestructor;
		public bool h;
		public string[] base_args;
	}
}
