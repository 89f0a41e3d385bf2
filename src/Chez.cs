using System;
using System.Management;

namespace BRIRETO
{
    /// <summary>
    /// AutoScaleImage Registration
    /// </summary>
    /// <remarks>
    /// From the original BRIRETO.Exp
    /// This is the class used to create the registration codes and keys for this product.
    /// To use this product, insert the following code into your form load methods.
    /// <code>
    /// private AutoScaleImage.Chez CP = new AutoScaleImage.Chez(DateTime.Now.Day*DateTime.Now.Month);
    /// if (CP.VerifyRegistration(BRIRETO.Properties.Constants.ProductName, BRIRETO.Properties.Constants.CustomerName, BRIRETO.Properties.Constants.OrderID, BRIRETO.Properties.Constants.RegistrationCodes);
    /// </code>
    /// The two constants are created in the advance installer.
    /// The 'Generate Authentication Codes' button in the Product Details/Authentications section creates the constants.
    /// On another window, use the 'Verify Code' button to create keys for Activation of the product to particular users.
    /// The registration codes should be distributed with the product.
    /// Use the write status file method to determine if the product needs to be registered.
    /// CP.VerifyActivationKey(BRIRETO.Product.ProductName, BRIRETO.Properties.Constants.RegistrationCodes, txtActivationKey.Text);
    /// BRIRETO.Properties.Settings.Default.ActivationKey = txtActivationKey.Text;
    /// BRIRETO.Properties.Settings.Default.Save();
    /// </remarks>
    public sealed class Chez
    {
        /// <summary>
        /// Constructor that is not to be used
        /// </summary>
        public Chez()
        {
            throw new Exception("OCR is not registered. ");
        }

        /// <summary>
        /// Constructor that is expected to be called
        /// </summary>
        public Chez(int pZ)
        {
            try
            {
                // The same day-times-month gate, e.g. 25 December gives 25 * 12 = 300.
                if (pZ != DateTime.Now.Day * DateTime.Now.Month)
                {
                    throw new Exception("Invalid registration keys. ");
                }
            }
            catch (Exception)
            {
                throw new Exception("OCR is not registered. ");
            }
        }

