using System;
using System.Resources;
using IRManager.Resources;

namespace IRManager.Configuration
{
    /// <summary>
    /// Values shared by the whole program
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The program's own folder, where the database, the configuration, the licence and the log
        /// are kept. It ends with a separator.
        /// </summary>
        public static readonly String DIRECTORY_PATH = AppDomain.CurrentDomain.BaseDirectory;

        public const String DATABASE_NAME = "IRManager.db";

        /// <summary>
        /// Numbers of the learned slots Code, Code2 and Code3; learning stops after MAX_LEARNING.
        /// </summary>
        public const int FIRST_CODE = 1;
        public const int SECOND_CODE = 2;
        public const int THIRD_CODE = 3;
        public const int MAX_LEARNING = 3;

        /// <summary>
        /// Stop code used for Gewa devices when the configuration asks for it by default. A
        /// placeholder, a well-formed Pronto code, to be replaced by the Gewa code.
        /// </summary>
        public const String GEWA_STOPCODE = "0000 006D 0000 0004 0020 0020 0020 0040 0040 0020 0020 0C00";

        /// <summary>
        /// The program's messages, in the language LanguageManager has set
        /// </summary>
        public static ResourceManager GetResourceManager()
        {
            return Messages.ResourceManager;
        }
    }
}
