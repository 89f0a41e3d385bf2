using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;

namespace BRIRETO
{
    /// <summary>
    /// Client software registration
    /// </summary>
    /// <remarks>
    /// From the original BRIRETO.Exp
    /// Class for software registration is a combination of three classes in BRIRETO.Custom.
    /// This class is use in the software to verify the product is registered.
    /// </remarks>
    public sealed class AutoScaleImage
    {
        /// <summary>
        /// Exception class for Software Registration
        /// </summary>
        public class GF_RegistrationException : ApplicationException
        {
            public GF_RegistrationException(string message)
                : base(message)
            { }
        }
        /// <summary>
        /// Exception handling if the wrong constructor is used
        /// </summary>
        public AutoScaleImage()
        {
            // An instance built this way always throws, so instances come only from the Int32
            // constructor.
            throw new GF_RegistrationException("OCR is not registered. ");
        }
        /// <summary>
        /// Constructor to be used with a need for a verifying value and exception handling
        /// </summary>
        public AutoScaleImage(Int32 pZ)
        {
            try
            {
                // The gate value is the local day times the month, e.g. 7 February gives 7 * 2 =
                // 14. The caller must compute it on the same day, so a call made across midnight
                // fails.
                if (pZ != DateTime.Now.Day * DateTime.Now.Month)
                {
                    throw new GF_RegistrationException("Invalid registration keys. ");
                }
                // INVALID starts true and is cleared only here.
                INVALID = false;
            }
            catch (Exception)
            {
                // Every failure in this constructor, including the mismatch above, reaches the
                // caller as this one message.
                throw new GF_RegistrationException("OCR is not registered. ");
            }
        }
        /// <summary>
        /// Returns true if the codes are already verified
        /// </summary>
        public bool QuickVerify()
        {
            try
            {
                if (INVALID)
                {
                    throw new Exception("This product is not registered. ");
                }
                // A customer name equal to "Demo", ignoring case and edge spaces, is reported
                // unregistered even when mRegistered is true. A null name throws and the catch
                // returns false.
                if (mCustomerName.ToUpper().Trim() == mDemoName.ToUpper().Trim())
                {
                    return false;
                }
                // A cached success skips the hashing. Only Verify sets mRegistered.
                if (mRegistered) return true;
                return Verify();
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// verifies the registration codes given a product name, customer, and order id
        /// </summary>
        public bool Verify()
        {
            try
            {
                if (INVALID)
                {
                    throw new Exception("This product is not registered. ");
                }
                string lSOCR = "StandardOCR";
                string lBarOCR = "StandardBar";
                string lCom = "CombinationOCR";
                string lDemo = "Demo";
                string lSalt = "";
                string lHash = "";
                Int32 lSum = 0;
                //clean
                string lPName = mProductName.ToUpper().Trim();
                string lCName = mCustomerName.ToUpper().Trim();
                string lOID = mOrderID.ToUpper().Trim();
                string lRC = mRegistrationCodes;
                //reset
                mRegistered = false;
                // mRegistered is cleared just above and the product ID is set to 999 here, before
                // any check. A rejected or throwing verification therefore never leaves an earlier
                // success or product ID behind.
                mProductID = 999;
                // Names are compared upper-cased and trimmed. The four accepted names map to IDs 0
                // to 3, which pick the salt. Any other name throws, and the outer catch returns
                // false.
                if (lPName == lSOCR.ToUpper().Trim())
                {
                    mProductID = 0;
                }
                else if (lPName == lBarOCR.ToUpper().Trim())
                {
                    mProductID = 1;
                }
                else if (lPName == lCom.ToUpper().Trim())
                {
                    mProductID = 2;
                }
                else if (lPName == lDemo.ToUpper().Trim())
                {
                    mProductID = 3;
                }
                else
                {
                    throw new GF_RegistrationException("Invalid product name. ");
                }
                //Step 1. Combine salt with customer and order id and encrypt
                lSalt = GetSalt(mProductID);
                // The reference hash ends with mTargetPhrase. The code hash below ends with the
                // twelve code digits instead, so both sides must agree on salt, customer and
                // order.
                lHash = HashString(lSalt + lCName + lOID + mTargetPhrase);
                // SHA1 gives 20 bytes, which become 28 Base64 characters; lSum adds their
                // character codes.
                lSum = GetASCIICount(lHash);
                //Step 2. decode the 'validation code' the '-' in the registration codes
                if (lRC.Length != 19)
                {
                    return false;
                }
                else if (lRC.Substring(4, 1) != "-" || lRC.Substring(9, 1) != "-" || lRC.Substring(14, 1) != "-")
                {
                    return false;
                }
                else
                {
                    string lValidation = lRC.Replace("-", "");
                    // An extra dash elsewhere, or whitespace at either end, leaves fewer than 16
                    // characters and is rejected.
                    if (lValidation.Trim().Length != 16)
                    {
                        return false;
                    }
                    // The first group must parse as a number divisible by 13, e.g. 0026 or 1300.
                    // Non-numeric text throws, and the outer catch returns false.
                    Int32 lDivis = Convert.ToInt32(lValidation.Substring(0, 4));
                    if (lDivis % 13 != 0)
                    {
                        return false;
                    }
                    // The remaining twelve characters stand in for mTargetPhrase in the second
                    // hash.
                    lValidation = lValidation.Substring(4, 12);
                    //step 3. clean 'validation code' and combine with salt, customer and order id and encrypt
                    string lHash1 = HashString(lSalt + lCName + lOID + lValidation);
                    // GetNumberCount adds the digit values, so a non-digit here throws and gives
                    // false. If the digits sum to 54, the Base64 character sum of lHash1 must be
                    // exactly lSum - 54.
                    Int32 lSum1 = GetASCIICount(lHash1) + GetNumberCount(lValidation);
                    //step 4. Check both sums and first digit of first and second hash
                    if (lSum1 == lSum && lHash1.Substring(0, 1) == lHash.Substring(0, 1))
                    {
                        mRegistered = true;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception, including a null field, becomes false instead of propagating.
                return false;
            }
        }

        /// <summary>
        /// Creates a string one way hash
        /// </summary>
        private string HashString(string lString)
        {
            byte[] lHashValue;
            byte[] lMessage = System.Text.Encoding.UTF8.GetBytes(lString);
            // One hash object per instance is reused for every call.
            lHashValue = mHash.ComputeHash(lMessage);
            return System.Convert.ToBase64String(lHashValue);
        }
        /// <summary>
        /// Returns the salt value for a given salt instance
        /// </summary>
        private string GetSalt(Int32 pID)
        {
            // IDs 0 to 3 select their own salt, and any other ID falls back to mSalt0.
            if (pID == 0)
            {
                return mSalt0;
            }
            if (pID == 1)
            {
                return mSalt1;
            }
            if (pID == 2)
            {
                return mSalt2;
            }
            if (pID == 3)
            {
                return mSalt3;
            }
            return mSalt0;
        }
        /// <summary>
        /// Returns a random character list;
        /// </summary>
        private string GetRandomList(Int32 pLength)
        {
            string lList = "";
            for (Int32 lRun = 0; lRun < pLength; lRun++)
            {
                lList = lList + GetRandomDigit();
            }
            return lList;
        }
        /// <summary>
        /// Returns a random integer
        /// </summary>
        private string GetRandomDigit()
        {
            byte[] lNum = new byte[1];
            mRandomGenerator.GetBytes(lNum);
            Int32 lNumber = Convert.ToInt32(lNum[0]);
            return (lNumber % 10).ToString();
        }
        /// <summary>
        /// Returns the integer sum of the ascii values
        /// </summary>
        private Int32 GetASCIICount(string lList)
        {
            // This sums UTF-16 code units, e.g. "AB" gives 65 + 66 = 131. A null string throws.
            Int32 lLength = lList.Length;
            Int32 lSum = 0;
            for (Int32 lRun = 0; lRun < lLength; lRun++)
            {
                char lCh = System.Convert.ToChar(lList.Substring(lRun, 1));
                lSum = lSum + System.Convert.ToInt32(lCh);
            }
            return lSum;
        }
        /// <summary>
        /// Returns the integer sum of the ascii values
        /// </summary>
        private Int32 GetNumberCount(string lList)
        {
            // Each character must be a decimal digit, e.g. "1203" gives 6. Anything else throws.
            Int32 lLength = lList.Length;
            Int32 lSum = 0;
            Int32 seg = 0;
            for (Int32 lRun = 0; lRun < lLength; lRun++)
            {
                seg = Convert.ToInt32(lList.Substring(lRun, 1));
                lSum = lSum + seg;

            }
            return lSum;
        }
        /// <summary>
        /// Returns the encrypted values of a plaintext
        /// </summary>
        public string Encrypt(string plainText)
        {
            // Decrypt must use the same five values byte for byte, or its output will not match
            // the plaintext.
            string passPhrase = "<PASS_PHRASE>";        // can be any string
            string saltValue = "<SALT_VALUE>";        // can be any string
            string hashAlgorithm = "SHA1";             // can be "MD5"
            Int32 passwordIterations = 2;            // can be any number
            // This string must be 16 ASCII bytes to match the 128-bit default block size of
            // RijndaelManaged.
            string initVector = "<INIT_VECTOR_16>";    // must be 16 bytes
            // This is divided by 8 to give a 32-byte key.
            Int32 keySize = 256;                // can be 192 or 128
            //verified
            if (INVALID)
            {
                throw new Exception("This product is not registered. ");
            }
            // convert strings into byte arrays.
            // let us assume that strings only contain ASCII codes.
            // if strings include Unicode characters, use Unicode, UTF7,
            // or UTF8 encoding.
            byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);

            // Convert our plaintext into a byte array.
            // Let us assume that plaintext contains UTF8-encoded characters.
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

            // First, we must create a password, from which the key will be derived.
            // This password will be generated from the specified passphrase and
            // salt value. The password will be created using the specified hash
            // algorithm. Password creation can be done in several iterations.
            PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, saltValueBytes, hashAlgorithm, passwordIterations);

            // Use the password to generate pseudo-random bytes for the encryption
            // key. Specify the size of the key in bytes (instead of bits).
            byte[] keyBytes = password.GetBytes(keySize / 8);

            // Create uninitialized Rijndael encryption object.
            RijndaelManaged symmetricKey = new RijndaelManaged();

            // It is reasonable to set encryption mode to Cipher Block Chaining
            // (CBC). Use default options for other symmetric key parameters.
            symmetricKey.Mode = CipherMode.CBC;

            // Generate encryptor from the existing key bytes and initialization
            // vector. Key size will be defined based on the number of the key
            // bytes.
            ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);

            // Define memory stream which will be used to hold encrypted data.
            MemoryStream memoryStream = new MemoryStream();

            // Define cryptographic stream (always use Write mode for encryption).
            CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
            // Start encrypting.
            cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);

            // Finish encrypting.
            cryptoStream.FlushFinalBlock();

            // Convert our encrypted data from a memory stream into a byte array.
            byte[] cipherTextBytes = memoryStream.ToArray();

            // Close both streams.
            memoryStream.Close();
            // The ciphertext is copied out by ToArray after FlushFinalBlock, so closing the memory
            // stream first loses nothing.
            cryptoStream.Close();

            // Convert encrypted data into a base64-encoded string.
            string cipherText = Convert.ToBase64String(cipherTextBytes);

            // Return encrypted string.
            return cipherText;
        }
        /// <summary>
        /// Returns a plain text given the encryption
        /// </summary>
        public string Decrypt(string cipherText)
        {
            string passPhrase = "<PASS_PHRASE>";        // can be any string
            string saltValue = "<SALT_VALUE>";        // can be any string
            string hashAlgorithm = "SHA1";             // can be "MD5"
            Int32 passwordIterations = 2;            // can be any number
            string initVector = "<INIT_VECTOR_16>";    // must be 16 bytes
            Int32 keySize = 256;                // can be 192 or 128
            //verified
            if (INVALID)
            {
                throw new Exception("This product is not registered. ");
            }
            // Convert strings defining encryption key characteristics into byte
            // arrays. Let us assume that strings only contain ASCII codes.
            // If strings include Unicode characters, use Unicode, UTF7, or UTF8
            // encoding.
            byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            // Text that is not valid Base64 makes the next conversion throw FormatException, which
            // this method does not catch.
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);

