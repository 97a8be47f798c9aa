namespace Dranefen.Update
{
    /// <summary>
    /// Represents a state of a version object - is it currently unchanged or is it in the process of being deleted, updated
    /// or added?
    /// </summary>
    public enum VersionObjectState
    {
        /// <summary>
        /// Unchanged has no branch in any Restore, so backing up or restoring in that state does
        /// nothing.
        /// </summary>
        Unchanged,

        Deleted,

        Updated,

        Added
    }

    /// <summary>
    /// The same state must be passed to Backup, Restore and RemoveBackup for one item;
    /// implementations branch on it.
    /// </summary>
    public interface IRestorable
    {
		/// <summary>
		/// This method must make a backup of the file before writing to it.  
		/// For example you would read the entire file and append it to the end 
		/// of a MemoryStream in this method
		/// </summary>
		/// <param name="state"></param>
        void Backup(VersionObjectState state);

		/// <summary>
		/// This methods must restore the object from it's saved backup or remove the backup if your not write binary data
		/// </summary>
		/// <param name="state"></param>
        void Restore(VersionObjectState state);

		/// <summary>
		/// This method exists so the object can dispose of the backup 
		/// </summary>
		/// <param name="state"></param>
        void RemoveBackup(VersionObjectState state);
    }
}
