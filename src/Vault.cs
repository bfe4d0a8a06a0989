/*
 * Holds the categories and the password as XML-serializable state and keeps FileName out of the
 * XML. GetRecordCount adds up the records of every category, so it returns 0 when there are no
 * categories or all are empty.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DataVault
{
    public class Vault
    {
        List<Category> categories = new List<Category>();
        string password = "";
        string fileName = "";

        public List<Category> Categories
        {
            get { return categories; }
            set { categories = value; }
        }

        // Travels inside the encrypted file: OpenVault takes it from there
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        /// <summary>
        /// Excluded from the XML, so a loaded vault does not carry the path it was read from.
        /// </summary>
        [XmlIgnore]
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public int GetRecordCount()
        {
            int count = 0;
            foreach (Category category in categories)
                count += category.Records.Count;
            return count;
        }
    }
}
