/*
 * Holds one category of a vault: a name, a description, an icon key and the list of records filed
 * under it. Each is a plain read/write property with no checks.
 */
using System.Collections.Generic;

namespace DataVault
{
    public class Category
    {
        public const string DefaultImageKey = "folder";

        string name = "";
        string description = "";
        /// <summary>
        /// Starts as DefaultImageKey, so a category that never had an icon chosen still carries a
        /// key.
        /// </summary>
        string imageKey = DefaultImageKey;
        /// <summary>
        /// The Records setter replaces the list object itself, so a caller holding the old list no
        /// longer sees this category's records.
        /// </summary>
        List<Record> records = new List<Record>();

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string ImageKey
        {
            get { return imageKey; }
            set { imageKey = value; }
        }

        public List<Record> Records
        {
            get { return records; }
            set { records = value; }
        }
    }
}
