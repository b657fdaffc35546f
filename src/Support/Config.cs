/*
 * Keeps an in-memory copy of the application's Settings.Default values in public fields, so the
 * rest of the program can read serial-port, debug, limit and file-location options from one
 * object. GetAll fills the fields from the settings store. It then checks the three storage
 * directories and fills any that are empty from folder fallbacks, and saves those fallbacks back.
 * SaveAll writes every loaded field back in one pass, while the smaller Save methods update a
 * single field and its setting together and save at once. Errors from GetAll are rethrown to the
 * caller, but the Save methods report failures through the owning Main and a message box instead.
 */
using System;
using System.Windows.Forms;

using BeldaZa.Properties;

namespace BeldaZa.Support
{
	public class Config
	{
		/// <summary>
		/// Used only by the Save methods to post an error line to the owning window when persisting
		/// fails.
		/// </summary>
		private Main _main;
		/// <summary>
		/// Placeholder given to string fields until GetAll or a Save method replaces it, so an
		/// unloaded value shows as this text rather than null.
		/// </summary>
		public const string ERRORSTR = "???";

		public string[] CommPorts;

		/// <summary>
		/// Numeric options start at -1, which marks them as not yet read from settings.
		/// </summary>
		public long Baud = -1;
		public int Databits = -1;
		public int Stopbits = -1;
		public string CommPort = ERRORSTR;
		public string Parity = ERRORSTR;

		public bool DebugLogging = false;
		public string DebugLogDir = ERRORSTR;
		public string RunLogDir = ERRORSTR;
		public bool DebugInMsg = false;
		public bool DebugOutMsg = false;
		public bool DebugComm = false;
		public bool DebugForm = false;

		public int HardwareTrigger = 0;

		/// <summary>
		/// Starts as a wildcard pattern rather than ERRORSTR until a real file name is stored.
		/// </summary>
		public string LastSeriesFile = "*.xml";
		public string SeriesFileDir = ERRORSTR;
		public string DataOldFileDir = ERRORSTR;
		public string DataNewFileDir = ERRORSTR;

		public string LastTTLFile = "*.xml";
		public string TTLFileDir = ERRORSTR;
		public string DataOldTTLFileDir = ERRORSTR;
		public string DataNewTTLFileDir = ERRORSTR;

		public int CycleMin = -1;
		public int CycleMax = -1;
		public int DelayMin = -1;
		public int DelayMax = -1;
		public int OnMin = -1;
		public int OnMax = -1;
		public int DurationMin = -1;
		public int DurationMax = -1;
		public int DurationDefault = -1;
		public double PressureMin = -1;
		public double PressureMax = -1;
		public int TimeOut = -1;
		public int RetryTime = -1;
		public int VersionPoll = -1;
		public int PressurePoll = -1;
		public int SeqRunMin = -1;
		public int SeqRunMax = -1;
		public int SeriesRunMin = -1;
		public int SeriesRunMax = -1;
		public string Password = ERRORSTR;

		/// <summary>
		/// The Main instance must not be null if any Save method may hit an exception, because the
		/// catch blocks call PostResults on it.
		/// </summary>
		public Config(Main top)
		{
			_main = top;
		}

