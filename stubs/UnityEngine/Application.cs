// Stand-in for UnityEngine (see README.md): the engine's Application paths.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>The folder of the running program.</summary>
        public static string dataPath => AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);

        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

        public static string version => "1.0.0";
    }
}
