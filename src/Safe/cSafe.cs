/*
 * Keeps a record of validity dates, client limit, company text, tag and version as encrypted XML
 * text inside an XmlConfig. cSafeInfo turns itself into XML text at one char per byte and back
 * again. cSafe encrypts that text with Crypt and its key and stores it under section "key", entry
 * "sn". Load reverses those steps. cSafe can also read the C: volume serial and the BIOS serial
 * through WMI, and can store the encrypted volume serial under entry "src".
 */
using System;
using System.Xml;
using System.Data;
using System.IO;

using RenvaVik.Xml;
using RenvaVik.Functions;

namespace RenvaVik.Safe{
    [Serializable]
    public class cSafeInfo{
        /// <summary>
        /// These defaults are set when an instance is built, so a new object is valid from now
        /// until one day later. Deserialization overwrites them with the stored values where those
        /// are present.
        /// </summary>
        public DateTime ValidFrom = DateTime.Now;
        public DateTime ValidTo = DateTime.Now.AddDays(1);
        public int MaxClients = 1;
        public string DaneFirmy = "<brak nazwy>";
        public string Tag = "";
        [System.Xml.Serialization.XmlIgnore]
        public Version Wersja = new Version(1, 0, 0, 0);
        /// <summary>
        /// The serializer skips Version and writes its text form instead, for example 1.0.0.0. On
        /// reading, malformed text makes new Version throw.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Wersja")]
        public string WersjaXML { get { return Wersja.ToString(); } set { Wersja = new Version(value); } }

        public string ToXML(){
            System.IO.MemoryStream ms = new System.IO.MemoryStream();

            System.Xml.Serialization.XmlSerializer s = new System.Xml.Serialization.XmlSerializer(typeof(cSafeInfo));
            s.Serialize(ms, this);
            string res = "";
            byte[] p = ms.ToArray();

            // Each byte becomes one char, so the string mirrors the serializer's bytes exactly and
            // FromXML can restore them by casting back.
            for (int i = 0; i < p.Length;i++ )
                res+=(char)p[i];

            return res;
        }


        public static cSafeInfo FromXML(string xml){
            byte[] p = new byte[xml.Length];
            
            // The cast keeps only the low 8 bits of each char, which round-trips the text that
            // ToXML made.
            for (int i = 0; i < p.Length;i++ )
                p[i]=(byte)xml[i];
            
            System.IO.MemoryStream ms = new System.IO.MemoryStream(p);
            
            System.Xml.Serialization.XmlSerializer s = new System.Xml.Serialization.XmlSerializer(typeof(cSafeInfo));
            System.Xml.XmlTextReader xml_reader=new XmlTextReader(ms);
            // Any DTD in the input makes reading fail.
            xml_reader.DtdProcessing = DtdProcessing.Prohibit;
            xml_reader.XmlResolver = null;
            cSafeInfo res = (cSafeInfo)s.Deserialize(xml_reader);
            
            xml_reader.Close();
            
            return res;
        }

    }

    public class cSafe{
        private XmlConfig xmlconfig;
        public string GetDiskSN()
        {
            // Returns the volume serial of drive C:, or the text "null" when no such disk is
            // listed.
            System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher("SELECT * FROM Win32_LogicalDisk");
            foreach (System.Management.ManagementObject e in searcher.Get())
            {
                if (e.Properties["DeviceID"].Value.ToString() == "C:")
                    return e.Properties["VolumeSerialNumber"].Value.ToString();
            }
            return "null";
        }

        public string GetBiosSN()
        {
            System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher("SELECT * FROM Win32_BIOS");
            foreach (System.Management.ManagementObject e in searcher.Get())
            {
                // Returns the first SerialNumber property found on any BIOS object.
                foreach (System.Management.PropertyData data in e.Properties)
                {
                    if (data.Name == "SerialNumber")
                        return data.Value.ToString();
                }
            }
            return "null";
        }


        /// <summary>
        /// This key is passed to every Crypt call, and the second constructor replaces it.
        /// GetSrcKey and Load need the same key that GenerateSrcKey and Save used.
        /// </summary>
        private string cs = "<ENCRYPTION_KEY>";

        public cSafe(XmlConfig xmlconfig){
            this.xmlconfig = xmlconfig;
        }
        public cSafe(XmlConfig xmlconfig, string cs)
        {
            this.xmlconfig = xmlconfig;
            this.cs = cs;
        }

        public void GenerateSrcKey(){
            xmlconfig.SetValue("key","src",Crypt.CryptAndEncodebase64(GetDiskSN(),cs));
        }

        public string GetSrcKey(){
            return Crypt.DecryptAndDecodebase64(xmlconfig.GetValue("key","src",""),cs);
        }

        public void Save(cSafeInfo I){
            xmlconfig.SetValue("key","sn",Crypt.CryptAndEncodebase64(I.ToXML(),cs));
        }

        /// <summary>
        /// Returns null both when no entry is stored and when decrypting or parsing throws, so
        /// callers cannot tell the two cases apart.
        /// </summary>
        public cSafeInfo Load(){
            try{
                string p = xmlconfig.GetValue("key","sn","");
                if(p=="")return null;

                p=Crypt.DecryptAndDecodebase64(p,cs);
                cSafeInfo res=cSafeInfo.FromXML(p);

                return res;
            }catch{
                return null;
            }

        }
    }
}
