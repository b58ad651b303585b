/*
 * Keeps a trial and activation state in the current user's registry. A software key holds the
 * install date, and its SET subkey holds an activated flag and a cancelled flag. The constructor
 * makes sure both keys exist and snapshots them into htRegData, while the checks reread the
 * registry on each call. Day counts are whole days since the install date, measured against a
 * trial window and a deactivation window.
 */
using System;
using System.Collections;

using System.Globalization;
using System.Web;
using Microsoft.Win32;
using System.Configuration.Install;

namespace DralaRix.classes{
    class Registration {

        /// <summary>
        /// Snapshot from the constructor, holding InstallDate as a DateTime and the flags as ints;
        /// later writes through this object do not refresh it.
        /// </summary>
        public Hashtable htRegData;

        /// <summary>
        /// Both limits are public, so changing them on an instance shifts what GetRemainingDays,
        /// IsInTrialPeriod and CanDeactivate return.
        /// </summary>
        public int intDeactivationDays = 21;
        public int intTrialDays = 5;
     

        /// <summary>
        /// When true, InitializeRegistryData forces activated and not cancelled, and isActivated
        /// and isDeactivated skip the registry.
        /// </summary>
        private bool blnDevmode = false;

        public Registration() {

            // Must run before the read below, because it creates any missing key that
            // GetRegistryData would otherwise replace with defaults.
            InitializeRegistryData();

            htRegData = GetRegistryData();
          
            
        }

        /// <summary>
        /// Overwrites InstallDate with the current time; GetOldRegistryData calls it when the
        /// stored date cannot be parsed, which restarts the day count.
        /// </summary>
        private void ResetInstallDate() {

            RegistryKey objSoftwareRegKey;
            RegistryKey objSettingsRegKey;

            DateTime dtInstallDate = DateTime.Now;

            objSoftwareRegKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\\\DA\\\\SMLA\\\\1.0");
            objSettingsRegKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\\\DA\\\\SMLA\\\\1.0\\\\SET");

            

            try {

             
                objSoftwareRegKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\\\DA\\\\SMLA\\\\1.0");
                
                // The hh specifier is a 12-hour clock and no AM/PM marker is written, so 14:30 is
                // stored as 02:30:00.
                objSoftwareRegKey.SetValue("InstallDate", dtInstallDate.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture));
                objSoftwareRegKey.Close();
               

            }   
            catch (Exception e) {

                throw new Exception("An error occurred while initializing registration values :: " + e.Message);

            }

          

        }

        private void InitializeRegistryData() {


            RegistryKey objSoftwareRegKey;
            RegistryKey objSettingsRegKey;
            
            
            objSoftwareRegKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\\\DA\\\\SMLA\\\\1.0");
            objSettingsRegKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\\\DA\\\\SMLA\\\\1.0\\\\SET");
            
            
            // A missing key yields defaults here, so new keys get the current time and 0 for both
            // flags; this read can also rewrite an unparseable date.
            Hashtable htRegData = GetOldRegistryData();

            try {

                if (objSoftwareRegKey == null) {
                      
                    objSoftwareRegKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\\\DA\\\\SMLA\\\\1.0");
                   
                    // Written as the text GetOldRegistryData formatted, the form GetRegistryData
                    // later parses.
                    objSoftwareRegKey.SetValue("InstallDate", htRegData["InstallDate"].ToString());
                    objSoftwareRegKey.Close();
                }

                if (objSettingsRegKey == null){
                    
                    objSettingsRegKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\\\DA\\\\SMLA\\\\1.0\\\\SET");
                  
                    objSettingsRegKey.SetValue("E8H9AECRD", int.Parse(htRegData["IsActivated"].ToString()));
                    objSettingsRegKey.SetValue("E8H9AECRDSD", int.Parse(htRegData["IsCancelled"].ToString()));

                    objSettingsRegKey.Close();
                }

                // Runs after seeding, so it overrides flags just written or already present.
                if (blnDevmode == true)
                {

                    objSettingsRegKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\\\DA\\\\SMLA\\\\1.0\\\\SET");

                    objSettingsRegKey.SetValue("E8H9AECRD", 1);
                    objSettingsRegKey.SetValue("E8H9AECRDSD", 0);
                }

               
            }
            catch (Exception e) {
               
                throw new Exception("An error occurred while initializing registration values :: " + e.Message);

            }

        }

