/// <summary>
/// Integer coordinates that network commands copy into their x, y and z fields.
/// </summary>
public interface IIntVector3
{
    int X { get; }
    int Y { get; }
    int Z { get; }
}
