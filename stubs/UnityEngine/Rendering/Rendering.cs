// Stand-in for UnityEngine.Rendering (see README.md): nothing is rendered.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}
