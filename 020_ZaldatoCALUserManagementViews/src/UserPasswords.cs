/*
 * Keeps one SHA-256 hash per user level. The constructor loads the XML file if it exists,
 * SetPassword replaces a level's hash in memory only, and Save writes every held entry back.
 * Changes made without a Save are lost.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Zaldato.CAL.Infrastructure.Interface;

namespace Zaldato.CAL.UserManagement
{
    /// <summary>
    /// A password per user level, kept (as SHA-256 hashes) in an XML file:
    /// &lt;Users&gt;&lt;User Level="administrator" Password="hex"/&gt;&lt;/Users&gt;.
    /// </summary>
    public class UserPasswords
    {
        private readonly string filePath;
        private readonly Dictionary<UserLevel, string> hashes = new Dictionary<UserLevel, string>();

        /// <summary>Reads the file, if there is one.</summary>
        public UserPasswords(string filePath)
        {
            this.filePath = filePath;
            if (File.Exists(filePath))
            {
                // A Level that is not a UserLevel name makes Enum.Parse throw. When a level
                // repeats, the last hash read wins.
                foreach (XElement user in XElement.Load(filePath).Elements("User"))
                    hashes[(UserLevel)Enum.Parse(typeof(UserLevel), (string)user.Attribute("Level"))] = (string)user.Attribute("Password");
            }
        }

        /// <summary>The file beside the user's other settings of the program (its layout).</summary>
        public static string DefaultFilePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Zaldato", "netOPC Configuration", "Users.xml"); }
        }

        public bool HasPassword(UserLevel level)
        {
            return hashes.ContainsKey(level);
        }

        public void SetPassword(UserLevel level, string password)
        {
            // Setting a level again overwrites its hash; the clear-text password is not kept.
            hashes[level] = Hash(password);
        }

        public void Save()
        {
            // Makes the folder on the first save; CreateDirectory does nothing when the folder
            // already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            // Levels are written by enum name, the form the constructor parses back.
            new XElement("Users", hashes.Select(entry => new XElement("User", new XAttribute("Level", entry.Key), new XAttribute("Password", entry.Value))))
                .Save(filePath);
        }

        private static string Hash(string password)
        {
            // The UTF-8 bytes are hashed and written as lowercase hex, two digits per byte: 64
            // characters for SHA-256's 32 bytes.
            using (SHA256 sha = SHA256.Create())
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(password)).Select(b => b.ToString("x2")));
        }
    }
}