        /// <summary>
        /// Reads both keys afresh, defaulting to the current time and to 0 for each flag that is
        /// absent.
        /// </summary>
        public Hashtable GetRegistryData() {

            RegistryKey objSoftwareRegKey;
            RegistryKey objSettingsRegKey;
            
            DateTimeFormatInfo dtFormat = new DateTimeFormatInfo();
            DateTime dtInstallDate = DateTime.Now;
            int intIsActivated = 0;
            int intIsCancelled = 0;

            Hashtable htRegData = new Hashtable();
            
            
            objSoftwareRegKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\\\DA\\\\SMLA\\\\1.0");
            objSettingsRegKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\\\DA\\\\SMLA\\\\1.0\\\\SET");
            
           
            if (objSoftwareRegKey != null) {

                // A new DateTimeFormatInfo is culture-independent, so the MM/dd/yyyy text parses
                // alike on any machine; an absent value converts to DateTime.MinValue.
                dtInstallDate = Convert.ToDateTime(objSoftwareRegKey.GetValue("InstallDate"), dtFormat);
               
            }

            if (objSettingsRegKey != null) {

                if (objSettingsRegKey.GetValue("E8H9AECRD") != null) {
                    intIsActivated = int.Parse(objSettingsRegKey.GetValue("E8H9AECRD").ToString());
                }

                if (objSettingsRegKey.GetValue("E8H9AECRDSD") != null) {
                    intIsCancelled = int.Parse(objSettingsRegKey.GetValue("E8H9AECRDSD").ToString());
                }
            }

            htRegData.Add("InstallDate", dtInstallDate);
            htRegData.Add("IsActivated", intIsActivated);
            htRegData.Add("IsCancelled", intIsCancelled);

            return htRegData;

        }
        
        /// <summary>
        /// Returns true only when the flag's text is exactly "1"; blank text or any other number
        /// gives false.
        /// </summary>
        public bool isActivated()
        {
            bool flag;
            if (blnDevmode == true)
            {
                return true;
            }
            else
            {
               
                    flag = false;
                    
                    RegistryKey objSettingsRegKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\\\DA\\\\SMLA\\\\1.0\\\\SET");
                    try
                    {

                        // The value is read twice, once to test for blank text and once to compare
                        // with "1"; unlike isDeactivated, the compare is not trimmed.
                        if (objSettingsRegKey.GetValue("E8H9AECRD").ToString().Trim() != "")
                        {
                            if (objSettingsRegKey.GetValue("E8H9AECRD").ToString() == "1") flag = true; else flag = false;
                        }
                        else
                        {
                            flag = false;
                        }
                    }
                    catch (Exception e)
                    {

                        throw new Exception("An error occurred while checking activation data :: " + e.Message);

                    }
                    finally {

                        objSettingsRegKey.Close();

                    }

                    return flag;
               
            }
        }

        /// <summary>
        /// Mirrors isActivated for the cancelled flag, true only when its trimmed text is "1",
        /// which DeactivateSubscription writes.
        /// </summary>
        public bool isDeactivated() {

            bool blnReturn;

            if (blnDevmode == true) {
                return false;
            }
            else {

                blnReturn = false;

                RegistryKey objSettingsRegKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\\\DA\\\\SMLA\\\\1.0\\\\SET");

               
                try {

                   
                    if (objSettingsRegKey.GetValue("E8H9AECRDSD").ToString().Trim() != "") {

                        blnReturn = objSettingsRegKey.GetValue("E8H9AECRDSD").ToString().Trim() == "1";
                    }
                    else {
                        blnReturn = false;
                    }
                   
                }

                catch (Exception e) {

                    throw new Exception("An error occurred while checking deactivation data :: " + e.Message);

                }
                finally {

                    objSettingsRegKey.Close();

                }

                return blnReturn;
            }
        }

        /// <summary>
        /// Option 0 counts down the trial window; any other value counts down the deactivation
        /// window.
        /// </summary>
        public int GetRemainingDays(int intOption) {

            Hashtable htRegData = GetRegistryData();
            DateTime dtInstalldate = (DateTime) htRegData["InstallDate"];

            TimeSpan tsTimeCounter = (System.DateTime.Now.Subtract(dtInstalldate));
            // TimeSpan.Days truncates toward zero: 3 days 20 hours gives 3, so option 0 returns 5
            // - 3 = 2 and option 1 returns 21 - 3 = 18.
            int intTimeCounter = int.Parse(tsTimeCounter.Days.ToString());

            int intRemainingDays;

            if (intOption == 0) {
                intRemainingDays = (intTrialDays - intTimeCounter);
            }
            else {
                intRemainingDays = (intDeactivationDays - intTimeCounter);
            }

            return intRemainingDays;
                
        }

