// Stand-in for Vectrosity (see README.md): a line keeps its points, colour, width and canvas;
// nothing is drawn.
namespace Vectrosity
{
    public class VectorLine
    {
    }
}