            // Convert our ciphertext into a byte array.
            byte[] cipherTextBytes = Convert.FromBase64String(cipherText);

            // First, we must create a password, from which the key will be 
            // derived. This password will be generated from the specified 
            // passphrase and salt value. The password will be created using
            // the specified hash algorithm. Password creation can be done in
            // several iterations.
            PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, saltValueBytes, hashAlgorithm, passwordIterations);

            // Use the password to generate pseudo-random bytes for the encryption
            // key. Specify the size of the key in bytes (instead of bits).
            byte[] keyBytes = password.GetBytes(keySize / 8);

            // Create uninitialized Rijndael encryption object.
            RijndaelManaged symmetricKey = new RijndaelManaged();

            // It is reasonable to set encryption mode to Cipher Block Chaining
            // (CBC). Use default options for other symmetric key parameters.
            symmetricKey.Mode = CipherMode.CBC;

            // Generate decryptor from the existing key bytes and initialization 
            // vector. Key size will be defined based on the number of the key
            // bytes.
            ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);

            // Define memory stream which will be used to hold encrypted data.
            MemoryStream memoryStream = new MemoryStream(cipherTextBytes);

            // Define cryptographic stream (always use Read mode for encryption).
            CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);

            // Since at this point we don't know what the size of decrypted data
            // will be, allocate the buffer long enough to hold ciphertext;
            // plaintext is never longer than ciphertext.
            byte[] plainTextBytes = new byte[cipherTextBytes.Length];

            // Start decrypting.
            Int32 decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);

            // Close both streams.
            memoryStream.Close();
            cryptoStream.Close();

            // Convert decrypted data into a string. 
            // Let us assume that the original plaintext string was UTF8-encoded.
            string plainText = Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);

            // Return decrypted string.   
            return plainText;
        }
        /// <summary>
        /// Verifification Status
        /// </summary>
        public bool Registered
        {
            get
            {
                return mRegistered;
            }
        }
        /// <summary>
        /// Product Name
        /// </summary>
        public string ProductName
        {
            get
            {
                return mProductName;
            }
            set
            {
                // Verify reads this upper-cased and trimmed, so "standardocr " matches.
                mProductName = value;
            }
        }
        /// <summary>
        /// Product ID
        /// </summary>
        public Int32 ProductID
        {
            get
            {
                return mProductID;
            }
            set
            {
                // Verify overwrites the product ID from ProductName, so a value set here lasts
                // only until the next Verify.
                mProductID = value;
            }
        }
        /// <summary>
        /// Customer Name
        /// </summary>
        public string CustomerName
        {
            get
            {
                return mCustomerName;
            }
            set
            {
                // "Demo" here makes QuickVerify return false.
                mCustomerName = value;
            }
        }
        /// <summary>
        /// Order ID
        /// </summary>
        public string OrderID
        {
            get
            {
                return mOrderID;
            }
            set
            {
                mOrderID = value;
            }
        }
        /// <summary>
        /// Registration Codes
        /// </summary>
        public string RegistrationCodes
        {
            get
            {
                return mRegistrationCodes;
            }
            set
            {
                // Unlike the other fields, Verify uses this text exactly as given, with no
                // trimming or case change.
                mRegistrationCodes = value;
            }
        }
        /// <summary>
        /// Activation Key
        /// </summary>
        public string ActivationKey
        {
            get
            {
                return mActivationKey;
            }
            set
            {
                mActivationKey = value;
            }
        }
        #region Implementation
        /// <summary>
        /// A fresh instance has every text field set to "Demo". Its Verify maps to ID 3 and then
        /// fails, because "Demo" is not 19 characters long.
        /// </summary>
        bool mRegistered = false;
        private string mSalt0 = "<SALT_0>";
        private string mSalt1 = "<SALT_1>";
        private string mSalt2 = "<SALT_2>";
        private string mSalt3 = "<SALT_3>";
        private string mTargetPhrase = "<TARGET_PHRASE>";
        RNGCryptoServiceProvider mRandomGenerator = new RNGCryptoServiceProvider();
        HashAlgorithm mHash = new SHA1CryptoServiceProvider();
        private Int32 mProductID = 999;
        private string mDemoName = "Demo";
        private string mProductName = "Demo";
        private string mCustomerName = "Demo";
        private string mOrderID = "Demo";
        private string mRegistrationCodes = "Demo";
        private string mActivationKey = "Demo";
        private bool INVALID = true;
        #endregion Implementation
    }
}
