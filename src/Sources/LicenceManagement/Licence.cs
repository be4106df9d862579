using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using IRManager.Configuration;

namespace IRManager.Sources.LicenceManagement
{
    /// <summary>
    /// The user's licence, saved in IRManager.lic in the program's folder. It is activated only by
    /// the activation number that the publisher derives from its licence number and this machine's
    /// installation number.
    /// </summary>
    public class Licence
    {
        private const string LICENCE_FILE_NAME = "IRManager.lic";

        private const string ACTIVATION_URL = "http://licences.example/soft/irmanager/activation";

        /// <summary>
        /// Reply of activation_internet when the licence server cannot be reached
        /// </summary>
        private const string SERVER_UNREACHABLE = "Error 105";

        private static readonly byte[] _activationKey = Encoding.ASCII.GetBytes("7c1e94b0d25f4a3e8b6f0d9a2c47e815");

        private string _lastName;
        private string _firstName;
        private string _licenceNumber;
        private string _installationNumber;
        private long _activationNumber;

        public string LastName
        {
            get { return _lastName; }
            set { _lastName = value; }
        }

        public string FirstName
        {
            get { return _firstName; }
            set { _firstName = value; }
        }

        public string LicenceNumber
        {
            get { return _licenceNumber; }
            set { _licenceNumber = value; }
        }

        public string InstallationNumber
        {
            get { return _installationNumber; }
            set { _installationNumber = value; }
        }

        public long ActivationNumber
        {
            get { return _activationNumber; }
            set { _activationNumber = value; }
        }

        /// <summary>
        /// The licence saved on this installation, or null when none was saved
        /// </summary>
        public static Licence Get()
        {
            if (!File.Exists(GetPath()))
            {
                return null;
            }
            using (FileStream stream = File.OpenRead(GetPath()))
            {
                return (Licence)new XmlSerializer(typeof(Licence)).Deserialize(stream);
            }
        }

        public void Save()
        {
            using (FileStream stream = File.Create(GetPath()))
            {
                new XmlSerializer(typeof(Licence)).Serialize(stream, this);
            }
        }

        /// <summary>
        /// Digits drawn from this machine's name, the same on every call, short enough for an Int64
        /// </summary>
        public static string GetInstallationNumber()
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName));
                ulong number = 0;
                for (int i = 0; i < 6; i++)
                {
                    number = (number << 8) | hash[i];
                }
                return number.ToString();
            }
        }

        /// <summary>
        /// True only when ActivationNumber is the keyed hash of LicenceNumber and this machine's
        /// installation number, so a licence saved on another machine is refused.
        /// </summary>
        public bool IsLicenceActivated()
        {
            if (string.IsNullOrEmpty(_licenceNumber))
            {
                return false;
            }
            using (HMACSHA256 hmac = new HMACSHA256(_activationKey))
            {
                byte[] hash = hmac.ComputeHash(Encoding.UTF8.GetBytes(_licenceNumber + "|" + GetInstallationNumber()));
                return _activationNumber == (BitConverter.ToInt64(hash, 0) & long.MaxValue);
            }
        }

        /// <summary>
        /// Asks the publisher's licence server for the activation number of this licence and
        /// installation. Returns the body of its reply, an activation number or "Error 101" to
        /// "Error 105", and "Error 105" when the server cannot be reached.
        /// </summary>
        public string activation_internet()
        {
            string form = "lastName=" + Uri.EscapeDataString(_lastName ?? "")
                + "&firstName=" + Uri.EscapeDataString(_firstName ?? "")
                + "&licenceNumber=" + Uri.EscapeDataString(_licenceNumber ?? "")
                + "&installationNumber=" + Uri.EscapeDataString(_installationNumber ?? "");
            byte[] body = Encoding.UTF8.GetBytes(form);
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ACTIVATION_URL);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = body.Length;
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(body, 0, body.Length);
                }
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (WebException)
            {
                return SERVER_UNREACHABLE;
            }
        }

        private static string GetPath()
        {
            return Path.Combine(Constants.DIRECTORY_PATH, LICENCE_FILE_NAME);
        }
    }
}
