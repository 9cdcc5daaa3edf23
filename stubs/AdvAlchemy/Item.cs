// STAND-IN for the Alchemy server's API (AdvAlchemy), which can't be had here: an item of a
// database's tree, a folder or a document. See Database.cs.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace AdvAlchemy
{
    public class Item
    {
        [XmlAttribute] public int ID;
        [XmlAttribute] public string Name = "";
        [XmlAttribute] public bool IsFolder;
        [XmlAttribute] public string Description = "";
        [XmlAttribute] public bool Ocred;
        [XmlAttribute] public bool Built;
        [XmlAttribute] public string ScannedFile = "";
        [XmlElement("Field")] public List<Field> Fields = new List<Field>();
        [XmlElement("Item")] public List<Item> Items = new List<Item>();
        [XmlIgnore] public Database Database;

        internal void Attach(Database oDatabase)
        {
            Database = oDatabase;
            foreach (Item oItem in Items) oItem.Attach(oDatabase);
        }

        /// <summary>
        /// This item and every item below it.
        /// </summary>
        public IEnumerable<Item> All()
        {
            yield return this;
            foreach (Item oItem in Items)
                foreach (Item oChild in oItem.All()) yield return oChild;
        }

        public Item FindChild(string sName)
        {
            foreach (Item oItem in Items)
                if (string.Equals(oItem.Name, sName, StringComparison.OrdinalIgnoreCase)) return oItem;
            return null;
        }

        /// <summary>
        /// Sets a field of a document; the document waits for the next build again.
        /// </summary>
        public void SetFieldValue(string sName, string sValue)
        {
            if (IsFolder) throw new InvalidOperationException("Not a document: " + Name);
            Field oField = Fields.Find(delegate(Field o) { return string.Equals(o.Name, sName, StringComparison.OrdinalIgnoreCase); });
            if (oField == null)
            {
                oField = new Field();
                oField.Name = sName;
                Fields.Add(oField);
            }
            oField.Value = sValue ?? "";
            Built = false;
            Database.Save();
        }

        /// <summary>
        /// There is no OCR engine here: the document is only marked OCR'd and waits for the next build.
        /// </summary>
        public void Ocr()
        {
            if (IsFolder) throw new InvalidOperationException("Not a document: " + Name);
            Ocred = true;
            Built = false;
            Database.Save();
        }
    }

    public class Field
    {
        [XmlAttribute] public string Name;
        [XmlText] public string Value;
    }
}
