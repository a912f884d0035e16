// Stand-in for UnityEngine.UI (see README.md).
namespace UnityEngine.UI
{
    public abstract class Graphic
    {
    }
}
