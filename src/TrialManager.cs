/*
 * Runs a day-limited trial tied to the machine. The serial number combines a hash of the machine's
 * registry product id with its creation time and is stored with an activation code as one
 * comma-separated "token" value under SOFTWARE\<company> in HKLM. The constructor loads or creates
 * that token, writes it back and derives a state, which the properties then expose.
 * ActivationSuccess replaces the code, recomputes the state and saves again.
 */
using System;
using Microsoft.Win32;

namespace _52Pickup
{
    class TrialManager
    {
        /// <summary>
        /// Machine-specific value whose hash forms the first eight hex characters of each serial
        /// number.
        /// </summary>
        private const string UNIQUE_REG_KEY = @"HKEY_LOCAL_MACHINE\SOFTWARE\MICROSOFT\WINDOWS\CurrentVersion";
        private const string UNIQUE_REG_NAME = "Productid";

        public enum States { TRYING, EXPIRED, REGISTERED, BAD_SN };
        private States state;
        private string[] regStringFields;
        private DateTime snTime;  // The time encoded in the sn;
        private int allottedDays;
        private string registryCompanyName;

        public TrialManager(int p_days, string p_registryCompanyName)
        {
            allottedDays = p_days;
            registryCompanyName = p_registryCompanyName;
            // snTime must be set before DetermineStatus, which compares it with now. Saving right
            // after creation makes later runs reuse the same start time.
            regStringFields = GetRegString();  // get SN;ActCode, create SN if none exists
            snTime = GetTimeFromSN(regStringFields[0]); // Get time encoded in the SN
            SaveRegString();  // Save SN and ActCode
            state = DetermineStatus();  // Determine state (trying, expired, registered, etc)
        }

        /// <summary>
        /// Characters after the first eight hold the creation time's ToBinary value XORed with a
        /// fixed constant, in hex; XORing again restores it.
        /// </summary>
        private DateTime GetTimeFromSN(string p_sn)
        {
            return (DateTime.FromBinary( ( Convert.ToInt64(p_sn.Substring(8), 16) ^ 19701204)));
        }

        private void SaveRegString()
        {
            // Stored as "sn,code"; GetRegString splits on the first comma only.
            string val = regStringFields[0] + "," + regStringFields[1];

            RegistryKey parent = Registry.LocalMachine.OpenSubKey("SOFTWARE", true);
            RegistryKey key1 = parent.CreateSubKey(registryCompanyName);
            key1.SetValue("token", val);

            parent.Close();
            key1.Close();
        }

        private States DetermineStatus()
        {
            // The serial check comes first, so a serial from another machine gives BAD_SN even
            // when the code matches.
            if (!SerialNumberIsValid(regStringFields[0]))
            {
                return States.BAD_SN;
            }
            
            if (ActivationCodeIsValid(regStringFields[1], regStringFields[0])) 
            {
                return States.REGISTERED;
            }

            // Reached only when unregistered; elapsed days are fractional here.
            if (DateTime.Now.Subtract(snTime).TotalDays > allottedDays)
            {
                return States.EXPIRED;
            }

            return States.TRYING;
        }

        public string activationCode
        {
            get { return regStringFields[1]; }
        }

        public string fut
        {
            get { return regStringFields[0]; }
        }

        public States status
        {
            get { return state; }
        }

        public int unitsRemaining
        {
            // Truncates elapsed days: with 30 allotted and 12.7 elapsed, 30 - 12 = 18. The result
            // goes negative after expiry.
            get { return (allottedDays - (int)DateTime.Now.Subtract(snTime).TotalDays); }
        }

        public string unitsName
        {
            get { return "Days"; }
        }

        private string[] GetRegString()
        {
            string val;

            try
            {
                val = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\" + registryCompanyName, "token", "");
            }
            catch (Exception) 
            {
                val = "";
            }

            // A missing or unreadable token starts a new serial with an empty activation code.
            if (val == "" || val == null)
            {
                val = CreateSerialNumber() + ",";
            }

            String[] comps = val.Split(new char[]{','}, 2);
            // Split with count 2 returns one element when the stored value has no comma.
            if (comps.Length != 2)
            {
                comps = new String[] { DateTime.Now.ToBinary().ToString(), "" };
            }

            return comps;
        }

        private string CreateSerialNumber()
        {
            string val = (string)Microsoft.Win32.Registry.GetValue(UNIQUE_REG_KEY, UNIQUE_REG_NAME, "");

            if (val != "")
            {
                // The hash is written as eight hex digits, followed by the XORed time in unpadded
                // hex. An empty product id yields an empty string.
                val = string.Format("{0:X8}", val.GetHashCode()) + string.Format("{0:X}", DateTime.Now.ToBinary() ^ 19701204);
            }

            return val;
        }

        public void ActivationSuccess(string p_code)
        {
            // The code is saved whatever DetermineStatus decides, so an invalid code is still
            // kept.
            regStringFields[1] = p_code;
            state = DetermineStatus();
            SaveRegString();
        }

        private bool ActivationCodeIsValid(string p_code, string p_sn)
        {
            bool retVal = false;

            if (p_code.Length == 0) return false; 
            if (p_sn.Length == 0) return false;

            try
            {
                // A code passes when its first eight hex digits, XORed with the same constant,
                // equal the serial's first eight. Short or non-hex input is caught and rejected.
                Int32 ac = Convert.ToInt32(p_code.Substring(0, 8),16);
                Int32 sn = Convert.ToInt32(p_sn.Substring(0, 8),16);

                if ((ac ^ 19701204) == sn)
                {
                    retVal = true;
                }
            }
            catch (Exception )
            {
                retVal = false;
            }
            return retVal;
        }

        private bool SerialNumberIsValid(string p_sn)
        {
            if (p_sn.Length == 0) return false;
            bool retVal = false;

            String val = (string)Microsoft.Win32.Registry.GetValue(UNIQUE_REG_KEY, UNIQUE_REG_NAME, "");
            // Recomputes the machine hash on each call, so a serial copied from another machine
            // fails.
            val = String.Format("{0:X8}",val.GetHashCode());

            if (val == p_sn.Substring(0, 8))
            {
                retVal = true;
            }

            return retVal;
        }
    }
}
