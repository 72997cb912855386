/*
 * Wraps a single ArtikulsEntries value so it can be passed as one object.
 */
using EvriNex.Content;

public class ConsumableUseArgs
{
	public ArtikulsEntries artikulData;
}