        /// <summary>
        /// True when 1 to intTrialDays days remain, meaning 0 to 4 whole days elapsed. On day 5 the
        /// remainder is 0, so it returns false, as it does for an install date a day or more in the
        /// future.
        /// </summary>
        public bool IsInTrialPeriod() {

            if (!(GetRemainingDays(0) > intTrialDays || GetRemainingDays(0) <= 0)) {
              
                return true;

            }
            else {
                return false;
            }
               

        }

        /// <summary>
        /// True once a whole day has elapsed: at 0.9 days the remainder is 21, so false; at 1 day
        /// it is 20. There is no upper bound, so at 30 days (-9) it stays true.
        /// </summary>
        public bool CanDeactivate() {

            if (GetRemainingDays(1) < intDeactivationDays) {

                return true;
            }
            else {
                return false;
            }

        }

        /// <summary>
        /// OpenSubKey only picks the branch; both branches call CreateSubKey, which opens the key
        /// writable or creates it, and set the cancelled flag to 1.
        /// </summary>
        public void DeactivateSubscription() {

           
            RegistryKey objSettingsRegKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\\\DA\\\\SMLA\\\\1.0\\\\SET");
            if (objSettingsRegKey == null) {
                   
                objSettingsRegKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\\\DA\\\\SMLA\\\\1.0\\\\SET");
                objSettingsRegKey.SetValue("E8H9AECRDSD", 1);
                   
            }
            else {

                objSettingsRegKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\\\DA\\\\SMLA\\\\1.0\\\\SET");
                objSettingsRegKey.SetValue("E8H9AECRDSD", 1);
            }


        }

        /// <summary>
        /// Builds seed values for InitializeRegistryData, giving the install date as formatted text
        /// rather than as a DateTime.
        /// </summary>
        private Hashtable GetOldRegistryData() {

            RegistryKey objSoftwareRegKey;
            RegistryKey objSettingsRegKey;

            DateTimeFormatInfo dtFormat = new DateTimeFormatInfo();
            DateTime dtInstallDate = DateTime.Now;
            int intIsActivated = 0;
            int intIsCancelled = 0;

            Hashtable htRegData = new Hashtable();

            objSoftwareRegKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\\\DA\\\\SMLA\\\\1.0");
            objSettingsRegKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\\\DA\\\\SMLA\\\\1.0\\\\SET");


            if (objSoftwareRegKey != null) {

                bool blnError = false;

                try {
                    // Registry value names are case-insensitive, so Installdate reads the same
                    // value as InstallDate.
                    dtInstallDate = Convert.ToDateTime(objSoftwareRegKey.GetValue("Installdate"), dtFormat);
                }
                catch (Exception) {
                    blnError = true;
                }
                finally {

                    // An unreadable date is replaced with the current time and read back, so a
                    // corrupt value restarts the count instead of failing construction.
                    if (blnError == true) {

                        ResetInstallDate();

                        RegistryKey objRegKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\\\DA\\\\SMLA\\\\1.0");
                        dtInstallDate = Convert.ToDateTime(objRegKey.GetValue("Installdate"), dtFormat);

                    }

                }

            }

            if (objSettingsRegKey != null) {

                if (objSettingsRegKey.GetValue("E8H9AECRD") != null) {
                    intIsActivated = int.Parse(objSettingsRegKey.GetValue("E8H9AECRD").ToString());
                }

                if (objSettingsRegKey.GetValue("E8H9AECRDSD") != null) {
                    intIsCancelled = int.Parse(objSettingsRegKey.GetValue("E8H9AECRDSD").ToString());
                }
            }

            // No culture is passed, so the slash becomes the current culture's date separator,
            // unlike in ResetInstallDate.
            htRegData.Add("InstallDate", dtInstallDate.ToString("MM/dd/yyyy hh:mm:ss"));
            htRegData.Add("IsActivated", intIsActivated);
            htRegData.Add("IsCancelled", intIsCancelled);

            return htRegData;

        }

        //************Set Activation
        public void SetActivation(string str)
        {
            // Sets the activated flag to 1, creating SET if absent; CreateSubKey is used in both
            // branches because it opens the key writable.
            RegistryKey objSettingsRegKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\\\DA\\\\SMLA\\\\1.0\\\\SET");
            if (objSettingsRegKey == null)
            {

                objSettingsRegKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\\\DA\\\\SMLA\\\\1.0\\\\SET");
                objSettingsRegKey.SetValue("E8H9AECRD", 1);

            }
            else
            {
                objSettingsRegKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\\\DA\\\\SMLA\\\\1.0\\\\SET");
                objSettingsRegKey.SetValue("E8H9AECRD", 1);
            }
        }

    }
}
