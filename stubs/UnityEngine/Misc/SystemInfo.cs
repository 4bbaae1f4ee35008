// Stand-in for Unity's UnityEngine.SystemInfo (the engine is not on this machine): this machine's
// figures where .NET can tell them.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static int processorCount { get { return System.Environment.ProcessorCount; } }

        // In megabytes.
        public static int systemMemorySize
        {
            get { return (int)(System.GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }

        // .NET cannot read the video memory; a plain figure in megabytes stands for it.
        public static int graphicsMemorySize { get { return 512; } }
    }
}
