using System;
using System.IO;
using System.Linq;

namespace DriverAssistant.Mobile.Droid.Helpers
{
    public static class LogtoFileHelper
    {
        /// <summary>
        /// Appends one line to myfile.txt in the personal folder. Write errors are swallowed, so
        /// logging never throws to the caller.
        /// </summary>
        public static void WriteExtra(string line)
        {
            string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "myfile.txt");
            try
            {
                using (StreamWriter sw = new StreamWriter(path, true))
                {
                    sw.WriteLine(line);
                }
            }
            catch (Exception)
            {

            }

            // Called only to trim the file. The returned lines are ignored.
            Read();
        }
        public static string[] Read()
        {
            try
            {
                string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "myfile.txt");
                var lines = new string[0];

                // Open the file to read from.
                using (StreamReader reader = new StreamReader(path))
                {
                    lines = reader.ReadToEnd().TrimEnd('\n').Split('\n');
                }
                // Once the file passes 100 lines, it is rewritten with its newest 50 lines, in
                // order, to keep it bounded. The returned array still holds every line that was read.
                if (lines.Length > 100)
                {
                    using (StreamWriter sw = new StreamWriter(path, false))
                    {
                        foreach (var line in lines.Skip(lines.Length - 50))
                        {
                            sw.WriteLine(line);
                        }
                    }

                }
                return lines;
            }
            catch (Exception)
            {

            }
            return new string[0];
        }
    } 
}
