/*
 * Writes an XDocument to a file path as indented XML; XmlWriter.Create creates the file or
 * overwrites an existing one.
 */
using LiteBlog.XmlLayer.Impl;
using System.Xml;
using System.Xml.Linq;

namespace LiteBlog.Components.Helpers
{
    internal class XmlHelper
    {
        internal static void Save(XDocument root, string path)
        {
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true };

            // The writer is closed even when Save throws.
            using (XmlWriter xmlWriter = XmlWriter.Create(path, settings))
            {
                root.Save(xmlWriter);
            }
        }
    }
}
