using System;

namespace EfdReader
{
    /// <summary>
    /// Identifies the machine a licence key is made for.
    /// </summary>
    public static class HardwareInfo
    {
        /// <summary>
        /// The machine's name, processor count and word size, e.g. "BUILDHOST-4-64".
        /// </summary>
        public static string GetHardwareId()
        {
            return Environment.MachineName.ToUpper() + "-" + Environment.ProcessorCount.ToString() + "-" + (Environment.Is64BitOperatingSystem ? "64" : "32");
        }
    }
}
