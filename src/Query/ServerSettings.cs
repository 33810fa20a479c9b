/*
 * Keeps the user's list of queried servers and an autorun flag in application settings, with the
 * list stored as one XML string. Instance loads and caches that list on first access, callers
 * change its Settings list in place, and Save writes the cached object back. Save serializes
 * whatever Instance has cached, so Instance must have been read before Save is called.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.IO;

namespace TVServerQuery.Query
{
    public class ServerSettings
    {
        /// <summary>
        /// Reads and writes the Autorun setting directly; the setter persists at once instead of
        /// waiting for Save.
        /// </summary>
        public static bool Autorun
        {
            get
            {
                return (bool)TvServerQueryModel.Properties.Settings.Default["Autorun"];
            }
            set
            {
                TvServerQueryModel.Properties.Settings.Default["Autorun"] = value;
                TvServerQueryModel.Properties.Settings.Default.Save();
            }
        }
        public List<ServerSetting> Settings;

        private static ServerSettings s_instance;
        public static ServerSettings Instance
        {
            get
            {
                if (s_instance == null)
                {
                    string serialized =
                        (string)TvServerQueryModel.Properties.Settings.Default["SerializedServerSettings"];
                    
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(ServerSettings));
                    StringReader stringReader = new StringReader(serialized);
                    // A missing or empty stored string yields a fresh instance with an empty list,
                    // so on first run callers can add servers straight away.
                    if (string.IsNullOrEmpty(serialized))
                    {
                        s_instance = new ServerSettings();
                        s_instance.Settings = new List<ServerSetting>();

                    }
                    else
                    {
                        s_instance =
                            (ServerSettings)xmlSerializer.Deserialize(stringReader);
                    }
                }
                return s_instance;
            }
        }
        public static void Save()
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ServerSettings));
            StringBuilder sb = new StringBuilder();
            TextWriter writer = new StringWriter(sb);
            // Serializes the cached instance rather than rereading settings, so unsaved in-memory
            // edits to Settings are what gets stored.
            xmlSerializer.Serialize(writer, s_instance);


            TvServerQueryModel.Properties.Settings.Default["SerializedServerSettings"] = sb.ToString();
            TvServerQueryModel.Properties.Settings.Default.Save();
        }
    }
    public class ServerSetting
    {
        public string ServerIp;
        public int PortNumber;
        public string ServerName;
    }
}
