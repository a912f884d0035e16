// Stand-in for Vectrosity (see README.md): how a line's points are joined.
namespace Vectrosity
{
    public enum LineType
    {
        Continuous,
        Discrete,
    }

    public enum Joins
    {
        None,
        Weld,
    }
}
