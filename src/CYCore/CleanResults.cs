/*
 * Holds the outcome of a clean. CleanResults pairs the overwrite results from the wiper with a
 * DeleteResults, which sorts file paths into deleted, excluded and not-deleted lists. The clean
 * manager reads WipeResults only after a secure wipe and reads DeleteResults after every clean,
 * passing each into its completion event. DeleteResults from several runs can be merged with add,
 * and the array properties hand out copies of the stored lists.
 */
using System;
using System.Collections.Specialized;

namespace CYCore {
    /// <summary>
    /// Class encompasing wipe and delete results for normal file deletions.
    /// </summary>
    public class CleanResults {
        private readonly Util.FileClorox.CloroxResults wipe_results;
        private readonly DeleteResults delete_results;

        /// <summary>
        /// Both results are stored by reference, not copied, so later changes to them show through
        /// here.
        /// </summary>
        public CleanResults(Util.FileClorox.CloroxResults wipe_results, DeleteResults delete_results) {
            this.wipe_results   = wipe_results;
            this.delete_results = delete_results;
        }

        public Util.FileClorox.CloroxResults WipeResults {
            get { return wipe_results; }
        }

        public DeleteResults DeleteResults {
            get { return delete_results; }
        }
    }

    /// <summary>
    /// Class encompassing deletion results for all file deletions.
    /// </summary>
    public class DeleteResults {
        private readonly StringCollection deleted_files;
        private readonly StringCollection excluded_files;
        private readonly StringCollection bad_files;

        public DeleteResults() {
            deleted_files  = new StringCollection();
            excluded_files = new StringCollection();
            bad_files      = new StringCollection();
        }

        /// <summary>
        /// Pairs the arrays by index, filing filename[i] under was_deleted[i]. The loop is bounded
        /// by was_deleted, so a shorter filename array throws IndexOutOfRangeException and extra
        /// names are ignored. For example, {"a","b"} with {DELETED, NOT_DELETED} gives DeletedFiles
        /// {"a"} and NonDeletableFiles {"b"}.
        /// </summary>
        public DeleteResults(string[] filename, Data.DeleteAction[] was_deleted) : this() {
            for (int i = 0; i < was_deleted.Length; i++) {
                switch (was_deleted[i]) {
                    case Data.DeleteAction.DELETED:
                        deleted_files.Add(filename[i]);
                        break;
                    case Data.DeleteAction.EXCLUDED:
                        excluded_files.Add(filename[i]);
                        break;
                    case Data.DeleteAction.NOT_DELETED:
                        bad_files.Add(filename[i]);
                        break;
                }             
            }
        }

        /// <summary>
        /// Array of deleted files
        /// </summary>
        public string[] DeletedFiles {
            // Builds a new array on each call, so callers cannot alter the stored list; an empty
            // list yields a zero-length array.
            get {
                string[] deleted = new string[deleted_files.Count];
                deleted_files.CopyTo(deleted, 0);
                return deleted;
            }
        }

        /// <summary>
        /// Array of undeletable files
        /// </summary>
        public string[] NonDeletableFiles {
            get {
                string[] nondeleted = new string[bad_files.Count];
                bad_files.CopyTo(nondeleted, 0);
                return nondeleted;
            }
        }

        /// <summary>
        /// Array of excluded files
        /// </summary>
        public string[] ExcludedFiles {
            get {
                string[] excluded = new string[excluded_files.Count];
                excluded_files.CopyTo(excluded, 0);
                return excluded;
            }
        }

        /// <summary>
        /// Method adds each of the sets into one DeleteResults class together.
        /// </summary>
        /// <param name="results">DeleteResults to join files from</param>
        public void add(DeleteResults results) {
            // Appends without removing duplicates, so merging the same results twice lists each
            // path twice; a null argument throws.
            deleted_files.AddRange(results.DeletedFiles);
            excluded_files.AddRange(results.ExcludedFiles);
            bad_files.AddRange(results.NonDeletableFiles);
        }
    }
}