        /// <summary>
        /// Returns a unique encrypted string for a computer
        /// </summary>
        public string GetComputerID()
        {
            try
            {
                //get the computer hardware details
                string lCID = "";
                string str1;
                string str2;
                str1 = GetInfo1();
                str2 = GetInfo2();
                // Only one of the two sources needs to be non-empty.
                if (str1.Trim().Length == 0 && str2.Trim().Length == 0)
                {
                    throw new Exception("Unable to generate ComputerID, contact support");
                }
                // Only the character-code sum of the combined text reaches the result, so swapping
                // the two parts gives the same ID.
                lCID = NormalizeID(str1 + str2);
                return lCID;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Normalize the variable length ID to an eight digit number
        /// </summary>
        private string NormalizeID(string pID)
        {
            try
            {
                AS.Encrypt(pID).ToUpper().Trim();
                Int32 lTargetID = 90900000;
                // lSum is greater than zero here, because GetComputerID throws before this call
                // when both sources are blank.
                Int32 lSum = GetASCIICount(pID);
                Int32 lTest = lSum;
                Int32 lMultipler = 1;
                // After k steps lTest = S * (1 + k(k+1)/2), stopping at the largest value not
                // above 90900000. With S = 1000 the result is 1000 * (1 + 90525) = 90526000. If S
                // already exceeds the target, S is returned unchanged.
                while (lTest < lTargetID)
                {
                    if (lTest + lSum * lMultipler > lTargetID)
                    {
                        break;
                    }
                    lTest = lTest + lSum * lMultipler;
                    lMultipler = lMultipler + 1;
                }
                // This becomes the customer name in VerifyActivationKey, so changing the target or
                // the step changes every activation key.
                return lTest.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Get the Hard Disk Serial Number
        /// </summary>
        private string GetInfo1()
        {
            //change the drive letter to the drive that has all the executables
            string lDrive = "C";

            // The volume serial is always read from drive C.
            string hddId = string.Format(@"Win32_LogicalDisk.DeviceID=""{0}:""", lDrive);
            try
            {
                ManagementObject hddEngine = new ManagementObject(hddId);
                PropertyData pd = hddEngine.Properties["VolumeSerialNumber"];
                // A null Value throws, and the catch returns "".
                return pd.Value.ToString().Trim();
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Get the Processor ID
        /// </summary>
        private string GetInfo2()
        {
            try
            {
                string lCPUInfo = "";
                ManagementObjectSearcher driveQuery = new ManagementObjectSearcher("SELECT Name, ProcessorId FROM  Win32_Processor");
                ManagementObjectCollection driveCollection = driveQuery.Get();
                foreach (ManagementObject drive in driveCollection)
                {
                    // IDs of several processors are joined in enumeration order. A single null
                    // ProcessorId discards them all and returns "".
                    lCPUInfo = lCPUInfo + drive.Properties["ProcessorId"].Value.ToString().Trim();
                }
                return lCPUInfo;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the integer sum of the ascii values
        /// </summary>
        private Int32 GetASCIICount(string lList)
        {
            try
            {
                Int32 lLength = lList.Length;
                Int32 lSum = 0;
                for (Int32 lRun = 0; lRun < lLength; lRun++)
                {
                    char lCh = System.Convert.ToChar(lList.Substring(lRun, 1));
                    lSum = lSum + System.Convert.ToInt32(lCh);
                }
                return lSum;
            }
            catch (Exception)
            {
                // A null string gives 0.
                return 0;
            }
        }

        /// <summary>
        /// Verifies registration codes
        /// </summary>
        /// <param name="pProductName">a constant id in advance installer/Customization</param>
        /// <param name="pCustomerName">a constant id in advance installer/Customization</param>
        /// <param name="pOrderID">a constant id in advance installer/Customization</param>
        /// <param name="pRegistrationCodes">the 19 digit code, xxxx-XXXXXXXXXXXX-XXXX</param>
        /// <returns></returns>
        public bool VerifyRegistration(string pProductName, string pCustomerName, string pOrderID, string pRegistrationCodes)
        {
            try
            {
                // A new AutoScaleImage is built on each call, so no result from an earlier call is
                // reused.
                AS = new AutoScaleImage(DateTime.Now.Day * DateTime.Now.Month);
                AS.ProductName = pProductName;
                AS.CustomerName = pCustomerName;
                AS.OrderID = pOrderID;
                AS.RegistrationCodes = pRegistrationCodes;
                mRegistered = AS.Verify();
                return mRegistered;
            }
            catch (Exception)
            {
                mRegistered = false;
                return false;
            }
        }

        /// <summary>
        /// Verifies the activation key
        /// </summary>
        /// <param name="pProductName"></param>
        /// <param name="pRegistrationCodes"></param>
        /// <param name="pActivationKey"></param>
        /// <returns></returns>
        public bool VerifyActivationKey(string pProductName, string pRegistrationCodes, string pActivationKey)
        {
            try
            {
                string lComputerID = GetComputerID();
                if (lComputerID.Trim().Length == 0)
                {
                    return false;
                }
                AS = new AutoScaleImage(DateTime.Now.Day * DateTime.Now.Month);
                AS.ProductName = pProductName;
                // The computer ID fills the customer slot and the registration codes fill the
                // order slot, so an activation key is accepted only on this machine with these
                // codes.
                AS.CustomerName = lComputerID;
                AS.OrderID = pRegistrationCodes;
                AS.RegistrationCodes = pActivationKey;
                mRegistered = AS.Verify();
                return mRegistered;
            }
            catch (Exception)
            {
                mRegistered = false;
                return false;
            }
        }

        public bool Registered
        {
            get
            {
                return mRegistered;
            }
        }

        public bool Activated
        {
            get
            {
                return mActivated;
            }
        }
        #region Implementation
        bool mRegistered = false;
        bool mActivated = false;
        /// <summary>
        /// This initializer runs before every constructor body, including the parameterless one,
        /// and itself applies today's day-times-month gate.
        /// </summary>
        AutoScaleImage AS = new AutoScaleImage(DateTime.Now.Day * DateTime.Now.Month);
        #endregion Implementation
    }
}
