// Stand-in for Vectrosity (see README.md): the component on a line's GameObject.
using UnityEngine;

namespace Vectrosity
{
    public class VectorObject2D : MonoBehaviour
    {
        public VectorLine vectorLine;

        /// <summary>The line lets go of its drawing; the GameObject stays until destroyed.</summary>
        public void Destroy() { vectorLine = null; }
    }
}
