/*
 * Adds a member name and reports it as the Name.
 */
namespace SolleTo.Utils
{
	public class DynamicMemberType : DynamicType
	{
		public string memberName;
		public override string Name { get { return memberName; } }
	}
}
