// Stand-in for UnityEngine (see README.md): frame time, advanced by each frame the host runs.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get { return time; } }

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            time += dt;
        }
    }
}
