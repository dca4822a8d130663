/*
 * Writes edi.xml and derives the registration codes. The PID is the first 12 hex digits of an MD5
 * of the upper-cased machine name. The SN is an MD5 of the PID and user, cut into four groups of
 * four. Because newxml always writes getPID(), the file is tied to whichever machine last saved
 * it.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace wediprn
{
    // edi.xml 与注册信息: 机器码 (PID) 与序列号 (SN)
    public class edinfo
    {
        // 初始化 edi.xml, 元素的顺序即 frm_main 读入的顺序
        public void newxml(string sn = "", string user = "", string loc = "", string phone = "", string impdrv = null, string expdrv = null)
        {
            string drv = Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar;
            XmlWriterSettings set = new XmlWriterSettings();
            set.Indent = true;
            // XmlWriter.Create replaces any existing edi.xml.
            XmlWriter w = XmlWriter.Create("edi.xml", set);
            w.WriteStartElement("system");
            // A null impdrv or expdrv falls back to the current directory plus a trailing
            // separator.
            string[,] items = { { "PID", getPID() }, { "SN", sn }, { "User", user }, { "Location", loc }, { "Phone", phone },
                                { "ImpDrv", impdrv ?? drv }, { "ExpDrv", expdrv ?? drv } };
            for (int i = 0; i < items.GetLength(0); i++)
            {
                w.WriteStartElement(items[i, 0]);
                w.WriteString(items[i, 1]);
                w.WriteFullEndElement(); // 空值也写成 <SN></SN>, ReadEndElement 才能读
            }
            w.WriteEndElement();
            w.Close();
        }

        // 本机机器码
        public string getPID()
        {
            return hash("PID:" + Environment.MachineName.ToUpperInvariant()).Substring(0, 12);
        }

        // 序列号总是按本机机器码计算, 从别的机器拷来的 edi.xml 不算数
        public string CheckPID(string pid)
        {
            return getPID();
        }

        // 该机器码与用户对应的序列号
        public string getSN(string pid, string user)
        {
            // Example: hex "0123456789ABCDEF..." becomes "0123-4567-89AB-CDEF".
            string h = hash("SN:" + pid + ":" + user).Substring(0, 16);
            return h.Substring(0, 4) + "-" + h.Substring(4, 4) + "-" + h.Substring(8, 4) + "-" + h.Substring(12, 4);
        }

        private static string hash(string s)
        {
            byte[] b = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(s));
            // BitConverter gives upper-case pairs joined by hyphens. Removing them leaves 32 hex
            // characters, so the 12- and 16-character cuts above are always in range.
            return BitConverter.ToString(b).Replace("-", "");
        }
    }
}
