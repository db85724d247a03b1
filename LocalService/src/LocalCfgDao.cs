/*
 * Loads and saves one LocalCfg as XML, reading the whole file on each Get and rewriting it on each
 * Update.
 */
using Common.Util;
using System.IO;
using System.Xml.Serialization;

namespace LocalService
{
    public class LocalCfgDao
    {
        public FileInfo File
        {
            // A new FileInfo on each access, so Exists reflects the file's current state.
            get { return new FileInfo(AppUtil.LocalCfgPath); }
        }
        public LocalCfg Get()
        {
            // Stays null when the file is missing; malformed XML makes Deserialize throw instead.
            LocalCfg data = null;
            if (File.Exists)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(LocalCfg));
                using (Stream s = File.OpenRead())
                {
                    data = serializer.Deserialize(s) as LocalCfg;
                }
            }
            return data;
        }
        public void Update(LocalCfg data)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(LocalCfg));
            if (File.Exists)
            {
                // OpenWrite does not truncate, so without this delete, shorter XML would leave old
                // bytes after the new document.
                File.Delete();
            }
            using (Stream s = File.OpenWrite())
            {
                serializer.Serialize(s, data);
                s.Close();
            };
        }
    }
}
