using System.Collections.Generic;

namespace ReaderUtils
{
    /// <summary>
    /// State shared by the main window and every instance window.
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// Set when the application exits, so closing an instance window saves it instead of
        /// deleting it.
        /// </summary>
        public static bool exit = false;
        /// <summary>
        /// The instances saved on exit, written to instances.xml.
        /// </summary>
        public static List<Instance> instances = new List<Instance>();
    }
}
