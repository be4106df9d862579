/*
 * Checks a server for a newer version of the running code and offers to open the setup. The
 * constructor joins a base URL with the version file name and with the setup name, and records the
 * current version as major.minor. Control downloads the version file, parses its body as a number
 * and compares the two. A manual check reports connection errors and "up to date" in message
 * boxes, while an automatic one only speaks up when an update exists. Accepting the offer calls
 * GetUpdate, which starts the setup URL.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Windows;
using JALTANIX.Logging;
using System.Diagnostics;
using System.Reflection;
using System.Globalization;
using Resources = IRManager.Resources;

namespace JALTANIX.USBuirt.Windows
{
    public class Update
    {
        private double actualVersion;

        public string urlText;
        public string urlSetup;
        public string appName;

        public Update(string url, string fileName, string setupName, string applicationName)
        {
            urlText = url;
            // Adds a missing trailing slash, so a base "updates" with file "v.txt" gives
            // "updates/v.txt"; an empty url makes the index throw.
            if(url[url.Length -1] != '/')
            {
                urlText = url + "/";
            }
            urlSetup = urlText;
            urlText += fileName;
            urlSetup += setupName;
            appName = applicationName;
            actualVersion = GetVersion();
        }      

        /// <summary>
        /// Retourne la version courante en cours d'exécution
        /// </summary>
        /// <returns></returns>        
        private double GetVersion()
        {
            double version = 0.0;
            // GetExecutingAssembly is the assembly holding this class, so its version is the one
            // compared, not necessarily the caller's.
            Version myAssemblyVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;            
            string fullVersion = myAssemblyVersion.ToString();
            string[] aSplit = fullVersion.Split('.');
            StringBuilder sbMajor = new StringBuilder();
            sbMajor.Append(aSplit[0]).Append(".").Append(aSplit[1]);
            // The invariant culture makes '.' the decimal separator whatever the user's locale;
            // the server value is parsed the same way.
            version = double.Parse(sbMajor.ToString(), CultureInfo.InvariantCulture);
            
            return version;
        }


        /// <summary>
        /// Contrôle dans le fichier version du serveur si une nouvelle version est disponible
        /// </summary>
        public bool Control(UpdateType type)
        {
            double newversion = 0.0;
            // Any failure in the request or the parse, including an HTTP error status that makes
            // GetResponse throw, lands in the catch and returns false.
            try
            {
                // S'il n'y a pas de connexion internet ca va passer dans le catch
                // et renvoyer false.
                // Envoie de la requete http
                System.Net.HttpWebRequest request = (HttpWebRequest)WebRequest.Create(this.urlText);

                // Méthode HTTP : GET
                request.Method = "GET";

                // Execution de l'action
                HttpWebResponse reponse = (HttpWebResponse)request.GetResponse();

                // Recuperation du contenu statique dans la reponse
                Stream reponseStream = reponse.GetResponseStream();

                // Recuperation du flux via un reader
                StreamReader sr = new StreamReader(reponseStream, Encoding.GetEncoding(850));
                string body = sr.ReadToEnd();
                //fermeture des flux
                sr.Close();

                reponseStream.Close();

                reponse.Close();

                // The body must be a plain number such as "2.4"; a body that does not parse is
                // treated like a connection failure.
                newversion = double.Parse(body, CultureInfo.InvariantCulture);
            }
            catch
            {
                if (type == UpdateType.MANUAL)
                {

                    StringBuilder body = new StringBuilder();
                    body.Append(appName).Append(Resources.Messages.UpdateNotConnected);

                    string body_str = body.ToString();
                    string msg_title = Resources.Messages.UpdateError;
                    
               
                    MessageBox.Show(body_str, msg_title, MessageBoxButton.OK,
                    MessageBoxImage.Hand);
                }
                return false;
            }

            // Only a strictly greater server version offers an update; an equal one is reported as
            // up to date.
            if (newversion > actualVersion)
            {
                // Shows the current version with one decimal, so 2.0 prints as "2.0" rather than
                // "2".
                string currentVersion = String.Format("{0:0.0}", actualVersion);
                string latestVersion = String.Format("{0:0.0}", newversion);

                StringBuilder msgBody = new StringBuilder();
                msgBody.Append(Resources.Messages.UpdateNewUpdateAvailable).Append("\n");      
                msgBody.Append(Resources.Messages.UpdateNewUpdateAvailable2).Append(" ").Append(appName).Append(" ").Append(newversion.ToString()).Append("\n");
                msgBody.Append(Resources.Messages.UpdateActualVersion).Append(" ").Append(appName).Append(" ").Append(currentVersion).Append("\n");      
                msgBody.Append(Resources.Messages.UpdateDownload).Append("\n");

                string msg_title = Resources.Messages.UpdateTitle;
                string msg_body = msgBody.ToString();

                MessageBoxResult res = MessageBox.Show(msg_body, msg_title, MessageBoxButton.YesNo, MessageBoxImage.Question);

                if (res == MessageBoxResult.Yes)
                {
                    // Returns true only when the user accepts and the setup process starts.
                    return GetUpdate();
                }
            }
            else
            {
                string msg_title = Resources.Messages.UpdateTitle;
                string msg_body = Resources.Messages.UpdateUpToDate;

                if (type == UpdateType.MANUAL)
                {
                    MessageBox.Show(msg_body, msg_title, MessageBoxButton.OK, MessageBoxImage.Asterisk );
                }
            }
            // Also reached when the user declines the update.
            return false;
        }

        private bool GetUpdate()
        {
            try
            {
                     // Starts the setup URL as a process; any failure to start it is reported
                     // below and returns false.
                     Process.Start(
                         new ProcessStartInfo(
                             urlSetup));

            }
            catch
            {
                StringBuilder sb_body = new StringBuilder();                
                sb_body.Append(appName).Append(Resources.Messages.UpdateCannotDownload);

                string msg_body = sb_body.ToString();
                string msg_title = Resources.Messages.UpdateError;

                MessageBox.Show(msg_body, msg_title, MessageBoxButton.OK,
                MessageBoxImage.Hand);
                return false;
            }

            return true;
        }
    }
}
