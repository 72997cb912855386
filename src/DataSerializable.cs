/// <summary>
/// Contract for types that write themselves to a DataBuffer and read themselves back.
/// </summary>
public abstract class DataSerializable{
	public abstract void Serialize(DataBuffer buffer);

	public abstract void Deserialize(DataBuffer buffer);
}
