/*
 * Reads and writes the XML program lists and per-program content files under the user's Personal
 * folder, keeping separate trees for main programs and screensaver programs. Most list edits load
 * the whole list into a DataSet, change rows in its first table, then rewrite the list file with
 * FileMode.Create. Each program's content sits in a folder named by its id, holding a file named
 * after the id. InitProgramFolder creates that folder and DeleteProgram removes it together with
 * the list row. GetProgramsToRun joins GetRunnablePrograms with those content files into one table
 * of numbered lines.
 */
using System;
using System.IO;
using System.Xml;
using System.Data;
using System.Windows.Forms;

namespace DralaRix
{
	/// <summary>
	/// This class is responsible for reading/writing the 
	/// program preferences and program content
	/// </summary>
	class Programs
	{
		/// <summary>
		/// Loads the main or screensaver program list. Any read error or empty main list shows a
		/// message and returns the defaults, so callers always get at least one table.
		/// </summary>
		public DataSet GetPrograms(bool blnMainPrograms)
		{
			DataSet dsPrograms = new DataSet();

			string xmlPath = "";

			// The flag picks the folder tree, but both branches fall back to GetDefaultPrograms,
			// which reads the default file in the main programs folder.
			if( blnMainPrograms == true )
				xmlPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\DorlaVio\data\programs\programs.xml";
			else
				xmlPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\DorlaVio\data\screensaver\programs\programs.xml";
					
			XmlTextReader reader = null;
			try
			{
				// Opened inside the try, so that a missing file also falls back to the defaults.
				FileStream fs = new FileStream(xmlPath, FileMode.Open);
				reader = new XmlTextReader(fs);
				// With no resolver, external DTDs or entities named in the file are not fetched
				// while it is read.
				reader.XmlResolver = null;
				dsPrograms.ReadXml(reader);

				// An empty main table counts as a failed load; the screensaver list may be emptied
				// in its own dialog. A file with no tables throws on Tables[0], and the catch below
				// also falls back to defaults.
				if(blnMainPrograms && dsPrograms.Tables[0].Rows.Count < 1)
				{
					MessageBox.Show("Loading failed for programs. Reverting to default.");
					dsPrograms = GetDefaultPrograms();
				}
			}
			catch(Exception e)
			{
				MessageBox.Show("Loading failed for programs. Reverting to default. ERR:" + e.Message);
				dsPrograms = GetDefaultPrograms();
			}
			finally
			{
				// The reader stays null when opening the file threw, so this check keeps the
				// finally block from throwing a NullReferenceException.
				if(reader != null)
					reader.Close();
			}
			
			// Marks every loaded or default row Unchanged.
			dsPrograms.AcceptChanges();
			return dsPrograms;
		}

		public void SetSelectedProgramsForID(string strProgramId)
		{
			DataSet dsPrograms = GetPrograms(true);

			foreach(DataRow row in dsPrograms.Tables[0].Rows)
			{
				// Ids are matched as exact strings, so "7" and "07" differ; if nothing matches,
				// the list is rewritten with its rows as they were.
				if(row["Id"].ToString() == strProgramId)
				{
					if( row["Run"] =="false" ) 
						row["Run"] = "true";
					else
						row["Run"] = "true";
				}
			}
			
			dsPrograms.AcceptChanges();

			String xmlPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal)+@"\DorlaVio\data\programs\programs.xml";

			// FileMode.Create empties an existing file or makes a new one before anything is
			// written.
			FileStream fs = new FileStream(xmlPath, FileMode.Create);
			XmlTextWriter writer = new XmlTextWriter(fs,System.Text.Encoding.Unicode);
			try
			{
				writer.Formatting = System.Xml.Formatting.Indented;
				writer.WriteStartDocument();

				dsPrograms.WriteXml(writer);
			}
			catch( Exception e)
			{
				MessageBox.Show("Error Occurred");
			}
			finally
			{
				fs.Close();
			}
		}

