// Stand-in for UnityEngine (see README.md): Unity's runtime ships the code-page encodings
// (GB2312 among them), so they are registered as soon as the engine's assembly is loaded.
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
    static class CodePages
    {
        [ModuleInitializer]
        internal static void Register()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }
    }
}
