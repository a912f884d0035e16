/// <summary>
/// Add or remove operation code, numbered from 1 so that 0 is neither.
/// </summary>
public enum OptType
{
    Add = 1,
    Remove = 2,
}
