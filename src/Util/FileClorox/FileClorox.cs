using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Security;
using System.Text;

namespace Util.FileClorox {
    #region CLOROX RESULTS

    /// <summary>
    /// Clorox Results is a structure that piggy-
    /// backs the outcomes of a file clean:
    /// - COMPLETED....................Completed
    /// - FILE DOESN'T EXIST...........InvalidFiles
    /// - WRONG PERMISSIONS............BadPermissions
    /// - OTHER ERRORS.................MiscellaneousErrors
    /// </summary>
    public class CloroxResults {

        private StringCollection good_paths;
        private StringCollection bad_paths;
        private StringCollection bad_permissions;
        private ArrayList        misc_errors;

        /// <summary>
        /// Completed file paths.
        /// </summary>
        public string[] Completed {
            get {
                string[] results = new string[good_paths.Count];
                good_paths.CopyTo(results, 0);
                return results;
            }
        }

        /// <summary>
        /// File paths to Files that do not exist or are not files at all, just directories.
        /// </summary>
        public string[] InvalidFiles {
            get {
                string[] results = new string[bad_paths.Count];
                bad_paths.CopyTo(results, 0);
                return results;
            }
        }

        /// <summary>
        /// File paths to files that the user does not have acces to.
        /// </summary>
        public string[] BadPermissions {
            get {
                string[] badresults = new string[bad_permissions.Count];
                bad_permissions.CopyTo(badresults, 0);
                return badresults;
            }
        }

        /// <summary>
        /// Array of miscellaneous errors suffered during the clean operation.
        /// </summary>
        public MiscError[] MiscellaneousErrors {
            get {
                MiscError[] me = new MiscError[misc_errors.Count];
                misc_errors.CopyTo(me);
                return me;
            }
        }
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public CloroxResults() {
            good_paths        = new StringCollection();
            bad_paths         = new StringCollection();
            bad_permissions   = new StringCollection();
            misc_errors       = new ArrayList();
        }

        /// <summary>
        /// Clone-like constructor.
        /// </summary>
        public CloroxResults(CloroxResults cr) : this() {
            this.add(cr);
        }

        /// <summary>
        /// Method adds a file to the list of good file path's.
        /// </summary>
        public void addGoodFilePath(string file_path) {
            good_paths.Add(file_path);
        }

        /// <summary>
        /// Method adds a file to the list of bad file path's.
        /// </summary>
        public void addBadFilePath(string file_path) {
            bad_paths.Add(file_path);
        }

        /// <summary>
        /// Method adds a file to the list of files with bad permissions.
        /// </summary>
        public void addBadPermission(string file_path) {
            bad_permissions.Add(file_path);
        }

        public void addMiscellaneousError(string file_path, int iteration, CloroxCycle phase) {
            this.addMiscellaneousError(file_path, iteration, phase, null);
        }

        public void addMiscellaneousError(string file_path, int iteration, CloroxCycle phase, Exception exception) {
            // Iterations count from 1; zero or negative values throw.
            if (iteration <= 0)
                throw new ArgumentException("iteration must be > 0, value was " + iteration);

            MiscError me = new MiscError(file_path, iteration, phase, exception);

            misc_errors.Add(me);
        }

        /// <summary>
        /// Method returns a miscellaneous error for the file path defined or null if none exist.
        /// </summary>
        public MiscError getMiscErrorFor(string p_filePath) {
            MiscError result = null;

            // The loop stops at the first match, so only the earliest error for a path is
            // returned.
            for (int i = 0; result == null && i < misc_errors.Count; i++) {
                MiscError me = (MiscError)misc_errors[i];
                result = (me.FilePath.Equals(p_filePath)) ? me : null;
            }

            return result;
        }

        /// <summary>
        /// Method adds each of the sets into one CloroxResults class together.
        /// </summary>
        public void add(CloroxResults cr) {
            // A null argument throws rather than adding nothing.
            if (cr == null)
                throw new ArgumentNullException("CloroxResults");

            this.good_paths.AddRange(cr.Completed);
            this.bad_paths.AddRange(cr.InvalidFiles);
            this.bad_permissions.AddRange(cr.BadPermissions);
            this.misc_errors.AddRange(cr.MiscellaneousErrors);
        }

        public override string ToString() {
            StringBuilder sb = new StringBuilder();

            sb.Append("Completed: ");
            sb.Append(ListUtil.listToString(this.good_paths, ", "));

            sb.Append("\nFileNotFound: ");
            sb.Append(ListUtil.listToString(this.bad_paths, ", "));

            sb.Append("\nBadPermission: ");
            sb.Append(ListUtil.listToString(this.bad_permissions, ", "));

            sb.Append("\nMiscellaneous: ");
            sb.Append(ListUtil.listToString(this.misc_errors, ", "));

            return sb.ToString();
        }

        /// <summary>
        /// The first operand is copied so neither operand changes; a null first operand throws in
        /// the copy.
        /// </summary>
        public static CloroxResults operator +(CloroxResults cr1, CloroxResults cr2) {
            CloroxResults result = new CloroxResults(cr1);
            result.add(cr2);
            return result;
        }

        #region MISCELLANEOUS ERROR

        public class MiscError {

            private string file_path;
            private int iteration;
            private CloroxCycle phase;		
		    private Exception exception;

            public string FilePath {
                get { return file_path; }
            }
            
