/*
 * Holds one stored entry (title, login, password, notes and an icon key) as plain properties that
 * XmlSerializer can write and read. Every string starts empty and the icon key starts at
 * DefaultImageKey, so a new record holds no null text. RecordDialogBox reads
 * record.Category.Records, so the back-reference must be set before that dialog opens.
 */
using System.Xml.Serialization;

namespace DataVault
{
    public class Record
    {
        public const string DefaultImageKey = "key";

        string title = "";
        string login = "";
        string password = "";
        string notes = "";
        string imageKey = DefaultImageKey;
        /// <summary>
        /// Owning category; stays null until assigned.
        /// </summary>
        Category category;

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public string Login
        {
            get { return login; }
            set { login = value; }
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        public string Notes
        {
            get { return notes; }
            set { notes = value; }
        }

        public string ImageKey
        {
            get { return imageKey; }
            set { imageKey = value; }
        }

        // Set by the window after loading: the file holds records inside their category
        [XmlIgnore]
        public Category Category
        {
            get { return category; }
            set { category = value; }
        }
    }
}
