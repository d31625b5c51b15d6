/*
 * Writes a plain-text log file in a fixed relative directory. The constructor truncates any file
 * of the same name, then writes a header with the file name and creation time. Each public logging
 * method writes through the one shared StreamWriter and flushes at once, so text reaches disk
 * without close; close releases the file and must come after all logging.
 */
using System;
using System.IO;
using System.Text;

namespace Log {

    public class TxtLogFile {

        /// <summary>
        /// Relative path, so it resolves against the process's current working directory.
        /// </summary>
        private const string DIRECTORY = ".\\log files";
        
        private string filename;
        private StreamWriter writer;
        private DateTime created;
        
        /// <summary>
        /// createFile must run before anything that writes, because buildNewLines and appendText
        /// use writer; created is set before logCreationTime so the header shows it.
        /// </summary>
        public TxtLogFile(string filename) {
            this.filename = filename;
            writer = createFile();
            created = DateTime.Now;
            logCreationTime();
            // Start a new line.
            appendText(buildNewLines(2));
            flushStream();
        }
        
        public string getFilename() {
            return filename;
        }
        
        public DateTime getCreationTime() {
            return created;
        }
        
        public void log(string text) {
            appendText(text);
            flushStream();
        }
        
        /// <summary>
        /// The timestamp uses DateTime.ToString, so its format follows the current culture.
        /// </summary>
        public void dateAndLog(string text) {
            DateTime d = DateTime.Now;
            appendText(d.ToString() + ":  " + text);
            flushStream();
        }
        
        public void logCreationTime() {
            StringBuilder sb = new StringBuilder();
            sb.Append(buildNewLines(2));
            sb.Append(filename);
            sb.Append(buildNewLines(1));
            sb.Append("Created: ");
            sb.Append(created.ToString());
            appendText(sb.ToString());
            flushStream();
        }
        
        public void logCurrentTime() {
            DateTime current = DateTime.Now;
            StringBuilder sb = new StringBuilder();
            sb.Append(buildNewLines(2));
            sb.Append(filename);
            sb.Append(buildNewLines(1));
            sb.Append("Current Time: ");
            sb.Append(current.ToString());
            appendText(sb.ToString());
            flushStream();
        }
        
        public void close() {
            closeStreamWriter(writer);
        }
        
        /// <summary>
        /// Writes the creation header again, then current and elapsed time; a TimeSpan prints as
        /// hours:minutes:seconds with a fractional part.
        /// </summary>
        public void logElapsedTime() {
            DateTime t1 = DateTime.Now;
            TimeSpan t = TimeSpan.Zero;
            StringBuilder sb = new StringBuilder();
            t = t1.Subtract(created);
            logCreationTime();
            
            sb.Append("Current Time: ");
            sb.Append(t1.ToString());
            sb.Append(buildNewLines(1));
            sb.Append("Elapsed Time: ");
            sb.Append(t.ToString());
            appendText(sb.ToString());
            flushStream();
        }
        
        /// <summary>
        /// Uses writer.NewLine so the inserted breaks match what WriteLine emits.
        /// </summary>
        protected string buildNewLines(int count) {
            StringBuilder temp = new StringBuilder();
            for (int i = 0; i < count; i++) {
                temp.Append(writer.NewLine);
            }
            return temp.ToString();
        }
        
        /// <summary>
        /// WriteLine adds one more break, so appendText(buildNewLines(2)) writes three line breaks.
        /// </summary>
        protected void appendText(string data) {
            writer.WriteLine(data);
        }
        
        protected void flushStream() {
            writer.Flush();
        }

        /// <summary>
        /// Opening with append false creates the directory and truncates the file; the second
        /// StreamWriter then writes to that emptied file.
        /// </summary>
        private StreamWriter createFile() {

            // Overwrite any file that has the same name.
            StreamWriter writer = getStreamWriter(false);
            writer.Close();
            // Builds the path without checking the directory, relying on getStreamWriter having
            // created it.
            writer = new StreamWriter(DIRECTORY + '\\' + filename);
            
            return writer;
        }
        
        private StreamWriter getStreamWriter(bool append) {
            StreamWriter writer = null;
            string complete_name = null;

            if (!Directory.Exists(DIRECTORY)) {
                Directory.CreateDirectory(DIRECTORY);
            }
            
            complete_name = DIRECTORY + '\\' + filename;
            writer = new StreamWriter(complete_name, append);
            
            return writer;
        }
        
        /// <summary>
        /// Null-tolerant, so close is harmless if the writer was never assigned.
        /// </summary>
        private void closeStreamWriter(StreamWriter writer) {

            if (writer != null) {
                writer.Close();
            }
        }
    }
}