            public int Iteration {
                get { return iteration; }
            }
            
            public CloroxCycle Phase {
                get { return phase; }
            }

            public Exception Exception {
                get { return exception; }
            }

            internal MiscError(string file_path, int iteration, CloroxCycle phase) :
                this(file_path, iteration, phase, null) { }

            internal MiscError(string file_path, int iteration, CloroxCycle phase, Exception exception) {
                this.file_path = file_path;
                this.iteration = iteration;
                this.phase     = phase;
                this.exception = exception;
            }

            /// <summary>
            /// Output has the form path{iteration-phase-ExceptionName}, with "&lt;no exception&gt;"
            /// when none was stored.
            /// </summary>
            public override string ToString() {
                StringBuilder sb = new StringBuilder();
                sb.Append(this.FilePath);
                sb.Append('{');
                sb.Append(this.Iteration);
                sb.Append('-');
                sb.Append(this.Phase);
                sb.Append('-');
                sb.Append((this.Exception == null) ? "<no exception>" : this.Exception.GetType().Name);
                sb.Append('}');
                return sb.ToString();
            }
        }
        #endregion
    }
    #endregion

    #region CLOROX EVENT ARGS

    /// <summary>
    /// The class for the CloroxEvent event args.
    /// </summary>
    public class CloroxEventArgs : EventArgs {

        private string[] m_fileSet;
        private string   m_specificEventFile;
        private CloroxResults m_currentResults;

        /// <summary>
        /// The full set of files involved in current clorox's process.
        /// </summary>
        public string[] FileSet {
            get { return this.m_fileSet; }
        }

        /// <summary>
        /// The specific (if any) file involved in the current event.
        /// </summary>
        public string SpecificEventFile {
            get { return this.m_specificEventFile; }
        }

        /// <summary>
        /// Results to date.
        /// </summary>
        public CloroxResults CurrentResults {
            get { return this.m_currentResults; }
        }

        /// <summary>
        /// Generic constructor.
        /// </summary>
        public CloroxEventArgs(string[] p_fileSet, CloroxResults p_currentResults) : this(p_fileSet, p_currentResults, null) { }

        /// <summary>
        /// Generic constructor.
        /// </summary>
        public CloroxEventArgs(string[] p_fileSet, CloroxResults p_currentResults, string p_specificEventFile) {
            this.m_fileSet           = p_fileSet;
            this.m_currentResults    = p_currentResults;
            this.m_specificEventFile = p_specificEventFile;
        }
    }
    #endregion

    #region FILE CLOROX

    public partial class FileClorox {

        /// <summary>
        /// Executes a full secure deleting run on part of a set of files: each file in
        /// files[start .. start + count) is overwritten times passes, a pass being the
        /// zeros, ones and random phases, with <see cref="CycleDelay"/> between phases.
        /// The files are only overwritten; deleting them is left to the caller.
        /// </summary>
        /// <param name="files">The fully-qualified paths to the files to securely delete.</param>
        /// <param name="start">The index in files of the first file of this run.</param>
        /// <param name="count">The number of files in this run.</param>
        /// <param name="times">The number of times to pass over each file.</param>
        /// <returns>
        ///     The results of the secure deletion attempt on the files, as a
        ///     CloroxResults object.
        /// </returns>
        public CloroxResults bleach(string[] files, int start, int count, int times) {
            if (files == null)
                throw new System.ArgumentNullException("files");

            CloroxResults results = new CloroxResults();
            string[] file_set = new string[count];
            Array.Copy(files, start, file_set, 0, count);

            raiseEvent(e_BleachingStarting, file_set, results, null);

            foreach (string file in file_set) {
                // File.Exists is false for a directory as well as for a missing path.
                if (!File.Exists(file)) {
                    results.addBadFilePath(file);
                    raiseEvent(e_FileBadPath, file_set, results, file);
                    continue;
                }

                int iteration = 1;
                CloroxCycle phase = CloroxCycle.NONE;
                try {
                    for (iteration = 1; iteration <= times; iteration++) {
                        for (phase = CloroxCycle.ZEROS; phase < CloroxCycle.DONE; phase++) {
                            // No pause before the first phase of a file.
                            if (iteration > 1 || phase > CloroxCycle.ZEROS)
                                System.Threading.Thread.Sleep(this.CycleDelay);
                            this.executeFilePhase(file, phase);
                        }
                    }
                    results.addGoodFilePath(file);
                    raiseEvent(e_FileCompleted, file_set, results, file);
                } catch (Exception e) {
                    if (e is UnauthorizedAccessException || e is SecurityException) {
                        results.addBadPermission(file);
                        raiseEvent(e_FileBadPermissions, file_set, results, file);
                    } else {
                        // The loop stopped inside the pass and phase that failed.
                        results.addMiscellaneousError(file, iteration, phase, e);
                        raiseEvent(e_FileMiscError, file_set, results, file);
                    }
                }
            }

            raiseEvent(e_BleachingCompleted, file_set, results, null);
            return results;
        }

        /// <summary>
        /// Raises one of the file or generic events with the results to date.
        /// </summary>
        private void raiseEvent(EventHandler handler, string[] file_set, CloroxResults results, string file) {
            if (handler != null)
                handler(this, new CloroxEventArgs(file_set, results, file));
        }
    }
    #endregion
}
