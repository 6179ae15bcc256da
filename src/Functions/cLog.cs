using System;
using System.Text;
using System.IO;

namespace RenvaVik.Functions
{
	/// <summary>
	/// Single-file log. Before a write, a file larger than MaxSize (default 1,024,000 bytes) is
	/// renamed with a time prefix, so writing starts a new file.
	/// </summary>
	public class cLog
	{
		public enum SplitType : int
		{
			size, date
		}

		string LogFile;
		long MaxSize = 1024 * 1000;
		string DateTimeSplitFormat = "yyyy-MM-dd";

		SplitType mSplitType = SplitType.size;
		public bool AddDateTime = true;
		
		public cLog(string LogFileName)
		{
			LogFile = LogFileName;
		}
		public cLog(string LogFileName, long MaxSize)
		{
			LogFile = LogFileName;
			this.MaxSize = MaxSize;
		}

		private void CheckFile()
		{
			FileInfo fi;
			bool move = false;
			fi = new FileInfo(LogFile);

			if (!Directory.Exists(fi.DirectoryName))
				Directory.CreateDirectory(fi.DirectoryName);

				if (fi.Exists)
				{
					if (fi.Length > MaxSize)
						move = true;
				}

				if (move)
				{
					DateTime dt = DateTime.Now;
					// The prefix is yyMMdd-HHmm, for example "app.log" becomes
					// "YYMMDD-HHMM_app.log" in the same folder. Within the minute that name is
					// taken, the log grows on until the next minute rather than lose lines.
					string moved = fi.DirectoryName + string.Format("\\{0:00}{1:00}{2:00}-{3:00}{4:00}_{5}", dt.Year-2000, dt.Month, dt.Day, dt.Hour, dt.Minute, fi.Name);
					if (!File.Exists(moved))
						fi.MoveTo(moved);
				}
		}
		
		public void LogAdd(string Text)
		{
			// Errors are swallowed, so logging never throws to the caller.
			try
			{
				CheckFile();

				StreamWriter file;
				// Lines are written in windows-1250, and readers need the same encoding.
				file = new StreamWriter(LogFile, true, Encoding.GetEncoding("windows-1250"));
				file.WriteLine((AddDateTime ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "> " : "") + Text);
				file.Close();
			}
			catch { }
		}
	}
}
