/*
 * Saves and loads a tree of named, typed string values as XML with XmlSerializer. ProjectTree
 * wraps a root PNode, and each PNode holds its own Attribute and a list of child PNodes nested to
 * any depth.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace BelviDex.Project
{
    [Serializable]
    [XmlRoot("ROOT")]
    public class ProjectTree
    {
        public PNode Root = new PNode();

        /// <summary>
        /// 构造函数
        /// </summary>
        public ProjectTree()
        {

        }

        /// <summary>
        /// Replaces any existing file; every exception, including serializer errors, is reported
        /// only as false.
        /// </summary>
        public bool Write(string path)
        {
            try
            {
                if (File.Exists(path))
                    File.Delete(path);
                using (FileStream xmlstream = File.Create(path))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ProjectTree));
                    serializer.Serialize(xmlstream, this);
                    xmlstream.Dispose();
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        #region Class method
        /// <summary>
        /// 从XML文件读取
        /// </summary>
        public static ProjectTree Read(string path)
        {
            // Returns null for a missing file; unlike Write, read and format errors are not caught
            // and reach the caller.
            ProjectTree tree = null;
            if (!File.Exists(path))
                return tree;
            using (FileStream xmlstream = File.Open(path, FileMode.Open))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ProjectTree));
                tree = (ProjectTree)serializer.Deserialize(xmlstream);
                xmlstream.Dispose();
            }

            return tree;
        }
        #endregion
    }
    public class Attribute
    {
        [XmlAttribute]
        public string name = "";
        [XmlAttribute]
        public string value = "";
        [XmlAttribute]
        public string valuetype = "String";
    }
    /// <summary>
    /// Because both fields use XmlElement, a node is written as a Node element plus one Items
    /// element per child with no wrapping list element, and each Items element nests the same
    /// shape.
    /// </summary>
    public class PNode
    {
        /// <summary>
        /// 自身结点数据
        /// </summary>
        [XmlElement("Node")]
        public Attribute _self = new Attribute();
        /// <summary>
        /// 子结点
        /// </summary>
        [XmlElement("Items")]
        public List<PNode> _childNode = new List<PNode>();
    }
}
