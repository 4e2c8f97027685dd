/*
 * Carries the fields of one site backup as settable properties, with no constructor beyond the
 * implicit parameterless one and no Clone method.
 */
using System;


namespace Zebra.Entities
{

    /// <summary>
    /// Represents the SiteBackup entity.
    /// </summary>
    public class SiteBackup
    {
        #region Properties

        public int SiteBackupId { get; set; }

        public int SiteId { get; set; }

        public int ZDataBaseVersionId { get; set; }

        public string SiteBackupName { get; set; }

        public string SiteBackupGuid { get; set; }

        public string SiteBackupExtension { get; set; }

        /// <summary>
        /// Holds DateTime.MinValue until it is set.
        /// </summary>
        public DateTime SiteBackupCreationDate { get; set; }

        public string ZGuid { get; set; }

        public string SiteBackupXmlData { get; set; }
        #endregion //Properties


    } //End of class SiteBackup
} //End of namespace
