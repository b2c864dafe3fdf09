using System;
using System.IO;
using System.Xml.Linq;

namespace BLSoft
{
    /// <summary>
    /// Reads the preferences that a Flow server publishes at &lt;url&gt;/preferences.xml.
    /// </summary>
    public class FlowConnect
    {
        private readonly string url;

        public FlowConnect(string url)
        {
            this.url = url;
        }

        /// <summary>
        /// When the server can't be reached or answers something else, the error is logged and
        /// every value is empty.
        /// </summary>
        public FlowPreferences GetPreferences()
        {
            string address = string.Format("{0}{1}/preferences.xml", this.url.Contains("://") ? string.Empty : "http://", this.url.TrimEnd('/'));
            try
            {
                XElement root = XDocument.Load(address).Root;
                if (root.Name != "preferences") throw new InvalidDataException("The answer holds no preferences.");
                return new FlowPreferences(root);
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.FILE, string.Format("Could not read the Flow preferences from {0}: {1}", address, ex.Message));
                return new FlowPreferences(new XElement("preferences"));
            }
        }
    }

    /// <summary>
    /// The preferences element of a Flow server, one child element a value.
    /// </summary>
    public class FlowPreferences
    {
        private readonly XElement preferences;

        public FlowPreferences(XElement preferences)
        {
            this.preferences = preferences;
        }

        public string GetValue(string name)
        {
            XElement element = this.preferences.Element(name);
            return element == null ? string.Empty : element.Value;
        }
    }
}
