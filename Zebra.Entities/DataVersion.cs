/*
 * Holds one version record: two integer identifiers, a flag kept as an int, and a text Guid. Clone
 * builds a new instance through the four-argument constructor, so any property added later must be
 * passed there too, or copies will drop it.
 */
using System;


namespace Zebra.Entities
{

    /// <summary>
    /// Represents the DataVersion entity.
    /// </summary>
    [Serializable]
    public class DataVersion
    {
        #region Public Properties

        public int VersionId { get; set; }

        public int VersionVe { get; set; }

        /// <summary>
        /// Stored as a plain int rather than eVersion, so compare it with
        /// (int)eVersion.NEW_DATA_BASE, which is 1, or (int)eVersion.UPDATE_DATA_BASE, which is 0.
        /// </summary>
        public int NewDataBase { get; set; }

        public string Guid { get; set; }

        #endregion //Public Properties

        #region Constructors

        public DataVersion() { }


        public DataVersion(int versionId, int versionVe, int newDataBase, string guid)
        {
            VersionId = versionId;
            VersionVe = versionVe;
            NewDataBase = newDataBase;
            Guid = guid;
        }
        #endregion //Constructors

        #region Clone Method

        public object Clone()
        {
            return new DataVersion(this.VersionId, this.VersionVe,this.NewDataBase, this.Guid);
        }

        #endregion //Clone Method

        #region Enums

        /// <summary>
        /// Values of the NEW_DATABASE column.
        /// </summary>
        public enum eVersion
        {
            UPDATE_DATA_BASE = 0,
            NEW_DATA_BASE = 1
        }

        #endregion //Enums

    } //End of class DataVersion
} //End of namespace
