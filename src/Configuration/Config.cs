/*
 * Keeps a single shared settings object. The first GetConfig call builds it with the field
 * defaults and, if the file exists, replaces it with the file's XML contents; every later call
 * returns that same object. save() writes the current values back as XML over the file, so a
 * change lasts only once save() has been called.
 */
using System.IO;
using System.Xml.Serialization;

namespace IRManager.Configuration
{
    /// <summary>
    /// The user's settings, read once from IRManager.config in the program's folder and written
    /// back by save(). Without the file: English, splash screen, stop code asked, no Gewa code by
    /// default, no automatic update.
    /// </summary>
    public class Config
    {
        private const string CONFIG_FILE_NAME = "IRManager.config";

        /// <summary>
        /// Cached by GetConfig. It stays null until the first call and is never cleared afterwards.
        /// </summary>
        private static Config _config;

        private int _language = (int)Configuration.Language.ENGLISH;
        private bool _isSplashScreenAtStartup = true;
        private bool _isAskStopCode = true;
        private bool _isGewaCodeByDefault;
        private bool _isAutomaticUpdate;

        public static Config GetConfig()
        {
            if (_config == null)
            {
                // Assigned before the file is read, so if Deserialize throws, this default object
                // stays cached and later calls return defaults.
                _config = new Config();
                if (File.Exists(GetPath()))
                {
                    using (FileStream stream = File.OpenRead(GetPath()))
                    {
                        // XmlSerializer builds the object through the parameterless constructor. A
                        // setting missing from the file therefore keeps its field initializer
                        // value, for example English for Language.
                        _config = (Config)new XmlSerializer(typeof(Config)).Deserialize(stream);
                    }
                }
            }
            return _config;
        }

        /// <summary>
        /// Index of the Language member
        /// </summary>
        public int Language
        {
            get { return _language; }
            set { _language = value; }
        }

        public bool IsSplashScreenAtStartup
        {
            get { return _isSplashScreenAtStartup; }
            set { _isSplashScreenAtStartup = value; }
        }

        public bool IsAskStopCode
        {
            get { return _isAskStopCode; }
            set { _isAskStopCode = value; }
        }

        public bool IsGewaCodeByDefault
        {
            get { return _isGewaCodeByDefault; }
            set { _isGewaCodeByDefault = value; }
        }

        public bool IsAutomaticUpdate
        {
            get { return _isAutomaticUpdate; }
            set { _isAutomaticUpdate = value; }
        }

        public void save()
        {
            // File.Create truncates an existing file, so the file ends up holding only this
            // serialization.
            using (FileStream stream = File.Create(GetPath()))
            {
                new XmlSerializer(typeof(Config)).Serialize(stream, this);
            }
        }

        private static string GetPath()
        {
            return Path.Combine(Constants.DIRECTORY_PATH, CONFIG_FILE_NAME);
        }
    }
}
