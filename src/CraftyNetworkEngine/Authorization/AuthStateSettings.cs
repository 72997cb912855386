/*
 * Describes one auth screen state as a title plus its input blocks, built by chaining Add calls
 * since each call returns the same object.
 */
namespace CraftyNetworkEngine.Authorization
{
	using System.Collections.Generic;

	public class AuthStateSettings
	{
		public string title;
		public AuthStateType state;
		public Dictionary<AuthBlockType, AuthBlockController> inputs;

		public AuthStateSettings(AuthStateType state, string title)
		{
			this.state = state;
			this.title = title;
			
			this.inputs = new Dictionary<AuthBlockType, AuthBlockController>();
		}
		
		public AuthStateSettings Add(AuthBlockType type, string labelText)
		{
			var blockController = new AuthBlockController(type);
			blockController.labelText = labelText;

			// Dictionary.Add throws ArgumentException if the same block type is added twice to one
			// state.
			this.inputs.Add(type, blockController);
			return this;
		}
	}
}