		/// <summary>
		/// Loads every option from Settings.Default and then repairs the storage directories in
		/// three stages. Each inner stage catches its own failure and rethrows with a
		/// stage-specific message, which the outer catch wraps again. An example result is "Config
		/// GetAll ERROR =&gt;[ERROR: failed to get path to common data file storage area; ...]".
		/// </summary>
		public void GetAll()
		{

			try
			{
                this.CommPorts = SupportFuncs.CommPorts;
                this.Baud = Settings.Default.Baud;
                this.Databits = Settings.Default.DataBits;
                this.Stopbits = Settings.Default.StopBits;
                this.CommPort = Settings.Default.CommPort;
                this.Parity = Settings.Default.Parity;

                this.DebugLogging = Settings.Default.DebugLogging;
                this.DebugLogDir = Settings.Default.DebugLogDir;
                this.RunLogDir = Settings.Default.RunLogDir;
                this.LastSeriesFile = Settings.Default.LastSeriesFile;
                this.SeriesFileDir = Settings.Default.SeriesFileDir;

				this.CycleMin = Settings.Default.CycleMin;
				this.CycleMax = Settings.Default.CycleMax;
				this.DelayMin = Settings.Default.DelayMin;
				this.DelayMax = Settings.Default.DelayMax;
				this.SeqRunMin = Settings.Default.SeqRunMin;
				this.SeqRunMax = Settings.Default.SeqRunMax;
				this.SeriesRunMin = Settings.Default.SeriesRunMin;
                this.SeriesRunMax = Settings.Default.SeriesRunMax;
				this.OnMin = Settings.Default.OnMin;
				this.OnMax = Settings.Default.OnMax;
				this.DurationMin = Settings.Default.DurationMin;
				this.DurationMax = Settings.Default.DurationMax;
                this.DurationDefault = Settings.Default.DurationDefault;
				this.PressureMin = Settings.Default.PressureMin;
				this.PressureMax = Settings.Default.PressureMax;
				this.TimeOut = Settings.Default.TimeOut;
				this.RetryTime = Settings.Default.RetryTime;
				this.VersionPoll = Settings.Default.VersionPoll;
                this.PressurePoll = Settings.Default.PressurePoll;

                this.DebugInMsg = Settings.Default.DebugMsgIn;
				this.DebugOutMsg = Settings.Default.DebugMsgOut;
				this.DebugComm = Settings.Default.DebugComm;
				this.DebugForm = Settings.Default.DebugForm;

                this.Password = Settings.Default.Password;

                this.HardwareTrigger = Settings.Default.HardwareTrigger;

				try
				{
					// An empty stored path skips verification, while a non-empty path that
					// VerifyDirectory rejects is cleared to "". Either way the empty value lets
					// the fallback stages below fill it.
					if(this.SeriesFileDir != "" && !SupportFuncs.VerifyDirectory(this.SeriesFileDir, false)) this.SeriesFileDir = "";
					if(this.DebugLogDir != "" && !SupportFuncs.VerifyDirectory(this.DebugLogDir, false)) this.DebugLogDir = "";
					if(this.RunLogDir != "" && !SupportFuncs.VerifyDirectory(this.RunLogDir, false)) this.RunLogDir = "";
				}
				catch(System.Exception e) 
				{
					// If the checks throw, all three directories are cleared before rethrowing, so
					// no half-verified path stays in the fields.
					this.SeriesFileDir = "";
					this.DebugLogDir = "";
					this.RunLogDir = "";
					throw new System.Exception("ERROR: failed to Checking Paths to file storage areas, " + e.Message);
				}
				try
				{
					// First fallback is a folder under the user's Personal (Documents) folder.
					// Unlike the check above, VerifyDirectory is called here with true.
					this.DataOldFileDir = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "ZENLELIA");
					bool ok = SupportFuncs.VerifyDirectory(this.DataOldFileDir, true);
					// A failed check leaves DataOldFileDir empty and leaves the empty directories
					// untouched, so the next stage can try its folder.
					if(!ok) this.DataOldFileDir = "";
					if(SeriesFileDir == "") 
					{
						if(ok) 
						{
							SeriesFileDir = DataOldFileDir;
							// The fallback is written to the settings store as well as the field,
							// so the Save below persists it. For example, a stale SeriesFileDir
							// cleared above ends up stored as the Documents folder.
							Settings.Default.SeriesFileDir = SeriesFileDir;
						}
					}
					if(DebugLogDir == "") 
					{
						if(ok) 
						{
							DebugLogDir = DataOldFileDir;
							Settings.Default.DebugLogDir = DebugLogDir; 
						}
					}
					if(RunLogDir == "") 
					{
						if(ok) 
						{
							RunLogDir = DataOldFileDir;
							Settings.Default.RunLogDir = RunLogDir; 
						}
					}
				}
				catch(System.Exception e) 
				{
					throw new System.Exception("ERROR: failed to get path to default file storage areas with config file dirs empty, " + e.Message);
				}
				try
				{
					// Second fallback is a folder under CommonApplicationData. It only fills
					// directories still empty after the Documents stage, which happens when that
					// stage's folder failed verification.
					this.DataNewFileDir = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "ZENLELIA");
					bool ok = SupportFuncs.VerifyDirectory(this.DataNewFileDir, true);
					if(!ok) this.DataNewFileDir = "";
					if(SeriesFileDir == "") 
					{
						if(ok) 
						{
							SeriesFileDir = DataNewFileDir;
							Settings.Default.SeriesFileDir = SeriesFileDir;
						}
					}
					if(DebugLogDir == "") 
					{
						if(ok) 
						{
							DebugLogDir = DataNewFileDir;
							Settings.Default.DebugLogDir = DebugLogDir;
						}
					}
					if(RunLogDir == "") 
					{
						if(ok) 
						{
							RunLogDir = DataNewFileDir;
							Settings.Default.RunLogDir = RunLogDir;
						}
					}
				}
				catch(System.Exception e) 
				{
					throw new System.Exception("ERROR: failed to get path to common data file storage area; " + e.Message);
				}
                // Reached only when no stage threw, and persists any fallback paths assigned
                // above.
                Settings.Default.Save();
			}
			catch(System.Exception e)
			{
				throw new System.Exception("Config GetAll ERROR =>[" + e.Message + "]");
			}
		}

		/// <summary>
		/// Copies the fields back into Settings.Default and saves. Fields still at -1 or ERRORSTR
		/// are written as they are, so GetAll should run first. A failure is shown to the user and
		/// not rethrown, so callers cannot tell whether the save succeeded.
		/// </summary>
		public void SaveAll()
		{
			try
			{
                Settings.Default.Baud = this.Baud;
                Settings.Default.DataBits = this.Databits;
                Settings.Default.StopBits = this.Stopbits;
                Settings.Default.CommPort = this.CommPort;
                Settings.Default.Parity = this.Parity;

                Settings.Default.DebugLogging = this.DebugLogging;
                Settings.Default.DebugLogDir = this.DebugLogDir;
                Settings.Default.RunLogDir = this.RunLogDir;
                Settings.Default.LastSeriesFile = this.LastSeriesFile;
                Settings.Default.SeriesFileDir = this.SeriesFileDir;

				Settings.Default.CycleMin = this.CycleMin;
				Settings.Default.CycleMax = this.CycleMax;
				Settings.Default.DelayMin = this.DelayMin;
				Settings.Default.DelayMax = this.DelayMax;
				Settings.Default.SeqRunMin = this.SeqRunMin;
				Settings.Default.SeqRunMax = this.SeqRunMax;
				Settings.Default.SeriesRunMin = this.SeriesRunMin;
                Settings.Default.SeriesRunMax = this.SeriesRunMax;
				Settings.Default.OnMin = this.OnMin;
				Settings.Default.OnMax = this.OnMax;
				Settings.Default.DurationMin = this.DurationMin;
				Settings.Default.DurationMax = this.DurationMax;
                Settings.Default.DurationDefault = this.DurationDefault;
				Settings.Default.PressureMin = this.PressureMin;
				Settings.Default.PressureMax = this.PressureMax;
				Settings.Default.TimeOut = this.TimeOut;
				Settings.Default.VersionPoll = this.VersionPoll;
				Settings.Default.PressurePoll = this.PressurePoll;

				Settings.Default.DebugMsgIn = this.DebugInMsg;
				Settings.Default.DebugMsgOut = this.DebugOutMsg;
				Settings.Default.DebugComm = this.DebugComm;
				Settings.Default.DebugForm = this.DebugForm;

                Settings.Default.Password = this.Password;

                Settings.Default.HardwareTrigger = this.HardwareTrigger;

                Settings.Default.Save();
			}
			catch(System.Exception e)
			{
				_main.PostResults("ERROR: failed Configuration Set");
                MessageBox.Show("ERROR: Failed Configuration SaveAll => " + e.Message); 
			}
		}

		/// <summary>
		/// Stores and saves only the port setting. The CommPort field itself is left unchanged.
		/// </summary>
		public void SaveCommPort(string comm)
		{
			try
			{
				Settings.Default.CommPort = comm;
                Settings.Default.Save();
			}
			catch(System.Exception e)
			{
				_main.PostResults("ERROR: failed Configuration SaveCommPort");
                MessageBox.Show("ERROR: Failed Configuration SaveCommPort => " + e.Message); 
			}
		}

		public void SaveSeriesFileInfo(string path, string file)
		{
			try
			{
				// The chained assignment updates both the field and the setting. The field keeps
				// the new value even if Save then throws.
				Settings.Default.LastSeriesFile = LastSeriesFile = file;
				Settings.Default.SeriesFileDir = SeriesFileDir = path;

				Settings.Default.Save();
			}
			catch(System.Exception e)
			{
				_main.PostResults("ERROR: failed Configuration SaveSeriesFileInfo");
                MessageBox.Show("ERROR: Failed Configuration SaveSeriesFileInfo => " + e.Message); 
			}
		}

		/// <summary>
		/// Works like SaveSeriesFileInfo but for the TTL file name and directory.
		/// </summary>
		public void SaveTTLFileInfo(string path, string file)
		{
			try
			{
				Settings.Default.LastTTLFile = LastTTLFile = file;
				Settings.Default.TTLFileDir = TTLFileDir = path;

				Settings.Default.Save();
			}
			catch(System.Exception e)
			{
				_main.PostResults("ERROR: failed Configuration SaveSeriesFileInfo");
                MessageBox.Show("ERROR: Failed Configuration SaveSeriesFileInfo => " + e.Message); 
			}
		}

		/// <summary>
		/// The path is saved as given, without the VerifyDirectory check that GetAll applies.
		/// </summary>
		public void SaveDebugLogDir(string path)
		{
			try
			{
				Settings.Default.DebugLogDir = DebugLogDir = path;

				Settings.Default.Save();
			}
			catch(System.Exception e)
			{
				_main.PostResults("ERROR: failed Configuration SaveDebugLogDir");
                MessageBox.Show("ERROR: Failed Configuration SaveDebugLogDir => " + e.Message); 
			}
		}

		/// <summary>
		/// The new run-log directory is stored without verification, in the same way as
		/// SaveDebugLogDir.
		/// </summary>
		public void SaveRunLogDir(string path)
		{
			try
			{
				Settings.Default.RunLogDir = RunLogDir = path;

				Settings.Default.Save();
			}
			catch(System.Exception e)
			{
				_main.PostResults("ERROR: failed Configuration SaveDebugLogDir");
                MessageBox.Show("ERROR: Failed Configuration SaveDebugLogDir => " + e.Message); 
			}
		}

		/// <summary>
		/// Updates the logging flag in both places and saves at once, so the change survives a
		/// restart even if SaveAll is never called.
		/// </summary>
		internal void SaveDebugFileLogging(bool bDebug)
		{
			try
			{
				Settings.Default.DebugLogging = DebugLogging = bDebug;
				Settings.Default.Save();
			}
			catch(System.Exception e)
			{
				_main.PostResults("ERROR: failed Configuration SaveDebugFileLogging");
                MessageBox.Show("ERROR: Failed Configuration SaveDebugFileLogging => " + e.Message); 
			}
		}
	}
}
