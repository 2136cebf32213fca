/*
 * Reads one setting per call by loading the whole file from the program directory. Nothing is
 * cached.
 */
using System.Xml;

namespace LORVETRO.Common.Utility
{
    public static class ConfigSetting
    {
        /// <summary>
        /// 程序目录下 XML 配置文件中第一个名为 key 的节点的文本；没有该节点时为空串。
        /// </summary>
        public static string GetValue(string configFile, string key)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external references in the file are not fetched while it loads.
            doc.XmlResolver = null;
            // A missing or malformed file throws here instead of returning "".
            doc.Load(AppDirectory.GetBaseDir(true) + configFile);
            XmlNodeList nodes = doc.DocumentElement.GetElementsByTagName(key);
            return nodes.Count == 0 ? "" : nodes[0].InnerText;
        }
    }
}
