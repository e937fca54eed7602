/*
 * Holds the application's one settings store. It is created on first access to Instance and wraps
 * a Parameters object, which ReadXML loads from an XML file under the user's local application
 * data folder and WriteXML saves back while rotating up to three backups. Callers change settings
 * through properties that write straight into Parameters, or through methods that manage display
 * and radio profiles and the aircraft-title mappings that point to them by guid. ReadXML must run
 * before the profile and mapping methods, since a fresh Parameters leaves those lists null.
 * Logging appends timestamped lines to a per-run file in the same folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Xml.Serialization;

namespace VRItoMelbetraAAOBridge.Settings {
    public class Definitions {

        #region variables

        /// <summary>
        /// Set once, by the first read of Instance.
        /// </summary>
        private static Definitions instance = null;

        public static bool DEBUG_MODE = false;

        public string version;                      // Version of Software in Format X.YZ buildXYZ

        public static DateTime dt1970 = new DateTime(1970, 1, 1);
        public static double NmInFeet = 6076.12;    // 1 NM  = 6076.12 feet
        public static double NmInMeters = 1852;     // 1 NM  = 1852 meters
        public static double FeetInMeters = 0.3048; // 1 ft  = 0.3048 m
        public static double MetersInFeet = 1 / FeetInMeters;   // 1m = 3.28083989501 ft
        public static double FeetPerSecondInKnots = 0.592484;   // 1 ft_per_s = 0.592484 knots
        public static double KnotsInFeetPerSecond = 1.6878092;  // 1 knot = 1.6878092 feets_per_s

        /// <summary>
        /// Opening tokens of variable references, as they appear in defDp's display strings, for
        /// example "(A:AUTOPILOT MASTER, Bool)".
        /// </summary>
        public static string[] varGetHeaders = new string[] { "(A:", "(P:", "(E:", "(L:", "(H:", "(PMDG:" };   

        #endregion

        #region webapi
        /// <summary>
        /// WPF pack URIs of two images built into the application's resources.
        /// </summary>
        public static string iconDisConnected = "pack://application:,,,/VRItoMelbetraAAOBridge;component/Resources/led_circle_green_dark.png";
        public static string iconConnected = "pack://application:,,,/VRItoMelbetraAAOBridge;component/Resources/led_circle_green_bright_dark.png";

        /// <summary>
        /// These properties and the three below read and write Parameters directly. A change is
        /// stored on disk only by the next WriteXML.
        /// </summary>
        public int WebApiID
        {
            set { parameters.webApiSetID = value; }
            get { return parameters.webApiSetID; }
        }
        public string WebApiIP
        {
            set { parameters.webApiIP = value; }
            get { return parameters.webApiIP; }
        }
        public int WebApiPort
        {
            set { parameters.webApiPort = value; }
            get { return parameters.webApiPort; }
        }
        public int FastTurnTimeout
        {
            set { parameters.fastTurnTimeout = value; }
            get { return parameters.fastTurnTimeout; }
        }

        #endregion

        #region Display
        /// <summary>
        /// Keeps at most one mapping per title: a title that already exists gets the new guid in
        /// place, and anything else is appended. A null or empty title is ignored. The guid is not
        /// checked against the existing profiles.
        /// </summary>
        public void AddDisplayMapping(string title, Guid profGuid) {
            if (title == null || title.Length == 0) return;
            foreach (var dam in parameters.profileMappings) {
                if (dam.AircraftTitle != null && dam.AircraftTitle.Equals(title)) {
                    dam.profileGuid = profGuid;
                    return;
                }
            }
            DisplayAircraftMapping dm = new DisplayAircraftMapping();
            dm.AircraftTitle = title;
            dm.profileGuid = profGuid;
            parameters.profileMappings.Add(dm);
        }
        /// <summary>
        /// Same rule as AddDisplayMapping, applied to the radio mappings.
        /// </summary>
        public void AddRadioMapping(string title, Guid profGuid) {
            if (title == null || title.Length == 0) return;
            foreach (var dam in parameters.radioMappings) {
                if (dam.AircraftTitle != null && dam.AircraftTitle.Equals(title)) {
                    dam.profileGuid = profGuid;
                    return;
                }
            }
            RadioAircraftMapping dm = new RadioAircraftMapping();
            dm.AircraftTitle = title;
            dm.profileGuid = profGuid;
            parameters.radioMappings.Add(dm);
        }
        /// <summary>
        /// Removes the first mapping with a matching title and returns at once, so the list is
        /// never changed while its enumeration goes on.
        /// </summary>
        public void RemoveRadioMapping(string title, Guid profGuid) {
            if (title == null || title.Length == 0) return;
            foreach (var dam in parameters.radioMappings) {
                if (dam.AircraftTitle != null && dam.AircraftTitle.Equals(title)) {
                    parameters.radioMappings.Remove(dam);
                    return;
                }
            }
        }
        /// <summary>
        /// Falls back to defDp in three cases: the title is null, no mapping matches it, or the
        /// mapped guid no longer names a stored profile. The radio lookup below returns null in
        /// those cases.
        /// </summary>
        public DisplayProfile GetProfileForAircraft(string title) {
            if (title != null) {
                foreach (var dam in parameters.profileMappings) {
                    if (dam.AircraftTitle != null && dam.AircraftTitle.Equals(title)) {
                        foreach (var dp in parameters.displayProfiles) {
                            if (dp.guid.Equals(dam.profileGuid)) {
                                return dp;
                            }
                        }
                    }
                }
            }
            return defDp;
        }
        public RadioProfile GetRadioForAircraft(string title) {
            if (title != null) {
                foreach (var dam in parameters.radioMappings) {
                    if (dam.AircraftTitle != null && dam.AircraftTitle.Equals(title)) {
                        foreach (var dp in parameters.radioProfiles) {
                            if (dp.guid.Equals(dam.profileGuid)) {
                                return dp;
                            }
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Counts how many aircraft mappings point at the given profile guid; 0 means no aircraft
        /// uses it.
        /// </summary>
        public int GetNumberOfProfileMappings(Guid guid) {
            int number = 0;
            foreach (DisplayAircraftMapping dm in parameters.profileMappings) {
                if (dm.profileGuid.Equals(guid)) {
                    number++;
                }
            }
            return number;
        }
        public int GetNumberOfRadioMappings(Guid guid) {
            int number = 0;
            foreach (var dm in parameters.radioMappings) {
                if (dm.profileGuid.Equals(guid)) {
                    number++;
                }
            }
            return number;
        }

        /// <summary>
        /// Matching mappings are collected first and removed afterwards, because removing inside
        /// the foreach would break the enumeration. The profile itself is removed with an immediate
        /// return for the same reason. Page lists of other profiles that still hold this guid are
        /// pruned by ReadXML on the next load.
        /// </summary>
        public void DeleteProfile(Guid todel) {
            List<DisplayAircraftMapping> dam2Del = new List<DisplayAircraftMapping>();
            foreach (var dm in parameters.profileMappings) {
                if (dm.profileGuid.Equals(todel)) {
                    dam2Del.Add(dm);
                }
            }
            foreach (var x in dam2Del) {
                parameters.profileMappings.Remove(x);
            }
            foreach (var dp in parameters.displayProfiles) {
                if (dp.guid.Equals(todel)) {
                    parameters.displayProfiles.Remove(dp);
                    return;
                }
            }
        }
        /// <summary>
        /// Same two-step removal as DeleteProfile, for radio profiles and their mappings.
        /// </summary>
        public void DeleteRadio(Guid todel) {
            List<RadioAircraftMapping> dam2Del = new List<RadioAircraftMapping>();
            foreach (var dm in parameters.radioMappings) {
                if (dm.profileGuid.Equals(todel)) {
                    dam2Del.Add(dm);
                }
            }
            foreach (var x in dam2Del) {
                parameters.radioMappings.Remove(x);
            }
            foreach (var dp in parameters.radioProfiles) {
                if (dp.guid.Equals(todel)) {
                    parameters.radioProfiles.Remove(dp);
                    return;
                }
            }
        }

        /// <summary>
        /// Matches only on the four display strings, so a profile with another guid or description
        /// still counts as similar. Returns null when none matches.
        /// </summary>
        public DisplayProfile GetSimilarProfile(DisplayProfile check) {
            foreach (DisplayProfile dp in parameters.displayProfiles) {
                if (dp.MainDisplayBottomLeft.Equals(check.MainDisplayBottomLeft) &&
                    dp.MainDisplayTopLeft.Equals(check.MainDisplayTopLeft) &&
                    dp.MainDisplayBottomRight.Equals(check.MainDisplayBottomRight) &&
                    dp.MainDisplayTopRight.Equals(check.MainDisplayTopRight) )  {
                    return dp;
                }
            }
            return null;
        }

        /// <summary>
        /// An equal entry is removed first, so the list holds the profile once, now at the end.
        /// </summary>
        public void AddProfile(DisplayProfile newdp) {
            if (parameters.displayProfiles.Contains(newdp)) parameters.displayProfiles.Remove(newdp);
            parameters.displayProfiles.Add(newdp);
        }
        public void AddRadio(RadioProfile newdp) {
            if (parameters.radioProfiles.Contains(newdp)) parameters.radioProfiles.Remove(newdp);
            parameters.radioProfiles.Add(newdp);
        }
        /// <summary>
        /// Returns the stored list itself, not a copy, so changes made by the caller go into what
        /// WriteXML saves.
        /// </summary>
        public List<DisplayProfile> GetAllProfiles() {
            return parameters.displayProfiles;
        }
        public List <RadioProfile> GetAllRadios() {
            return parameters.radioProfiles;
        }
        /// <summary>
        /// Unknown guids give defDp. GetRadio below gives null instead.
        /// </summary>
        public DisplayProfile GetProfile(Guid guid) {
            foreach (DisplayProfile dp in parameters.displayProfiles) {
                if (dp.guid.Equals(guid)) {
                    return dp;
                }
            }
            return defDp;
        }
        public RadioProfile GetRadio(Guid guid) {
            foreach (var dp in parameters.radioProfiles) {
                if (dp.guid.Equals(guid)) {
                    return dp;
                }
            }
            return null;
        }

        #endregion

        #region device mapping

        /// <summary>
        /// Creates the list on first use, so callers always get a non-null list that is stored in
        /// Parameters.
        /// </summary>
        public List<Device> VriDevices {
            get {
                if (parameters.vriDevices == null) {
                    parameters.vriDevices = new List<Device>();
                }
                return parameters.vriDevices;
            }
        }

        #endregion

        #region user parameters

        private Parameters parameters;

        /// <summary>
        /// Built in the constructor. ReadXML adds defDp to displayProfiles whenever that list is
        /// empty.
        /// </summary>
        public DisplayProfile defDp;
        public RadioProfile defRad;

        public string configPath;
        public string configFile;
        private string logFileName;
        #endregion

        #region initialize

        /// <summary>
        /// The steps depend on order: the config folder has to exist before CleanUpLogs scans it,
        /// and logFileName has to be set before anything is logged.
        /// </summary>
        private Definitions() {
            parameters = new Parameters();

            // Version is current software version in format X.YZ Bxx where xx indicates build number
            version = Assembly.GetEntryAssembly().GetName().Version.Major.ToString() +
                "." +
                make2Digits(Assembly.GetEntryAssembly().GetName().Version.Minor) +
                " b" +
                make2Digits(Assembly.GetEntryAssembly().GetName().Version.Build);

            // Produces LocalApplicationData\MELBETRA_SI\VRIBridge.
            configPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
                Path.DirectorySeparatorChar +
                "MELBETRA_SI" +
                Path.DirectorySeparatorChar +
                "VRIBridge";
            if (!Directory.Exists(configPath)) {
                Directory.CreateDirectory(configPath);
            }

            configFile = Path.Combine(configPath, "MelbetraVriBridgeProfile.xml");
            // Named by time of day only, so a start at 09:05:07 writes BridgeLog_090507.txt. A
            // start at the same second on another day appends to that file if it still exists.
            logFileName = Path.Combine(configPath, "BridgeLog_" + make2Digits(DateTime.Now.Hour) + make2Digits(DateTime.Now.Minute) + make2Digits(DateTime.Now.Second) + ".txt");
            CleanUpLogs();
            defDp = new DisplayProfile();
            // A fixed guid gives the default profile the same identity on every run, so mappings
            // saved with it keep resolving.
            defDp.guid = new Guid("6e8cf632-558d-4ebf-ac62-2c200adccb52");
            defDp.description = "Default";
            defDp.MainDisplayTopLeft = "%(A:AUTOPILOT MASTER, Bool) 1 ==%{if}AP{else}  {end} SPD %(A:BRAKE PARKING POSITION, Bool) 1 ==%{if}PrkBrk!{else}       {end}  ";
            defDp.MainDisplayBottomLeft = "%(A:AUTOPILOT FLIGHT DIRECTOR ACTIVE, Bool) 1 ==%{if}FD{else}  {end} %(A:AUTOPILOT AIRSPEED HOLD VAR, knots)%!03d! QNH %(A:Kohlsman setting mb, Millibars)%!04d! ";
            defDp.MainDisplayTopRight = "HDG   ALT   V/S ";
            defDp.MainDisplayBottomRight = "%(A:AUTOPILOT HEADING LOCK DIR, degrees)%!03d!  %(A:AUTOPILOT ALTITUDE LOCK VAR, feet)%!05d! %(A:AUTOPILOT VERTICAL HOLD VAR, feet/minute)%!+04d!";
            defRad = new RadioProfile();
            defRad.description = "Default";
            defRad.guid = Guid.Empty;
        }
        public static Definitions Instance {
            get {
                if (instance == null) {
                    instance = new Definitions();
                }
                return instance;
            }
        }
        #endregion

        #region read/write xml

        /// <summary>
        /// With no config file yet, it starts from fresh Parameters. A load error asks the user
        /// whether to continue. Cancel shuts the application down; OK discards the stored data and
        /// starts from fresh Parameters. Afterwards every list is non-null, and displayProfiles
        /// holds at least defDp.
        /// </summary>
        public void ReadXML()
        {
            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(Parameters));
                using (var configReader = new StreamReader(configFile))
                {
                    this.parameters = (Parameters)ser.Deserialize(configReader);
                    logIt("Config file read OK: " + parameters.vriDevices.Count.ToString() + " Devices");
                }
            }
            catch (FileNotFoundException)
            {
                logIt("No config file yet: " + configFile);
                // null sends the code below to build a fresh Parameters.
                this.parameters = null;
            }
            catch (Exception e)
            {
                logIt("Error reading config file: " + e.Message);
                logIt("Path: " + configFile);
                if (MessageBox.Show("Error when loading the configuration database:\n" + e.Message + "\nIf you continue, all previous data will be lost.", "XML Error", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                {
                    // Shutdown does not end this method, so return skips the rest of the setup.
                    System.Windows.Application.Current.Shutdown();
                    return;
                }
                else
                {
                    this.parameters = null;
                }
            }

            if (this.parameters == null)
            {
                logIt("New Parameters");
                this.parameters = new Parameters();
                // The Parameters constructor leaves vriDevices null.
                this.parameters.vriDevices = new List<Device>();
            }

            // Add default profile if not yet there
            if (parameters.displayProfiles == null) {
                parameters.displayProfiles = new List<DisplayProfile>();
            }
            // The default is added only to an empty list; a list holding only user profiles stays
            // without it.
            if (parameters.displayProfiles.Count == 0) {
                parameters.displayProfiles.Add(defDp);
            }

            // Add default mapping if not yet there
            if (parameters.profileMappings == null) {
                parameters.profileMappings = new List<DisplayAircraftMapping>();
            }
            // Add default radio profile if not yet there
            if (parameters.radioProfiles == null) {
                parameters.radioProfiles = new List<RadioProfile>();
            }
            // Add default mapping if not yet there
            if (parameters.radioMappings == null) {
                parameters.radioMappings = new List<RadioAircraftMapping>();
            }

            // Clean
            foreach (var dev in parameters.vriDevices) {
                bool found = false;
                foreach (var rpd in dev.RadioDisplay) {
                    if (rpd.mode == RADIOPANEL_MODE.ADF2) {
                        found = true;
                        break;
                    }
                }
                if (!found) {
                    dev.InitializeRadios();
                }
            }

            // for multi displays
            foreach (var profile in parameters.displayProfiles) {
                if (profile.Pages != null) {
                    // check if subprofiles still exists and remove
                    List<Guid> toDelPages = new List<Guid>();
                    foreach (var subProfileGuid in profile.Pages) {
                        #region check subprofile multi display
                        bool found = false;
                        foreach (var prf in parameters.displayProfiles) {
                            if (prf.guid.Equals(subProfileGuid)) {
                                found = true;
                                break;
                            }
                        }
                        if (!found) {
                            toDelPages.Add(subProfileGuid);
                        }
                        #endregion
                    }
                    foreach (var delP in toDelPages) {
                        profile.Pages.Remove(delP);
                    }
                }
            }
        }
        /// <summary>
        /// Keeps up to three backups: _1 is the newest and _3 the oldest. Existing _1.._n files are
        /// shifted up, the current file becomes _1, and then a new file is written. If writing
        /// fails, the error is logged and parameters are kept.
        /// </summary>
        public void WriteXML()
        {
            try
            {
                // Finds the first free slot. With the main file, _1 and _2 present, id ends at 3.
                // Then _2 moves to _3, _1 moves to _2, and the main file becomes _1. With _3
                // present as well, id reaches 4 and _3 is deleted first. With no main file, id
                // stays 0 and nothing is moved.
                int id = 0;
                string aFile = configFile ?? "";
                while (File.Exists(aFile))
                {
                    id++;
                    aFile = Path.Combine(configPath, "MelbetraVriBridgeProfile_" + id.ToString() + ".xml");
                }
                if (id == 4)
                {
                    File.Delete(Path.Combine(configPath, "MelbetraVriBridgeProfile_3.xml"));
                    id = 3;
                }
                while (id > 1)
                {
                    File.Move(Path.Combine(configPath, "MelbetraVriBridgeProfile_" + (id - 1).ToString() + ".xml"), Path.Combine(configPath, "MelbetraVriBridgeProfile_" + id.ToString() + ".xml"));
                    id--;
                }
                // rename current file
                if (File.Exists(configFile)) File.Move(configFile, Path.Combine(configPath, "MelbetraVriBridgeProfile_1.xml"));

                // When this write fails after the renames, the previous content survives as _1 and
                // the main file may be missing or partial.
                XmlSerializer ser = new XmlSerializer(typeof(Parameters));
                using (var configWriter = new StreamWriter(configFile))
                {
                    ser.Serialize(configWriter, parameters);
                }
            }
            catch (Exception e)
            {
                logIt("Error writing config file: " + e.Message);
            }
        }
        /// <summary>
        /// Pads 0–9 to two digits and keeps the last three digits of 100 and above. For example, 7
        /// gives "07", 42 gives "42" and 1234 gives "234".
        /// </summary>
        public static string make2Digits(int val) {
            string rt = "" + val;
            if (val < 10) rt = "0" + rt;
            if (val >= 100) rt = rt.Substring(rt.Length - 3);
            return rt;
        }
        #endregion

        #region Logging
        /// <summary>
        /// Opens the file in append mode for each line, so every entry is on disk once the call
        /// returns. The timestamp is the culture's date and time plus unpadded milliseconds, so 5
        /// ms prints as ".5".
        /// </summary>
        public void logIt(string s)
        {
            try
            {
                using (var dataLog = new StreamWriter(logFileName, true))
                {
                    DateTime dt = DateTime.Now;
                    dataLog.WriteLine(dt.ToString() + "." + dt.Millisecond.ToString() + " : " + s);
                }
            }
            catch {
                // failed to write to log file? - don't care!!
            }
        }
        /// <summary>
        /// Deletes every .txt file in the config folder last written 3 or more days ago. A file
        /// that cannot be deleted is skipped.
        /// </summary>
        private void CleanUpLogs() {
            // Clean up Old log files
            DirectoryInfo d = new DirectoryInfo(configPath);
            if (d.Exists) {
                FileInfo[] Files = d.GetFiles("*.txt");
                foreach (FileInfo file in Files) {
                    TimeSpan diff = new TimeSpan(DateTime.Now.Ticks - file.LastWriteTime.Ticks);
                    if (diff.TotalDays >= 3) {
                        try {
                            file.Delete();
                        } catch {
                        }
                    }
                }
            }
        }
        #endregion

    }
}
