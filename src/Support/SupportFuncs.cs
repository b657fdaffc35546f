/*
 * Static helpers with no shared state. They convert between hex text and bytes, empty or create
 * directories while logging errors through Trace instead of throwing, build timestamped text file
 * names, and read version and assembly attributes. They also list serial ports and scale raw
 * waveform samples by a gain and offset, where -1 in either value means no scaling.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;

namespace BeldaZa.Support
{
	public class SupportFuncs
	{		
		public static byte[] HexToByte(string msg)
		{
			// Spaces are removed first, so "0A 1B" and "0A1B" both give {0x0A, 0x1B}. Text of odd
			// length makes the final Substring throw, and non-hex digits make Convert.ToByte
			// throw.
			msg = msg.Replace(" ", "");
			byte[] comBuffer = new byte[msg.Length / 2];
			for (int i = 0; i < msg.Length; i += 2)     
			{
				comBuffer[i / 2] = Convert.ToByte(msg.Substring(i, 2), 16);
			}			
			return comBuffer;
		}

		public static string ByteToHex(byte[] comByte)
		{
			StringBuilder builder = new StringBuilder(comByte.Length * 3);
			foreach(byte data in comByte)
				builder.Append(Convert.ToString(data, 16).PadLeft(2, '0').PadRight(3, ' '));
			return builder.ToString().ToUpper();
		}

		public static bool EmptyDirectory(string dirName)
		{
			try
			{
				// Deletes the contents but keeps the directory itself. The first failure stops the
				// loop, so some items may already be gone. A missing directory throws here and
				// returns false.
				DirectoryInfo dirInfo = new DirectoryInfo(dirName);
				foreach (FileInfo fileInfo in dirInfo.GetFiles() )
					fileInfo.Delete();
				foreach (DirectoryInfo subdirInfo in dirInfo.GetDirectories() )
					subdirInfo.Delete(true);
			}
			catch(System.Exception t)
			{
				Trace.WriteLine("ERROR : Support module : EmptyDirectory : " + t.Message);
				return false;
			}
			return true;
		}

		public static bool VerifyDirectory(string dirPath, bool bCreate) 
		{
			bool exists = false;
			try
			{
				// True when the directory already exists or was just created. False when it is
				// missing and bCreate is false, or when any call throws.
				exists = System.IO.Directory.Exists(dirPath);
				if(!exists) 
				{
					if(bCreate)								// if allowed
					{
						System.IO.Directory.CreateDirectory(dirPath);
						exists = true;
					}
				}
			}
			catch(System.Exception t)
			{
				Trace.WriteLine("ERROR : Support module : VerifyDirectory : " + t.Message);
				exists = false;
			}
			return exists;
		}

		public static string CreateTextFileName(string path, string start)
		{
			System.DateTime t = System.DateTime.Now;
			// Gives a name such as start_yyyy_MM_dd_HHmmss.txt. The time has one-second
			// resolution, so two calls within the same second return the same name.
			return Path.Combine(path, start + "_" + t.ToString("yyyy_MM_dd_HHmmss") + ".txt");
		}

        #region Assembly Attribute Accessors
        public static string Ver
        {
            get { return "Version " + Application.ProductVersion; }
        }
        public static Version Version
        {
            // GetCallingAssembly reports the assembly of the code calling this getter, so results
            // depend on the caller. The same holds for the attribute getters below, although Title
            // falls back to the file name of this executing assembly.
            get { return Assembly.GetCallingAssembly().GetName().Version; }
        }

        /// <summary>
        /// Defines the Title of the Assembly
        /// </summary>
        public static string Title
        {
            // get accessor for the Assembly's Title attribute
            get
            {
                // get the array of assembly attributes for title
                object[] attributes = Assembly.GetCallingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                // if there is a Title attribute
                if (attributes.Length > 0)
                {
                    // use first Title attribute
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    // if Title attribute is not an empty string
                    if (titleAttribute.Title.Length > 0)
                    {
                        // return the Title attribute's value
                        return titleAttribute.Title;
                    }
                    else
                    {
                        // otherwise return the Assembly's filename
                        return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
                    }
                }
                // otherwise return the Assembly's filename
                return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        /// <summary>
        /// Defines the product name of the Assembly
        /// </summary>
        public static string ProductName
        {
            // get accessor for the Assembly's Product attribute
            get
            {
                // An empty string is returned when the caller's assembly lacks the attribute, and
                // the getters below follow the same rule.
                object[] attributes = Assembly.GetCallingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (attributes.Length == 0)
                    return "";
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }

        /// <summary>
        /// Defines the description of the Assembly
        /// </summary>
        public static string Description
        {
            // get accessor for the Assembly's Description attribute
            get
            {
                object[] attributes = Assembly.GetCallingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                if (attributes.Length == 0)
                    return "";
                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }

        /// <summary>
        /// Defines the copyright information of the Assembly
        /// </summary>
        public static string CopyrightHolder
        {
            // get accessor for the Assembly's Copyright attribute
            get
            {
                object[] attributes = Assembly.GetCallingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (attributes.Length == 0)
                    return "";
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }

        /// <summary>
        /// Defines the company name of the Assembly
        /// </summary>
        public static string CompanyName
        {
            // get accessor for the Assembly's Company attribute
            get
            {
                object[] attributes = Assembly.GetCallingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (attributes.Length == 0)
                    return "";
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
        }        
        #endregion

		public static string[] CommPorts
		{
			get
			{
				return SerialPort.GetPortNames();
			}
		}

		public static int FindCommPortIndex(string[] ports, string portNamed)
		{
			// Returns the position of the first exact, case-sensitive match, or -1. For example,
			// {"COM1", "COM3"} with "COM3" gives 1.
			int index = 0;
			foreach(string port in ports)
			{
				if(port == portNamed)
					return index;
				index++;
			}
			return -1;
		}

		public static double ConvertWaveform(double gain, int offset, double value)
		{
			double result = 0;
			// A gain or offset of -1 returns the raw value. For example, gain 0.5, offset 100 and
			// value 300 give 100.
			if(gain != -1 && offset != -1)
				result = (value - offset) * gain;
			else
				result = value;
			return result;
		}

		public static double[] ConvertWaveform(double gain, int offset, int[] values)
		{
			// Applies the same -1 rule to each sample; an empty input gives an empty array. For
			// example, {100, 140} with gain 0.25 and offset 100 gives {0, 10}.
			double[] results = new double[values.GetLength(0)];
			for(int i = 0; i < values.GetLength(0); i++)
			{
				if(gain != -1 && offset != -1)
					results[i] = (values[i] - offset) * gain;
				else
					results[i] = values[i];
			}
			return results;
		}
	}
}
