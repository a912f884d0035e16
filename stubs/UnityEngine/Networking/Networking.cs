// Stand-in for UnityEngine.Networking (see README.md): no web requests are made.
namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
    }
}
