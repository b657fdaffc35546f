//------------------------------------------------------------------------------
// The program's user settings, read and saved by Support.Config.
//------------------------------------------------------------------------------

namespace BeldaZa.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// ApplicationSettingsBase.Synchronized wraps the one shared instance, so access through
        /// the indexer is synchronized across threads; Default returns this wrapper.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        /// <summary>
        /// The single instance for the process, so a value set anywhere is seen by every reader
        /// before and after Save.
        /// </summary>
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        // Mono writes untouched string settings back empty: assign each one before saving.
        public override void Save() {
            // Reading each property through the indexer gives its current or default value, and
            // writing that value back marks it as assigned. The provider then writes every
            // property out, including ones never touched this session.
            foreach (global::System.Configuration.SettingsProperty property in this.Properties) {
                this[property.Name] = this[property.Name];
            }
            // Runs only after the loop, so all values are already marked as assigned when the
            // provider writes the user-scoped store.
            base.Save();
        }
        
        /// <summary>
        /// Each default is text, converted by the settings system to the property's type; "115200"
        /// becomes a long here.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("115200")]
        public long Baud {
            get {
                // The indexer returns object and each getter unboxes with a direct cast. A stored
                // value of another type throws InvalidCastException, so a property's declared type
                // must not change without its default and its saved values changing with it.
                return ((long)(this["Baud"]));
            }
            set {
                // Setters change only the in-memory value; nothing reaches disk until Save.
                this["Baud"] = value;
            }
        }
        
        /// <summary>
        /// DataBits and StopBits are plain ints with no range check here, so any int assigned is
        /// kept and saved.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8")]
        public int DataBits {
            get {
                return ((int)(this["DataBits"]));
            }
            set {
                this["DataBits"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int StopBits {
            get {
                return ((int)(this["StopBits"]));
            }
            set {
                this["StopBits"] = value;
            }
        }
        
        /// <summary>
        /// Default is a Unix-style device path; any string is accepted.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/dev/ttyUSB0")]
        public string CommPort {
            get {
                return ((string)(this["CommPort"]));
            }
            set {
                this["CommPort"] = value;
            }
        }
        
        /// <summary>
        /// Parity is stored as text with no conversion or check here, so its spelling must match
        /// what the reading code expects.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("NONE")]
        public string Parity {
            get {
                return ((string)(this["Parity"]));
            }
            set {
                this["Parity"] = value;
            }
        }
        
        /// <summary>
        /// DebugLogging and the DebugMsgIn, DebugMsgOut, DebugComm and DebugForm flags below all
        /// default to false when no saved value exists.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DebugLogging {
            get {
                return ((bool)(this["DebugLogging"]));
            }
            set {
                this["DebugLogging"] = value;
            }
        }
        
        /// <summary>
        /// The three directory settings (debug log, run log, series files) and TTLFileDir start as
        /// empty strings until a directory is stored.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DebugLogDir {
            get {
                return ((string)(this["DebugLogDir"]));
            }
            set {
                this["DebugLogDir"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RunLogDir {
            get {
                return ((string)(this["RunLogDir"]));
            }
            set {
                this["RunLogDir"] = value;
            }
        }
        
        /// <summary>
        /// The default is a wildcard pattern rather than a file name, so this holds a pattern until
        /// a real path is saved. LastTTLFile has the same default.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("*.xml")]
        public string LastSeriesFile {
            get {
                return ((string)(this["LastSeriesFile"]));
            }
            set {
                this["LastSeriesFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SeriesFileDir {
            get {
                return ((string)(this["SeriesFileDir"]));
            }
            set {
                this["SeriesFileDir"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("*.xml")]
        public string LastTTLFile {
            get {
                return ((string)(this["LastTTLFile"]));
            }
            set {
                this["LastTTLFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TTLFileDir {
            get {
                return ((string)(this["TTLFileDir"]));
            }
            set {
                this["TTLFileDir"] = value;
            }
        }
        
        /// <summary>
        /// Each Min and Max is its own setting; this class does not tie the pair together, so a Min
        /// saved above its Max is kept as it is. The defaults here are 100 and 10000.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int CycleMin {
            get {
                return ((int)(this["CycleMin"]));
            }
            set {
                this["CycleMin"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10000")]
        public int CycleMax {
            get {
                return ((int)(this["CycleMax"]));
            }
            set {
                this["CycleMax"] = value;
            }
        }
        
        /// <summary>
        /// DelayMin and DelayMax default to 0 and 20 and, like every Min and Max pair, are stored
        /// separately.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DelayMin {
            get {
                return ((int)(this["DelayMin"]));
            }
            set {
                this["DelayMin"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public int DelayMax {
            get {
                return ((int)(this["DelayMax"]));
            }
            set {
                this["DelayMax"] = value;
            }
        }
        
        /// <summary>
        /// SeqRunMin and SeqRunMax default to 1 and 3000; SeriesRunMin and SeriesRunMax below
        /// default to 1 and 1000.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int SeqRunMin {
            get {
                return ((int)(this["SeqRunMin"]));
            }
            set {
                this["SeqRunMin"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3000")]
        public int SeqRunMax {
            get {
                return ((int)(this["SeqRunMax"]));
            }
            set {
                this["SeqRunMax"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int SeriesRunMin {
            get {
                return ((int)(this["SeriesRunMin"]));
            }
            set {
                this["SeriesRunMin"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        public int SeriesRunMax {
            get {
                return ((int)(this["SeriesRunMax"]));
            }
            set {
                this["SeriesRunMax"] = value;
            }
        }
        
        /// <summary>
        /// OnMin and OnMax default to 0 and 10000.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int OnMin {
            get {
                return ((int)(this["OnMin"]));
            }
            set {
                this["OnMin"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10000")]
        public int OnMax {
            get {
                return ((int)(this["OnMax"]));
            }
            set {
                this["OnMax"] = value;
            }
        }
        
        /// <summary>
        /// The duration bounds default to 1 and 10000; DurationDefault starts at 50, inside that
        /// range, but nothing here keeps it inside after edits.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int DurationMin {
            get {
                return ((int)(this["DurationMin"]));
            }
            set {
                this["DurationMin"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10000")]
        public int DurationMax {
            get {
                return ((int)(this["DurationMax"]));
            }
            set {
                this["DurationMax"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public int DurationDefault {
            get {
                return ((int)(this["DurationDefault"]));
            }
            set {
                this["DurationDefault"] = value;
            }
        }
        
        /// <summary>
        /// The pressure bounds are doubles, unlike the other Min and Max pairs, so their getters
        /// unbox to double and an int stored here would fail the cast.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double PressureMin {
            get {
                return ((double)(this["PressureMin"]));
            }
            set {
                this["PressureMin"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double PressureMax {
            get {
                return ((double)(this["PressureMax"]));
            }
            set {
                this["PressureMax"] = value;
            }
        }
        
        /// <summary>
        /// TimeOut, RetryTime, VersionPoll and PressurePoll are plain ints stored without a range
        /// check; their defaults are 5000, 500, 1000 and 1000.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5000")]
        public int TimeOut {
            get {
                return ((int)(this["TimeOut"]));
            }
            set {
                this["TimeOut"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        public int RetryTime {
            get {
                return ((int)(this["RetryTime"]));
            }
            set {
                this["RetryTime"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        public int VersionPoll {
            get {
                return ((int)(this["VersionPoll"]));
            }
            set {
                this["VersionPoll"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        public int PressurePoll {
            get {
                return ((int)(this["PressurePoll"]));
            }
            set {
                this["PressurePoll"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DebugMsgIn {
            get {
                return ((bool)(this["DebugMsgIn"]));
            }
            set {
                this["DebugMsgIn"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DebugMsgOut {
            get {
                return ((bool)(this["DebugMsgOut"]));
            }
            set {
                this["DebugMsgOut"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DebugComm {
            get {
                return ((bool)(this["DebugComm"]));
            }
            set {
                this["DebugComm"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DebugForm {
            get {
                return ((bool)(this["DebugForm"]));
            }
            set {
                this["DebugForm"] = value;
            }
        }
        
        /// <summary>
        /// User-scoped like every setting here, so each user can hold a different value, and Save
        /// writes it with the rest.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("galileo")]
        public string Password {
            get {
                return ((string)(this["Password"]));
            }
            set {
                this["Password"] = value;
            }
        }
        
        /// <summary>
        /// Stored as an int, default 0, with no range check.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int HardwareTrigger {
            get {
                return ((int)(this["HardwareTrigger"]));
            }
            set {
                this["HardwareTrigger"] = value;
            }
        }
    }
}
