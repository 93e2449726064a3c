using System;

namespace EfdReader
{
    /// <summary>
    /// Identifies the operating system and user a licence key is made for.
    /// </summary>
    public static class SystemInfo
    {
        /// <summary>
        /// A 32-bit FNV-1a hash of the system's description, as decimal text. It is computed here
        /// rather than taken from string.GetHashCode, which differs between runtimes and runs.
        /// </summary>
        public static string GetNumericHashCode()
        {
            string text = Environment.OSVersion.VersionString + "|" + Environment.UserName;
            uint hash = 2166136261;
            for (int i = 0; i < text.Length; i++)
            {
                hash = unchecked((hash ^ text[i]) * 16777619);
            }
            return hash.ToString();
        }
    }
}
