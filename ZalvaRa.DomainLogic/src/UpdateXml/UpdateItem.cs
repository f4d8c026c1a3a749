/*
 * Describes one entry of an XML update list (id, file path, date, size, hash) and moves it between
 * files on disk, XML elements and objects. ToXmlElement and CreateFromXmlElement share one element
 * layout: an ID attribute plus File, Date, Size and Hash child elements. AddUpdate appends one
 * such element by reading the whole document and writing it back. LoadFromXml turns every Update
 * element into an item.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ZalvaRa.DomainLogic.Logging;
using ZalvaRa.DomainLogic.Update;
using ZalvaRa.DomainLogic.Utils;

namespace ZalvaRa.DomainLogic.UpdateXml
{
    public class UpdateItem
    {
        private int _id;
        private string _file;
        private DateTime _date;
        private int _size;
        private string _hash;

        public int Id
        {
            get { return _id; }
        }

        public string File
        {
            get { return _file; }
        }

        public DateTime Date
        {
            get { return _date; }
        }

        public int Size
        {
            get { return _size; }
        }

        public string Hash
        {
            get { return _hash; }
        }

        public UpdateItem(int id, string file, DateTime date, int size, string hash)
        {
            _id = id;
            _file = file;
            _date = date;
            _size = size;
            _hash = hash;
        }

        /// <summary>
        /// Returns null when the file does not exist. The size is the file length cast to int, and
        /// the hash comes from CRCCheckUtils.GetHashFromFile.
        /// </summary>
        public static UpdateItem Create(int id, string file, DateTime date)
        {
            if (!System.IO.File.Exists(file))
                return null;

            int size = (int)new FileInfo(file).Length;
            string hash = CRCCheckUtils.GetHashFromFile(file);
            return new UpdateItem(id, file, date, size, hash);
        }

        public XmlElement ToXmlElement(XmlDocument xmldoc)
        {
            XmlElement elUpdate = xmldoc.CreateElement("Update");
            XmlAttribute atUpdateID = xmldoc.CreateAttribute("ID");
            atUpdateID.Value = _id.ToString();
            elUpdate.SetAttributeNode(atUpdateID);

            XmlElement elFile = xmldoc.CreateElement("File");
            elFile.InnerText = _file;
            elUpdate.AppendChild(elFile);

            XmlElement elDate = xmldoc.CreateElement("Date");
            // The date text uses DateTime.ToString(), which follows the current culture's default
            // format.
            elDate.InnerText = _date.ToString();
            elUpdate.AppendChild(elDate);

            XmlElement elSize = xmldoc.CreateElement("Size");
            elSize.InnerText = _size.ToString();
            elUpdate.AppendChild(elSize);

            XmlElement elHash = xmldoc.CreateElement("Hash");
            elHash.InnerText = _hash.ToString();
            elUpdate.AppendChild(elHash);

            return elUpdate;
        }

        /// <summary>
        /// Attributes and child elements go into one name-keyed dictionary, so a name repeated
        /// among them throws ArgumentException. A missing ID, File, Size or Hash throws
        /// KeyNotFoundException. A missing or unparsable Date is caught and logged, and the date
        /// stays 1 Jan 2008.
        /// </summary>
        public static UpdateItem CreateFromXmlElement(XmlNode node)
        {
            Dictionary<string, string> nodeAttr = new Dictionary<string, string>();

            XmlAttributeCollection attributes = node.Attributes;
            foreach (XmlAttribute extAttr in attributes)
            {
                nodeAttr.Add(extAttr.Name, extAttr.Value);
            }

            foreach (XmlNode child in node.ChildNodes)
            {
                nodeAttr.Add(child.Name, child.InnerText);
            }

            int id = int.Parse(nodeAttr["ID"]);
            // File is trimmed and upper-cased, so a round trip through XML does not keep its
            // original case.
            string file = nodeAttr["File"].Trim().ToUpper();

            DateTime date = new DateTime(2008, 1, 1);
            string sDate = "";
            try
            {
                sDate = nodeAttr["Date"];
                date = DateTimeParser.Parse(sDate);
            }
            catch (Exception e)
            {
                Logger.Error(e, "[OnlineUpdaterItem] Cannot parse date time: " + sDate);
            }

            int size = 0;
            // An unparsable or out-of-range Size becomes 0, because TryParse sets its out value to
            // 0 on failure.
            int.TryParse(nodeAttr["Size"], out size);

            string hash = nodeAttr["Hash"];

            return new UpdateItem(id, file, date, size, hash);
        }

        /// <summary>
        /// Loads the whole document, then appends the new element as the last child of the root. It
        /// then reopens the file with Truncate and saves. The two opens are separate, and
        /// FileShare.ReadWrite lets other handles use the file in between.
        /// </summary>
        public static void AddUpdate(string xmlFile, UpdateItem item)
        {
            XmlDocument xmldoc = new XmlDocument();
            using (FileStream xmlfs = new FileStream(xmlFile, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                xmldoc.Load(xmlfs);
            }

            xmldoc.DocumentElement.InsertAfter(item.ToXmlElement(xmldoc), xmldoc.DocumentElement.LastChild);

            using (FileStream xmlfs = new FileStream(xmlFile, FileMode.Truncate, FileAccess.Write, FileShare.ReadWrite))
            {
                xmldoc.Save(xmlfs);
                xmlfs.Close();
            }
        }

        /// <summary>
        /// Collects every Update element anywhere in the document, in document order. A single
        /// malformed element makes the whole load throw.
        /// </summary>
        public static List<UpdateItem> LoadFromXml(string updateFile)
        {
            using (FileStream fs = new FileStream(updateFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.Load(fs);
                XmlNodeList nlUpdates = xmldoc.GetElementsByTagName("Update");

                List<UpdateItem> updates = new List<UpdateItem>();

                foreach (XmlNode updNode in nlUpdates)
                {
                    updates.Add(CreateFromXmlElement(updNode));
                }
                fs.Close();

                return updates;
            }
        }
    }
}
