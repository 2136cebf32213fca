/*
 * Reads and writes the text of the first element with a given tag name in an XML file under the
 * application base directory. Every call loads the file afresh, so no state is kept between reads
 * and writes. Any failure is rethrown as a new Exception with the original as its inner exception.
 */
using System;
using System.Xml;

namespace Updater
{
    public class ConfigHelper
    {
        /// <summary>
        /// BaseDirectory ends with a directory separator, so sFileName is appended directly and
        /// must be a relative name without a leading separator.
        /// </summary>
        static string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
        public static string GetXmlConfig(string sFileName, string sNodeName)
        {
            try
            {
                string sBuffer = "";
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(baseDirectory + sFileName);
                // GetElementsByTagName searches all descendants, not only direct children. If the
                // tag occurs several times, only the first in document order is used, and a
                // missing tag yields an empty string.
                XmlNodeList nodeList = doc.DocumentElement.GetElementsByTagName(sNodeName);
                if (nodeList.Count != 0)
                {
                    sBuffer = nodeList[0].InnerText;
                }                
                return sBuffer;
            }
            catch (Exception ex)
            {
                throw new Exception("读取配置文件失败", ex);
            }
        }

        public static void SetXmlConfig(string sFileName, string sNodeName, string sValue)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(baseDirectory + sFileName);
                XmlNodeList nodeList = doc.DocumentElement.GetElementsByTagName(sNodeName);
                if (nodeList.Count != 0)
                {
                    nodeList[0].InnerText = sValue;
                }
                else
                {
                    // A missing tag is created as a direct child of the root element, so a later
                    // GetXmlConfig finds it.
                    XmlElement node = doc.CreateElement(sNodeName);
                    node.InnerText = sValue;
                    doc.DocumentElement.AppendChild(node);
                }
                doc.Save(baseDirectory + sFileName);
            }
            catch (Exception ex)
            {
                throw new Exception("保存配置文件失败", ex);
            }
        }
    }
}
