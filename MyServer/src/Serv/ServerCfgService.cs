/*
 * Loads and saves the server configuration as XML at one fixed path. Reads fall back to a
 * default-constructed object instead of failing, while writes replace the whole file.
 */
using System.IO;
using System.Xml.Serialization;
using Dto;
using Common.Util;

namespace MyServer.Serv
{
    public class ServerCfgService
    {
        #region 本地路径
        
        public FileInfo File
        {
            // A new FileInfo is built on each access, so Exists reflects the file's current state
            // rather than a value cached earlier.
            get { return new FileInfo(AppUtil.ServerCfgPath); }
        }

        public ServerCfg Get()
        {
            ServerCfg serverCfg = new ServerCfg();
            try
            {
                if (File.Exists)
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ServerCfg));
                    // A FileStream is needed to read the XML document.
                    using (Stream stream = File.OpenRead())
                    {
                        // Use the Deserialize method to restore the object's state.
                        serverCfg = serializer.Deserialize(stream) as ServerCfg;                      
                    } 
                }
            }
            catch { }
            return serverCfg;
        }

        public void Update(ServerCfg data)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ServerCfg));

            // OpenWrite does not truncate, so deleting first stops leftover bytes from a longer
            // old file trailing the new XML.
            if (File.Exists) File.Delete();
            using (Stream stream = File.OpenWrite())
            {
                serializer.Serialize(stream, data);
                stream.Close();
            }
        }
        
        #endregion
    }
}
