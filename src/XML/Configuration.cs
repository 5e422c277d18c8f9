/*
 * Loads typed settings objects from XML files whose virtual paths come from appSettings entries in
 * the configuration file. GetSettings gets the path from GetSettingsFile, maps it to disk and
 * deserializes it with XmlSerializer for the requested type, returning a new empty instance when
 * the file is not found. SaveSettings writes an object back to the same path. KeyValueSettings is
 * one key, value and description entry written as XML attributes, and KeyValueList holds such
 * entries in an ArrayList with lookup by position or by key.
 */
using System;
using System.IO;
using System.Web;
using System.Xml.Serialization;
using System.Web.Caching;
using System.Collections;
using System.Collections.Generic;

namespace Utility.XML
{
    public class Configuration
    {
        /// <summary>
        /// Set on each GetSettings call to the name last requested; being static, it is shared by
        /// every request in the application.
        /// </summary>
        public static string settingFileName;
        /// <summary>
        /// Returns a configuration section.
        /// </summary>
        /// <param name="settingsName">Section name as defined in the web.config file</param>
        /// <param name="moduleType">Settings module that will be used for deserializing the settings file</param>
        /// <returns></returns>
        public static object GetSettings(string settingsName, Type moduleType)
        {
            settingFileName = settingsName;
            HttpContext context = HttpContext.Current;
            object settings = context.Cache[settingsName];

            if (settings == null)
            {
                // The serializer is built for moduleType, so the file's root element must be what
                // that type expects; GetSettingsList and GetList pass their own types.
                XmlSerializer serializer = new XmlSerializer(moduleType);

                try
                {
                    // Try to open the settings file
                    string settingsFile = HttpContext.Current.Server.MapPath(GetSettingsFile(settingsName));
                    // FileShare.Read lets other readers open the file at the same time. Only
                    // FileNotFoundException is caught, so errors such as a missing directory reach
                    // the caller.
                    using (FileStream fs = new FileStream(settingsFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        // Deserialize the file into our settings module
                        settings = serializer.Deserialize(fs);
                    }

                    // Add a dependency from the file path to the cache
                    context.Cache.Insert(settingsName + "File", settings, new CacheDependency(settingsFile));
                }
                catch (FileNotFoundException)
                {
                    // File was not found, provide an empty settings module
                    settings = Activator.CreateInstance(moduleType);
                }
            }
            return settings;
        }
        /// <summary>
        /// 保存配置参数
        /// </summary>
        /// <param name="settingsName"></param>
        /// <param name="data"></param>
        public static void SaveSettings(string settingsName, object data)
        {
            string mappath = HttpContext.Current.Server.MapPath(GetSettingsFile(settingsName));
            XmlSerializer serializer = new XmlSerializer(data.GetType());

            // FileMode.Create overwrites an existing file or creates a new one. The serializer
            // uses data's runtime type, which must match the type later passed to GetSettings for
            // the file to be read back.
            using (FileStream fs = new FileStream(mappath, FileMode.Create))
            {
                serializer.Serialize(fs, data);
            }
        }

        public static object GetSettings(string settingsName)
        {
            // With typeof(object) as the type, a missing file yields a plain new object.
            return GetSettings(settingsName, typeof(object));
        }

        /// <summary>
        /// These two wrappers differ only in the target type, KeyValueList or a generic List of
        /// KeyValueSettings, and cast the result to it.
        /// </summary>
        public static KeyValueList GetSettingsList(string settingsName)
        {
            return (KeyValueList)GetSettings(settingsName, typeof(KeyValueList));
        }

        public static List<KeyValueSettings> GetList(string settingsName)
        {
            return (List<KeyValueSettings>)GetSettings(settingsName, typeof(List<KeyValueSettings>));
        }


        private static string GetSettingsFile(string settingsName)
        {
            HttpContext context = System.Web.HttpContext.Current;
            // The path is read from the appSettings entry named settingsName and stored in the
            // cache under settingsName + "File"; a later call reuses it only while that entry is
            // still a string.
            string fileName = context.Cache[settingsName + "File"] as string;
            if (fileName == null)
            {
                // Try to open the settings file
                fileName = System.Configuration.ConfigurationSettings.AppSettings[settingsName];
                // Add a dependency from the file path to the cache
                context.Cache[settingsName + "File"] = fileName;
            }
            return fileName;
        }
    }

    [System.Xml.Serialization.XmlRootAttribute("ArrayOfKeyValueSettings", IsNullable = false,Namespace="http://www.zalvanor.cn")]
    public class KeyValueSettings
    {
        private string sKey;
        private string sValue;
        private string sDescription;

        public KeyValueSettings()
        {
        }
        [System.Xml.Serialization.XmlAttribute("Key")]
        public string Key
        {
            get { return sKey; }
            set { sKey = value; }
        }
        [System.Xml.Serialization.XmlAttribute("Value")]
        public string Value
        {
            get { return sValue; }
            set { sValue = value; }
        }
        [System.Xml.Serialization.XmlAttribute("Description")]
        public string Description
        {
            get { return sDescription; }
            set { sDescription = value; }
        }
        /// <summary>
        /// Index is not serialized; KeyValueList sets it to an item's position when the item is
        /// added or found by key.
        /// </summary>
        private int index=0;
        [System.Xml.Serialization.XmlIgnore]
        public int Index
        {
            get { return index; }
            set { index = value; }
        }
    }

    /// <summary>
    /// XmlSerializer treats an ICollection as a list of its items, so only the entries are written
    /// and CollectionName is not. There is no locking: IsSynchronized is false and SyncRoot is the
    /// list itself.
    /// </summary>
    public class KeyValueList : ICollection
    {
        public string CollectionName;
        private int index=0;
        ArrayList al = new ArrayList();
        public KeyValueList()
        {
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public int Count
        {
            get { return al.Count; }
        }

        public void CopyTo(Array array, int index)
        {
            al.CopyTo(array, index);
        }

        public object SyncRoot
        {
            get { return this; }
        }

        public IEnumerator GetEnumerator()
        {
            return al.GetEnumerator();
        }

        public void Add(KeyValueSettings ml)
        {
            // Index records the position at insertion time; assigning through the int indexer or
            // calling Reverse does not renumber items.
            ml.Index = al.Count;
            al.Add(ml);
        }

        public KeyValueSettings this[int index]
        {
            get
            {
                return (KeyValueSettings)al[index];
            }
            set
            {
                al[index] = value;
            }
        }

        public KeyValueSettings this[string keyName]
        {
            set
            {
                // Copies only value.Value onto every item whose Key matches. Key and Description
                // of those items are kept, and nothing is added when the key is absent.
                foreach (KeyValueSettings Item in al)
                {
                    if (Item.Key == keyName)
                    {
                        Item.Value = value.Value;
                    }
                }
            }


            get
            {
                // Returns the first item whose Key matches exactly (ordinal, case-sensitive) after
                // writing its current position into Index. With no match, a new empty
                // KeyValueSettings is returned instead of null, so callers see a null Key and
                // Value.
                index = -1;
                foreach (KeyValueSettings Item in al)
                {
                    index++;
                    if (Item.Key == keyName)
                    {
                        Item.Index = index;
                        return Item;
                    }

                }
                return new KeyValueSettings();
            }
        }

        public void Reverse()
        {
            // Reverses the list in place; each item's Index keeps its earlier value.
            al.Reverse();
        }
    }
}
