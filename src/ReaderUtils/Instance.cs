/*
 * Holds one window's saved settings as public fields that XmlSerializer writes to and reads from
 * instances.xml.
 */
namespace ReaderUtils
{
    /// <summary>
    /// The saved settings of one FormMain window.
    /// </summary>
    public class Instance
    {
        /// <summary>
        /// XmlSerializer uses each field name as its element name, so renaming a field drops its
        /// saved value.
        /// </summary>
        public string name = string.Empty;
        public string MySQLServer = string.Empty;
        public string MySQLUserid = string.Empty;
        public string MySQLPassword = string.Empty;
        public string MysQLPort = string.Empty;
        public string DatabaseName = string.Empty;
        public int clockInterval;
        public bool enabled;
        public string flowURL = string.Empty;
        public string contentGroup = string.Empty;
    }
}
