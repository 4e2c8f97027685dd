namespace Zebra.Entities
{
    /// <summary>
    /// Built only from inside the class because the constructor is private, so outside code
    /// receives instances but cannot create them.
    /// </summary>
    public class SiteBackupUploadInfo
    {
        #region Constructor

        /// <summary>
        /// Private so that the class cannot be instantiated with new from elsewhere.
        /// </summary>
        private SiteBackupUploadInfo()
        {
        }
        #endregion

        #region Public properties

        #region FilePath

        ///<summary>
        /// FilePath property.
        ///<para>This property represents value of the database column (FilePath).</para>
        ///</summary>
        public string FilePath { get; set; }

        #endregion

        #region SiteBackupName

        ///<summary>
        /// SiteBackupName property.
        ///<para>This property represents value of the database column (SiteBackupName).</para>
        ///</summary>
        public string SiteBackupName { get; set; }

        #endregion

        #region BackupType

        ///<summary>
        /// BackupType property.
        ///<para>This property represents value of the database column (BackupType).</para>
        ///</summary>
        public eBackupType BackupType { get; set; }

        #endregion

        #endregion
        #region Enums

        /// <summary>
        /// Possible backup types
        /// </summary>
        public enum eBackupType
        {
            /// <summary>
            /// BACKUP is the first member, so a new instance defaults to it until BackupType is
            /// set.
            /// </summary>
            BACKUP,
            CLONE
        }
        #endregion

    }
}
