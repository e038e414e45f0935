/*
 * Loads an XML file by path into this XmlDocument, answers XPath lookups, and removes named File
 * entries, saving each change back to the same path. The constructor stores the path before
 * loading because DeleteLocalXMLNode later saves to it. Setting XmlResolver to null before Load
 * means external resources the document refers to are not resolved.
 */
using System.Xml;

namespace AutoUpdate
{
    public class XmlFiles : XmlDocument
    {
        /// <summary>
        /// Xml配置文件名
        /// </summary>
        private string _xmlFileName;

        public XmlFiles(string xmlFile)
        {
            this.XmlFileName = xmlFile;
            this.XmlResolver = null;
            this.Load(xmlFile);
        }

        /// <summary>
        /// 获取或设置Xml配置文件名
        /// </summary>
        public string XmlFileName
        {
            get { return _xmlFileName; }
            set { _xmlFileName = value; }
        }

        /// <summary>
        /// 获取某个节点
        /// </summary>
        /// <param name="xPath">节点Xpath</param>
        /// <returns></returns>
        public XmlNode FindNode(string xPath)
        {
            // Gives null when nothing matches xPath. The two methods below read from the match
            // directly, so their xPath must select an existing node.
            XmlNode node = this.SelectSingleNode(xPath);
            return node;
        }

        /// <summary>
        /// 获取节点内容
        /// </summary>
        /// <param name="xPath">节点Xpath</param>
        /// <returns></returns>
        public string GetNodeValue(string xPath)
        {
            XmlNode node = this.SelectSingleNode(xPath);
            return node.InnerText;
        }

        /// <summary>
        /// 获取XmlNodeList
        /// </summary>
        /// <param name="xPath">指定节点,不要到子节点</param>
        /// <returns>指定节点里所有子节点的一个XmlNodeList</returns>
        public XmlNodeList GetNodeList(string xPath)
        {
            XmlNodeList ns = this.SelectSingleNode(xPath).ChildNodes;
            return ns;
        }

        /// <summary>
        /// 删除一个不需要的XML节点
        /// </summary>
        /// <param name="name"></param>
        public void DeleteLocalXMLNode(string name)
        {
            // Checks every Files child of the AutoUpdater root and removes, in each one, the first
            // File element whose Name attribute equals name. A File element with no Name attribute
            // throws here.
            XmlNodeList selectSingleNode = this.SelectSingleNode("AutoUpdater").ChildNodes;//拿到每个文件夹的引用
            foreach (XmlNode item in selectSingleNode)
            {
                if (item.Name == "Files")
                {
                    XmlNodeList childList = item.ChildNodes;
                    foreach (XmlNode itemChild in childList)
                    {
                        if (itemChild.Name == "File" && itemChild.Attributes["Name"].Value == name)
                        {
                            itemChild.ParentNode.RemoveChild(itemChild);
                            // The break right after removing and saving stops the loop from
                            // walking the child list it just changed. If nothing matches, the file
                            // is not saved.
                            this.Save(this.XmlFileName);
                            break;
                        }
                    }
                }
            }
        }

    }
}
