namespace DralaRix
{
    using System;
    using System.Data;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using System.Security.AccessControl;
    using System.Security.Principal;

    public class Configuration
    {
        public Configuration()
        {
        }

        /// <summary>
        /// Writes the desired configuration XML file.
        /// </summary>
        /// <param name="dsCfg">DataSet containing configuration information.</param>
        private void WriteConfigXML(DataSet dsCfg)
        {
            // Personal maps to the user's Documents folder, so the file is per user and outside
            // the install folder.
            string localDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            string filename = localDir + @"\DorlaVio\data\config.xml";

            // FileMode.Create truncates an existing config.xml, so the DataSet replaces the whole
            // file. The DorlaVio\data folder must already exist, and this line sits outside the
            // try, so its exceptions reach the caller.
            FileStream objFileStream = new FileStream(filename, FileMode.Create);

            // Encoding.Unicode writes UTF-16 little-endian.
            XmlTextWriter objXMLTextWriter = new XmlTextWriter(objFileStream, Encoding.Unicode);

            try
            {
                dsCfg.WriteXml(objXMLTextWriter);
            }
            catch (Exception e)
            {
                MessageBox.Show("Error occurred while writing config.xml: " + e.Message);
            }
            finally
            {
                objFileStream.Close();
            }
        }
        /// <summary>
        /// Copy Directory From Source to Destination
        /// </summary>
        /// <param name="SourcePath">Source Folder Path</param>
        /// <param name="DestinationPath">Destination Folder Path</param>
        /// <param name="overwriteexisting">true:- Overwrite Existing Files,false:- Do not overwrite existing Files</param>
        /// <returns>Operation Status  true:- Success, False:- Failed</returns>
        public static bool CopyDirectory(
           string SourcePath, // Source Directory
           string DestinationPath, // Destination Directory
           bool overwriteexisting // Overwrite Existing
            )
        {
            bool ret = false;
            try
            {
                // A trailing backslash is ensured so that plain concatenation with a file or
                // folder name forms a path, e.g. "C:\a" becomes "C:\a\".
                SourcePath = SourcePath.EndsWith(@"\") ? SourcePath : SourcePath + @"\";
                DestinationPath = DestinationPath.EndsWith(@"\") ? DestinationPath : DestinationPath + @"\";
                // The source's ACL is changed before the existence check, so a missing source
                // throws here and the method returns false.
                FolderACL(SourcePath);
                if (Directory.Exists(SourcePath))
                {
                    if (Directory.Exists(DestinationPath) == false)
                        Directory.CreateDirectory(DestinationPath);

                    foreach (string fls in Directory.GetFiles(SourcePath))
                    {
                        FileInfo flinfo = new FileInfo(fls);
                        // With overwriteexisting false, an existing destination file makes CopyTo
                        // throw, which ends the whole copy.
                        flinfo.CopyTo(DestinationPath + flinfo.Name, overwriteexisting);
                    }
                    foreach (string drs in Directory.GetDirectories(SourcePath))
                    {
                        DirectoryInfo drinfo = new DirectoryInfo(drs);
                        // Each subfolder is copied recursively and creates its own destination
                        // folder; a failed subfolder ends the copy with false.
                        if (CopyDirectory(drs, DestinationPath + drinfo.Name, overwriteexisting) == false)
                            return false;
                    }
                }
                ret = true;
            }
            catch (Exception)
            {
                // Any exception anywhere in the tree ends the copy with false; files already
                // copied are left in place.
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Gets the default configuration DataSet by querying the config.xml file.
        /// </summary>
        public DataSet GetDefaultConfiguration()
        {
            DataSet dsCfg = new DataSet();

            // The existing file is read so the table keeps its columns; the defaults below only
            // overwrite values and need every named column and a first row to exist. A missing,
            // unreadable or empty file leaves them to the bundled config.xml beside the executable.
            try
            {
                dsCfg.ReadXml(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\DorlaVio\data\config.xml");
            }
            catch (Exception)
            {
                dsCfg = new DataSet();
            }

            if (dsCfg.Tables.Count < 1 || dsCfg.Tables[0].Rows.Count < 1)
            {
                dsCfg = new DataSet();
                dsCfg.ReadXml(Application.StartupPath + @"\data\config.xml");
            }
            DataRow dr = dsCfg.Tables[0].Rows[0];

            dr["DisplayEvery"] = "8";
            dr["DisplayFor"] = "88";
            dr["Contrast"] = "70";
            dr["MessageLocation"] = "1";

            dr["MessageLocation"] = "1";
            dr["FontName"] = "Arial";
            dr["FontSize"] = "16";
            dr["FontColor"] = "Navy";
            dr["FontItalic"] = "false";
            dr["FontBold"] = "false";
            dr["FontStrikeOut"] = "false";
            dr["FontUnderline"] = "false";

            // SSOn is stored as a bool while all other settings are strings.
            dr["SSOn"] = true;
            dr["SSFontName"] = "Arial";
            dr["SSFontSize"] = "48";
            dr["SSFontColor"] = "White";
            dr["SSFontItalic"] = "false";
            dr["SSFontBold"] = "false";
            dr["SSFontStrikeOut"] = "false";
            dr["SSFontUnderline"] = "false";
            dr["SSBackgroundImage"] = "3.jpg";
            dr["SSUseCurrent"] = "true";
            dr["SSStartAfter"] = "5";
            dr["SSChangeEvery"] = "5";
            dr["Startup"] = "false";

            
            return dsCfg;
        }
        /// <summary>
        /// Set specific Extended Attribute for folder.
        /// </summary>
        /// <param name="folderPath">path folder</param>
        public static void FolderACL(string folderPath)
        {
            // Only Windows has these ACLs; elsewhere the folder is left as it is.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return;
            string user = WindowsIdentity.GetCurrent().Name;
            FileSystemRights rights = FileSystemRights.FullControl;
            InheritanceFlags inheritanceFlags = InheritanceFlags.None;
            bool modified;
            // AccessControlModification.Set replaces the user's existing allow rules on this
            // folder with full control that does not inherit.
            FileSystemAccessRule userRule = new FileSystemAccessRule(user, rights, inheritanceFlags, PropagationFlags.NoPropagateInherit, AccessControlType.Allow);
            DirectoryInfo dInfo = new DirectoryInfo(folderPath);
            DirectorySecurity dSecurity = dInfo.GetAccessControl();
            dSecurity.ModifyAccessRule(AccessControlModification.Set, userRule, out modified);
            inheritanceFlags = InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit;
            // InheritOnly with object and container inheritance gives the same rights to child
            // files and subfolders but not to the folder itself.
            FileSystemAccessRule inheritedRule = new FileSystemAccessRule(user, rights, inheritanceFlags, PropagationFlags.InheritOnly, AccessControlType.Allow);
            dSecurity.ModifyAccessRule(AccessControlModification.Add, inheritedRule, out modified);
            // The rules only take effect here. A user who may not change the folder's ACL, as in a
            // protected install folder, can still read it, so the folder is then left as it is.
            try
            {
                dInfo.SetAccessControl(dSecurity);
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
        /// <summary>
        /// Gets the configuration DataSet by querying the config.xml file.
        /// </summary>
        public DataSet GetCurrentConfig()
        {
            DataSet objDataSet = new DataSet();
            try
            {
                string MyFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\DorlaVio";
                string ResourcePath = Application.StartupPath + @"\data";
                FolderACL(ResourcePath);
                // The bundled data is copied only when the DorlaVio folder is absent; an
                // existing folder is left as is.
                if (Directory.Exists(MyFolderPath) == false)
                {
                    Directory.CreateDirectory(MyFolderPath);
                    MyFolderPath = MyFolderPath + @"\data";
                    // A failed copy is undone, so that the next start copies the data again.
                    if (CopyDirectory(ResourcePath, MyFolderPath, true) == false)
                        Directory.Delete(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\DorlaVio", true);

                }
                objDataSet.ReadXml(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\DorlaVio\data\config.xml");

            }
            catch (Exception)
            {
                // Any failure, whether ACL, copy, missing file or bad XML, shows this message and
                // loads defaults.
                MessageBox.Show("Configuration loading failed. Reverting to default.");
                objDataSet = this.GetDefaultConfiguration();
            }
            // An empty XML document yields no tables.
            if (objDataSet.Tables.Count < 1)
                objDataSet = this.GetDefaultConfiguration();
            // AcceptChanges marks every row Unchanged, so later edits are tracked from this loaded
            // state.
            objDataSet.AcceptChanges();
            return objDataSet;
        }
        /// <summary>
        /// Save the input configuration to file.
        /// </summary>
        /// <param name="dsConfig">Input Configuration.</param>
        public void SaveConfig(DataSet dsConfig)
        {
            // The file is written before the registry is updated.
            this.WriteConfigXML(dsConfig);
            DataRow dr = dsConfig.Tables[0].Rows[0];
            // Startup may hold a bool, which ToString renders as "True", or the string "true"; any
            // other value, such as "TRUE", turns autostart off.
            if (dr["Startup"].ToString() == "True" || dr["Startup"].ToString() == "true")
                setStartup(true);
            else
                setStartup(false);
        }
        /// <summary>
        /// Sets the DorlaVio to start with Windows
        /// </summary>
        private void setStartup(bool StartWithWindows)
        {
            Microsoft.Win32.RegistryKey key;

            if (StartWithWindows)
            {
                // A value under the current user's Run key makes Windows start the executable at
                // that user's logon.
                key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(
                "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                if (key == null)
                {
                    key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(
                        @"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");
                    key.SetValue("DorlaVio", Application.ExecutablePath);
                    key.Close();
                }
                else
                {
                    key.SetValue("DorlaVio", Application.ExecutablePath);
                    key.Close();
                }
            }
            else
            {
                key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(
                    "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);

                if (key != null)
                {
                    // Passing false means an absent value is not an error.
                    key.DeleteValue("DorlaVio", false);
                    key.Close();
                }
            }
        }
    }
}
