/*
 * Provides Triple DES string encryption, registration-key generation and checking, an install date
 * read from the registry, and helpers that open web pages or check for a newer version. The cipher
 * key is the assembly's major version plus fixed text, cut or padded to the key size by GetKey,
 * and is used with a fixed IV. EncryptString and DecryptString therefore only reverse each other
 * within the same major version. CalculateRegistrationKey encrypts an email and sums its bytes in
 * groups. IsRegistrationKeyValid and IsRegistered compare a stored key against that result.
 */
namespace telbeRex
{
    using System;
	using System.Windows.Forms;
    using System.Text;
    using System.Security.Cryptography;
    using System.IO;
    using Microsoft.Win32;
    using System.Reflection;
    using System.Diagnostics;

    class WebsiteHelper {
        //The IV is used to encrypt the first block of text so that any repetitive
        //patterns are disrupted (http://en.wikipedia.org/wiki/Initialization_vector)
        //You can make any decisions about IV here, but make sure the values you
        //use on sending computer are mirrored on the receiving computer
        //e.g. you can't have a 100 byte key length on sender and a 200 byte key
        //length on the receiver.
        private byte[] byteIVVector;
        /// <summary>
        /// Prefixed with the major version, so a new major version changes every encrypted value
        /// and registration key.
        /// </summary>
        private string key;
        /// <summary>
        /// One provider, reused for every encryptor and decryptor.
        /// </summary>
        private TripleDESCryptoServiceProvider crypto;
        /// <summary>
        /// Such as v2; also the registry value name that GetInstalledDate reads.
        /// </summary>
        private string version;
        internal WebsiteHelper() {
            // Eight bytes, matching the Triple DES block size; encryption and decryption must use
            // the same IV.
            byteIVVector = new Byte[] {171, 14, 160, 38, 14, 81, 18, 116};
            
            Assembly assy = Assembly.GetExecutingAssembly();
            version = "v" + assy.GetName().Version.Major.ToString();
            key = version + "PLACEHOLDER_SECRET_KEY";

            crypto = new TripleDESCryptoServiceProvider();
        }
        
        private byte[] GetKey() {
            //Ensure the key we use fits the crypto's correct key size
            int keySize = crypto.KeySize / 8;
            string desKey;

            // KeySize is in bits, so a 192-bit key needs 24 characters. A longer key is cut to 24
            // characters and a shorter one is padded with asterisks.
            if (keySize <= key.Length) {
                desKey = key.Substring(0, keySize);
            }
            else {
                //we need to pad
                desKey = key.PadRight(keySize, '*');
            }
            
            // ASCII gives one byte per character, so the byte count equals the key size.
            ASCIIEncoding encode = new ASCIIEncoding();
            return (encode.GetBytes(desKey));
        }

        //EncryptString encrypts a string using the supplied key.
        //Note that the sending and receiving computers must share private key for this
        //to work, because the encrypted data can be decrypted only using key known
        //by both computers.  The encription is done using Triple DES.
        internal string EncryptString(string stringToEncrypt) {
            // Input is ASCII-encoded, so non-ASCII characters become '?' and do not round-trip.
            ASCIIEncoding encode = new ASCIIEncoding();
            byte[] byteToEncrypt = encode.GetBytes(stringToEncrypt);
            
            ICryptoTransform desEncrypt = crypto.CreateEncryptor(GetKey(), byteIVVector);
            MemoryStream outStream = new MemoryStream();
            CryptoStream encryptedOut = new CryptoStream(outStream, desEncrypt, CryptoStreamMode.Write);
            
            encryptedOut.Write(byteToEncrypt, 0, byteToEncrypt.Length);
            // Writes the padded last block; without it the output is short and cannot be
            // decrypted.
            encryptedOut.FlushFinalBlock();
            
            // The output length is a multiple of 8, so 10 input bytes give 16.
            byte[] encryptedStringInBytes = outStream.ToArray();
            string encryptedString = Convert.ToBase64String(encryptedStringInBytes);

            encryptedOut.Close();

            return encryptedString;
        }

        //DecryptString acts in the espact way as EncryptString, except that it decodes it.
        internal string DecryptString(string encryptedString) {
            ASCIIEncoding encode = new ASCIIEncoding();
            ICryptoTransform desDecrypt = crypto.CreateDecryptor(GetKey(), byteIVVector);
            // Throws FormatException when the input is not valid Base64.
            byte[] dataBytes = Convert.FromBase64String(encryptedString);

            MemoryStream encryptedStream = new MemoryStream(dataBytes, 0, dataBytes.Length);
            
            CryptoStream decryptedIn = new CryptoStream(encryptedStream, desDecrypt, CryptoStreamMode.Read);
            // The reader's default encoding agrees with the ASCII bytes produced by EncryptString.
            StreamReader reader = new StreamReader(decryptedIn);
            
            string decryptedString = reader.ReadToEnd();
            
            reader.Close();
            return decryptedString;
        }

