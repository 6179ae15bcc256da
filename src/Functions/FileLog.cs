/*
 * Appends timestamped lines to one file per day inside FilePath, named with the date, an
 * underscore and FileName; the constructors create the folder if it is missing. Log builds the
 * day's name and writes a line. When AutoDeleteDays is positive, Log also deletes older dated
 * files on the first write of each day. Any failure in Log is swallowed. DeleteAll and
 * RemoveBefore use the same name pattern.
 */
using System;
using System.Text;
using System.IO;

namespace RenvaVik.Functions
{
	public class FileLog
	{
		public enum FileLogType : byte
		{
			Info,
			Warning,
			Error,
			Debug,
			Other
		}

		string FilePath;
		string FileName;
		string DateFormat = "yyyy-MM-dd";
		/// <summary>
		/// MinValue makes the first Log call of each instance run the cleanup.
		/// </summary>
		DateTime dtLastWrite = DateTime.MinValue;
		int AutoDeleteDays = 5;

		public FileLog(string FilePath, string FileName)
		{
			this.FilePath = FilePath;
			this.FileName = FileName;
			this.AutoDeleteDays = -1;

			Init();
		}

		public FileLog(string FilePath, string FileName, int AutoDeleteDays)
		{
			this.FilePath = FilePath;
			this.FileName = FileName;
			this.AutoDeleteDays = AutoDeleteDays;

			Init();
		}

		private void Init()
		{
			if (!Directory.Exists(this.FilePath)) Directory.CreateDirectory(FilePath);
		}


		/// <summary>
		/// Zapisuje Treść do Pliku. Automatycznie usuwa stare pliki, jeżeli została ustawiona wartość AutoDeleteDays
		/// </summary>
		/// <param name="logtype">Typ logu:  [I]nfo, [W]arning, [E]rror, [D]ebug, [O]ther</param>
		/// <param name="text">Treść</param>
		public void Log(FileLogType logtype, string text)
		{
			try
			{
				string LogFileName;
				
				// For example, FileName app.log is written to YYYY-MM-DD_app.log, and the file
				// changes at midnight.
				LogFileName = Path.Combine(FilePath, DateTime.Now.ToString(DateFormat) + "_" + FileName);

				StreamWriter file = new StreamWriter(
						LogFileName,
						true,
						Encoding.UTF8);

				file.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff")
					+ " " + getCharByLogType(logtype) + " " + text);

				file.Close();

				if (AutoDeleteDays > 0 && dtLastWrite != DateTime.Now.Date)
				{
					// For example, with 5 days, a file dated five days back parses to midnight.
					// That is before the cutoff, which keeps the current time of day, so that file
					// and any older ones are deleted.
					RemoveBefore(DateTime.Now.AddDays(-AutoDeleteDays));
				}

				dtLastWrite = DateTime.Now.Date;
			}
			catch
			{ }
		}

		/// <summary>
		/// Usuwa wszystkie pliki aktualnego loga.
		/// </summary>
		public void DeleteAll()
		{
			DirectoryInfo di = new DirectoryInfo(FilePath);
			// Today's file is included. Errors while listing the folder propagate, but a file that
			// cannot be deleted is skipped.
			FileInfo[] fi = di.GetFiles("????-??-??_" + FileName);
			foreach (FileInfo fi_item in fi)
			{
				try
				{
					fi_item.Delete();
				}
				catch { }
			}
		}

		/// <summary>
		/// Usuwa wszystkie pliki loga starsze niż wskazana data
		/// </summary>
		public void RemoveBefore(DateTime dt)
		{
			DirectoryInfo di = new DirectoryInfo(FilePath);
			FileInfo[] fi = di.GetFiles("????-??-??_" + FileName);
			DateTime dt_tmp;

			foreach (FileInfo fi_item in fi)
			{
				// Files whose first ten characters do not parse as a date are left alone.
				if(DateTime.TryParse(fi_item.Name.Substring(0, DateFormat.Length), out dt_tmp))
					{
						if (dt_tmp < dt)
						{
							try
							{
								fi_item.Delete();
							}
							catch { }
						}
					}
			}		
		}

		private string getCharByLogType(FileLogType logtype)
		{
			switch (logtype)
			{
				case FileLogType.Warning:
					return "W";
				case FileLogType.Debug:
					return "D";
				case FileLogType.Error:
					return "E";
				case FileLogType.Info:
					return "I";
				case FileLogType.Other:
					return "O";
				// Values outside the enum, possible through a byte cast, are written as U.
				default:
					return "U";
			}
		}
	}
}