		public void SetSelectedPrograms(string [] arrSelectedPrograms)
		{
			// Array.BinarySearch needs a sorted array and uses the same default comparer as
			// Array.Sort. The caller's array is sorted in place, and a null array throws before
			// the list is loaded.
			Array.Sort(arrSelectedPrograms);
			
			DataSet dsPrograms = GetPrograms(true);

			foreach(DataRow row in dsPrograms.Tables[0].Rows)
			{
				// A negative result means not found. For selected {"3","1"}, sorted to {"1","3"},
				// row "3" is found at index 1 and set to run, while row "2" gets a negative index
				// and is set to "false". Every row is set, so rows left out of the array stop
				// running.
				int intIndex = Array.BinarySearch(arrSelectedPrograms, row["Id"].ToString());
				if( intIndex < 0 )
				{
					row["Run"] = "false";
				}
				else
				{
					row["Run"] = "true";
				}
			}
			
			dsPrograms.AcceptChanges();

			String xmlPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal)+@"\DorlaVio\data\programs\programs.xml";

			FileStream fs = new FileStream(xmlPath, FileMode.Create);
			XmlTextWriter writer = new XmlTextWriter(fs,System.Text.Encoding.Unicode);
			try
			{
				writer.Formatting = System.Xml.Formatting.Indented;
				writer.WriteStartDocument();

				dsPrograms.WriteXml(writer);
			}
			catch( Exception e)
			{
				MessageBox.Show("Error Occurred");
			}
			finally
			{
				fs.Close();
			}
		}

		public void SetSelectedSSPrograms(string [] arrSelectedPrograms)
		{
			Array.Sort(arrSelectedPrograms);
			
			// Same selection rule as SetSelectedPrograms, applied to the screensaver list and its
			// file.
			DataSet dsPrograms = GetPrograms(false);

			foreach(DataRow row in dsPrograms.Tables[0].Rows)
			{
				int intIndex = Array.BinarySearch(arrSelectedPrograms, row["Id"].ToString());
				if( intIndex < 0 )
				{
					row["Run"] = "false";
				}
				else
				{
					row["Run"] = "true";
				}
			}
			
			dsPrograms.AcceptChanges();

			String xmlPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal)+@"\DorlaVio\data\screensaver\programs\programs.xml";

			FileStream fs = new FileStream(xmlPath, FileMode.Create);
			XmlTextWriter writer = new XmlTextWriter(fs,System.Text.Encoding.Unicode);
			try
			{
				writer.Formatting = System.Xml.Formatting.Indented;
				writer.WriteStartDocument();

				// The schema keeps the table in the file when no screensaver program is left.
				dsPrograms.WriteXml(writer, XmlWriteMode.WriteSchema);
			}
			catch( Exception e)
			{
				MessageBox.Show("Error Occurred while saving Screensaver Programs");
			}
			finally
			{
				fs.Close();
			}
		}

		public DataSet GetSSPrograms()
		{
			DataSet dsPrograms = new DataSet();

			// Unlike GetPrograms, there is no fallback: any failure to read the screensaver list
			// goes to the caller once the reader is closed.
			XmlTextReader reader = new XmlTextReader(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\DorlaVio\data\screensaver\programs\programs.xml");
			reader.XmlResolver = null;
			try
			{
				dsPrograms.ReadXml(reader);
			}
			finally
			{
				reader.Close();
			}
			
			return dsPrograms;
		}

		public void WriteProgramsXML(DataSet dsPrograms, bool isMainProgram)
		{
			string xmlPath;

			if ( isMainProgram == true )
			{
				// Writes the given DataSet as it is, overwriting the chosen list file;
				// DeleteProgram saves through here.
				xmlPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\DorlaVio\data\programs\programs.xml";
			}
			else
			{
				xmlPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\DorlaVio\data\screensaver\programs\programs.xml";
			}

			FileStream fs = new FileStream(xmlPath, FileMode.Create);
			XmlTextWriter writer = new XmlTextWriter(fs,System.Text.Encoding.Unicode);
			try
			{
				writer.Formatting = System.Xml.Formatting.Indented;
				writer.WriteStartDocument();

				// The schema keeps the table in the file when its last program is deleted.
				dsPrograms.WriteXml(writer, XmlWriteMode.WriteSchema);
				writer.WriteEndDocument();
			}
			catch( Exception e)
			{
				MessageBox.Show("Error Occurred: " + e.Message);
			}
			finally
			{
				fs.Close();
			}
		}

		/// <summary>
		/// Used to return the Content for the specified program
		/// </summary>
		public DataSet GetProgramContent(int intProgramId, bool isMainProgram)
		{
			DataSet dsProgram = new DataSet();
			
			// For id 7 in the main tree the path ends in \programs\7\7.xml.
			string xmlFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + (isMainProgram ? @"\DorlaVio\data\programs\" : @"\DorlaVio\data\screensaver\programs\") + intProgramId.ToString() + @"\" + intProgramId.ToString() + ".xml";
			// The stream is opened before the try, so a missing file throws FileNotFoundException
			// straight to the caller. Closing the reader also closes this stream.
			FileStream fs = new FileStream(xmlFilePath, FileMode.Open);
			XmlTextReader reader = new XmlTextReader(fs);
			reader.XmlResolver = null;

			try
			{
				dsProgram.ReadXml(reader);
			}
			finally
			{
				reader.Close();
			}

			return dsProgram;
		}

		public int GetNextProgramId(DataSet dsPrograms)
		{
			int intNextProgramId = 0;

			// Result is the largest Id plus one, counting up from 0. Ids {1,4,2} give 5, an empty
			// table gives 1, and a non-numeric Id throws FormatException from int.Parse.
			foreach(DataRow progRow in dsPrograms.Tables[0].Rows)
			{
				int intId = int.Parse(progRow["Id"].ToString());
				if(intId > intNextProgramId)
					intNextProgramId = intId;
			}

			intNextProgramId++;
			
			return intNextProgramId;
		}

		/// <summary>
		/// Same max-plus-one rule, but it loads the main list through GetPrograms (with its
		/// defaults fallback) or the screensaver list through GetSSPrograms (with no fallback).
		/// </summary>
		public int GetNextProgramId(bool isMainProgram)
		{
			DataSet dsPrograms;
			int intNextProgramId;
			
			if(isMainProgram == true)
			{
				dsPrograms = GetPrograms(true);
			}
			else
			{
				dsPrograms = GetSSPrograms();
			}

			intNextProgramId = 0;

			foreach(DataRow progRow in dsPrograms.Tables[0].Rows)
			{
				int intId = int.Parse(progRow["Id"].ToString());
				if(intId > intNextProgramId)
					intNextProgramId = intId;
			}

			intNextProgramId++;

			return intNextProgramId;
		}

		public void UpdateProgram(string strProgramId, string strTitle, bool isMainProgram)
		{			
			DataSet dsPrograms;
			string xmlPath;
			if(isMainProgram == true)
			{
				dsPrograms = GetPrograms(true);
				xmlPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\DorlaVio\data\programs\programs.xml";
			}
			else
			{
				dsPrograms = GetSSPrograms();
				xmlPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\DorlaVio\data\screensaver\programs\programs.xml";
			}

			// Single quotes are doubled so the id stays one string literal in the Select
			// expression: a'b becomes Id = 'a''b'. A null id turns into an empty string.
			string strSelection = "Id = '" + (strProgramId ?? "").Replace("'", "''") + "'";
			DataRow[] arrProgramRow = dsPrograms.Tables[0].Select(strSelection);
			if(arrProgramRow == null || arrProgramRow.Length < 1)
			{
				string strMsg = "Program ID was not found in Programs.xml :: Program ID = " + strProgramId;
				throw new Exception(strMsg);
			}

			// Only the first matching row is changed, and it is also set to run.
			DataRow currProgram = arrProgramRow[0];
			currProgram["Title"] = strTitle;
			currProgram["Run"] = true;
			dsPrograms.AcceptChanges();

			FileStream fs = new FileStream(xmlPath, FileMode.Create);
			XmlTextWriter writer = new XmlTextWriter(fs,System.Text.Encoding.Unicode);
			
			try
			{
				writer.Formatting = System.Xml.Formatting.Indented;
				writer.WriteStartDocument();

				dsPrograms.WriteXml(writer);
				writer.WriteEndDocument();
			}
			catch( Exception e)
			{
				MessageBox.Show("Error Occurred while writing " + xmlPath + " :: " + e.Message);
			}
			finally
			{
				fs.Close();
			}
		}

		public void InsertProgram(string strProgramId, string strTitle, bool isMainProgram)
		{
			DataSet dsPrograms;
			string xmlPath;
			if(isMainProgram == true)
			{
				dsPrograms = GetPrograms(true);
				xmlPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\DorlaVio\data\programs\programs.xml";			
			}
			else
			{
				dsPrograms = GetSSPrograms();
				xmlPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\DorlaVio\data\screensaver\programs\programs.xml";			
			}

			// No duplicate check is made; the caller picks a free id, for example from
			// GetNextProgramId. The row is added set to run.
			DataRow newRow = dsPrograms.Tables[0].NewRow();
			newRow["Id"] = strProgramId;
			newRow["Title"] = strTitle;
			newRow["ImgPath"] = "...";
			newRow["Run"] = "true";
			dsPrograms.Tables[0].Rows.Add(newRow);
			dsPrograms.AcceptChanges();

			FileStream fs = new FileStream(xmlPath, FileMode.Create);
			XmlTextWriter writer = new XmlTextWriter(fs,System.Text.Encoding.Unicode);
			try
			{
				writer.Formatting = System.Xml.Formatting.Indented;
				writer.WriteStartDocument();

				dsPrograms.WriteXml(writer);
			}
			catch( Exception e)
			{
				MessageBox.Show("Error Occurred: " + e.Message);
			}
			finally
			{
				fs.Close();
			}
		}

		/// <summary>
		/// This method will initialize the given program
		/// 1. Create the directory for the program, if it does not already exist
		/// </summary>
		public string InitProgramFolder(string strProgramId, bool isMainProgram)
		{
			// The folder sits under the matching programs tree and is named by the raw id string,
			// the same name GetProgramContent builds from the integer id.
			string directoryPath;
			if(isMainProgram == true)
			{
				directoryPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\DorlaVio\data\programs\" + strProgramId;
			}
			else
			{
				directoryPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\DorlaVio\data\screensaver\programs\" + strProgramId;
			}

			try
			{
				DirectoryInfo directory = new DirectoryInfo(directoryPath);
				if(!directory.Exists)
				{
					directory.Create();
				}
			}
			catch(Exception e)
			{
				MessageBox.Show("An error occurred while creating directory:" + directoryPath + " :: " + e.Message);
				// Application.Exit does not stop this method: execution carries on and still
				// returns the path.
				Application.Exit();
			}
			return directoryPath;
		}

		public void DeleteProgram(string strProgramId, bool isMainProgram)
		{
			DataSet dsPrograms;
			DataRow [] rows;
			string directoryPath;
			// The same quote-escaping filter as UpdateProgram; every matching row is removed,
			// duplicates included.
			string strSelection = "Id = '" + (strProgramId ?? "").Replace("'", "''") + "'";
			if(isMainProgram == true)
			{
				dsPrograms = GetPrograms(true);
				rows = dsPrograms.Tables[0].Select(strSelection);
				directoryPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\DorlaVio\data\programs\" + strProgramId;
			}
			else
			{
				dsPrograms = GetSSPrograms();
				rows = dsPrograms.Tables[0].Select(strSelection);
				directoryPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\DorlaVio\data\screensaver\programs\" + strProgramId;
			}

			// Select returned a separate array, so removing rows from the table during this loop
			// does not disturb the iteration.
			foreach(DataRow aRow in rows)
			{
				dsPrograms.Tables[0].Rows.Remove(aRow);
			}

			dsPrograms.AcceptChanges();
			// The list is saved before the folder is removed. If deleting the folder fails, the
			// program stays out of the list and only a message is shown; nothing is thrown.
			WriteProgramsXML(dsPrograms, isMainProgram);

			DirectoryInfo directory = new DirectoryInfo(directoryPath);
			try
			{
				if(directory.Exists)
				{
					// Passing true removes the folder with all of its files and subfolders.
					directory.Delete(true);
				}
			}
			catch(Exception e)
			{
				MessageBox.Show("An error occurred while removing the directory (" + directoryPath + ") :: " + e.Message);
			}
		}


		/// <summary>
		/// This function is used to return all programs which have run="true"
		/// </summary>
		public DataSet GetRunnablePrograms(bool blnMainPrograms)
		{
			DataSet dsPrograms = GetPrograms(blnMainPrograms);
			
			// This compares strings, so it matches rows whose Run text is exactly "true".
			string strSelection = "Run = 'true'";
			dsPrograms.AcceptChanges();
			DataRow[] selRows = dsPrograms.Tables[0].Select(strSelection);
			
			DataSet dsReturn = new DataSet();

			DataTable idTable = dsReturn.Tables.Add();
            idTable.Columns.Add("Id", typeof(string));

			foreach(DataRow aRow in selRows)
			{
				// The first column of each matching row is copied into the new table's only
				// column, Id.
				idTable.Rows.Add(new object [] {aRow[0]});
			}
			dsReturn.AcceptChanges();
			return dsReturn;
		}

		/// <summary>
		/// This function is used to determine what Programs to run
		/// </summary>
		public DataSet GetProgramsToRun(int intOrderMode, bool blnMainPrograms)
		{			
			DataSet dsProgramsToRun = new DataSet();
			DataTable contentTable = dsProgramsToRun.Tables.Add();
			contentTable.Columns.Add("Id", typeof(int));
			contentTable.Columns.Add("ProgId", typeof(int));
			contentTable.Columns.Add("LineId", typeof(int));
			contentTable.Columns.Add("Type", typeof(string));
			contentTable.Columns.Add("Content", typeof(string));

			string xmlPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\DorlaVio\data";
			if( blnMainPrograms == true )
			{
				xmlPath += @"\programs";
			}
			else
			{
				xmlPath += @"\screensaver\programs";
			}

			DataSet dsRunnablePrograms = GetRunnablePrograms(blnMainPrograms);
			int intNextId = 0;
			dsRunnablePrograms.AcceptChanges();
			foreach(DataRow aRow in dsRunnablePrograms.Tables[0].Rows)
			{
				// The id goes through an integer, so the folder and file names use its plain
				// decimal form: "07" becomes 7.
				int intProgramId = Convert.ToInt32(aRow["Id"].ToString());
				DataSet dsAContent = new DataSet();

				string filePath = xmlPath + @"\" + intProgramId.ToString() + @"\" + intProgramId.ToString() + ".xml";

				// A missing content file for any runnable program throws here and ends the whole
				// method, and no partial table is returned.
				FileStream fs = new FileStream(filePath, FileMode.Open);
				XmlTextReader reader = new XmlTextReader(fs);
				reader.XmlResolver = null;

				try
				{
					dsAContent.ReadXml(reader);

					//Create the new contents table		
					foreach(DataRow contentRow in dsAContent.Tables[0].Rows)
					{
						intNextId++;
						contentTable.Rows.Add( new object[] {intNextId, intProgramId, contentRow["Id"],contentRow["Type"], contentRow["Content"]} );
					}

					dsProgramsToRun.AcceptChanges();
				}
				finally
				{
					reader.Close();
				}
			}
			
			return dsProgramsToRun;
		}

		public int CountProgramsToRun(bool blnMainPrograms)
		{
			// The count comes from the same Run = 'true' filter that GetProgramsToRun uses, so it
			// gives the number of programs whose content files that method will read.
			DataSet dsRunnablePrograms = GetRunnablePrograms(blnMainPrograms);

			if(dsRunnablePrograms.Tables.Count > 0 && dsRunnablePrograms.Tables[0].Rows.Count > 0)
			{
				return dsRunnablePrograms.Tables[0].Rows.Count;
			}

			return 0;
		}

		public DataSet GetDefaultPrograms()
		{
			DataSet ds = new DataSet();
			// A failure here is not caught, so when GetPrograms falls back to these defaults from
			// its catch block, the error reaches the caller of GetPrograms.
			XmlTextReader reader = new XmlTextReader(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\DorlaVio\data\programs\programs_default.xml");
			reader.XmlResolver = null;
			try
			{
				ds.ReadXml(reader);
			}
			finally
			{
				reader.Close();
			}
			ds.AcceptChanges();

			return ds;
		}		
	}
}