        /// <summary>
        /// Produces one dash-separated group for every 4 bytes of the encrypted email, each group
        /// the decimal sum of those bytes.
        /// </summary>
        internal string CalculateRegistrationKey(string email) {
            string encEmail = EncryptString(email);
            byte[] bEmail = Convert.FromBase64String(encEmail);
            int bytesCount = bEmail.Length;
            int chars = 4;

            int rem;
            // number should be a multiple of chars, remainder could be 1, 2 or 3, reason for rem
            int iterations = Math.DivRem(bytesCount, chars, out rem);

            string registrationKey = "";
            for (int i = 0; i < iterations; ++i) {
                if (i > 0) {
                    registrationKey += "-";
                }
                int j = i * chars;
                int l = j + chars;
                int total = 0;
                // Each sum lies between 0 and 1020.
                for (int k = j; k < l; ++k) {
                    total += bEmail[k];
                }
                registrationKey += total.ToString();
            }

            return registrationKey;
        }

        internal bool IsRegistrationKeyValid(string email, string registrationKey) {
            
            // The comparison is exact. The email is encrypted as given, so a difference in case or
            // spacing gives a different key.
            if (registrationKey == CalculateRegistrationKey(email)) {
                return true;
            }

            return false;
        }

        internal DateTime GetInstalledDate() {
            // Opens this key under the local machine hive, creating it when it is missing.
            RegistryKey key = Registry.LocalMachine.CreateSubKey("Software\\rerolpi");
            // The value holds raw cipher bytes; re-encoding them as Base64 lets DecryptString
            // reverse them.
            byte[] ad = (byte[]) key.GetValue(version);
            if (ad != null) {
                string encryptedDate = Convert.ToBase64String(ad);
                string date = DecryptString(encryptedDate);
                // Parses with the current culture; when no value is stored, DateTime.MinValue is
                // returned instead.
                DateTime installedDate = Convert.ToDateTime(date);
                return installedDate;
            }

            return DateTime.MinValue;
        }

        internal bool IsRegistered() {
            string email = Properties.Settings.Default.email.ToString();
            string key = Properties.Settings.Default.key.ToString();

            // An empty email or key means unregistered, and no key is computed.
            if (Properties.Settings.Default.email.ToString() == "" ||
                Properties.Settings.Default.key.ToString() == "") {
                return false;
            }

            string localKey = Properties.Settings.Default.key.ToString();
            string generatedKey = CalculateRegistrationKey(Properties.Settings.Default.email.ToString());

            // Uses the same exact comparison as IsRegistrationKeyValid, but against the saved
            // settings.
            if (localKey == generatedKey) {
                return true;
            }

            return false;
        }

        internal static void GoToMainPage() {
            GotoPage("http://www.music-browser.example");
        }

        internal static void GoToPurchasePage() {
            GotoPage("http://www.music-browser.example/purchase.html");
        }

        internal static void GoToHelpPage() {
            GotoPage("http://www.music-browser.example/support.html");
        }

        /// <summary>
        /// Opens the URL through the shell's default handler; any failure is ignored, so callers
        /// get no signal.
        /// </summary>
        internal static void GotoPage(string url) {
			try {
                Process.Start(url);
			} catch (Exception) {
			}
		}

        internal static void GoToVersionPage() {
            GotoPage("http://www.music-browser.example/version_hist.html");
        }

        internal static bool IsNewerVersionAvailable(ref bool connectOk) {
            Assembly assy = Assembly.GetExecutingAssembly();
            // Recomputed here because the method is static and cannot use the instance field.
            string version = "v" + assy.GetName().Version.Major.ToString();
            bool returnValue = false;

            try {
                string url = "http://www.music-browser.example/" + version + "/latestVersion.inf";
                System.Net.Cache.RequestCachePolicy cachePolicy;
                // Forces a fresh download instead of a cached copy.
                cachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.BypassCache);
                System.Net.WebRequest wr; 
                wr = System.Net.WebRequest.Create(url);
                wr.Proxy = System.Net.WebRequest.DefaultWebProxy;
                wr.CachePolicy = cachePolicy;

                System.Net.HttpWebResponse res = (System.Net.HttpWebResponse)wr.GetResponse();
                Stream resStr = res.GetResponseStream();
                StreamReader resStrReader = new StreamReader(resStr);
                // Only the first line is compared, as text, against the full four-part version
                // such as 1.2.0.0. Any difference reports true, including an older version on the
                // server or an empty file, where ReadLine returns null.
                string latestVersion = resStrReader.ReadLine();
                if (assy.GetName().Version.ToString() != latestVersion) {
                    returnValue = true;
                }
                resStr.Close();
            }
            catch (Exception) {
                returnValue = false;
                // Only ever set to false, and only on failure, so callers must set it to true
                // before calling.
                connectOk = false;
            }

            return returnValue;
        }
    }
}
