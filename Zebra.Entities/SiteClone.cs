/*
 * Holds the fields of one site clone record as plain auto-properties; it is created through the
 * implicit parameterless constructor and has no Clone method and no Serializable attribute.
 */
using System;

namespace Zebra.Entities
{
    public class SiteClone
    {
        public int SiteCloneId { get; set; }
        public int SiteId { get; set; }
        public string SiteName { get; set; }
        public string SiteCloneName { get; set; }
        public string SiteCloneGuid { get; set; }
        public string SiteCloneExtension { get; set; }
        public DateTime SiteCloneCreationDate { get; set; }
        public string ZGuid { get; set; }
        public string SiteCloneXmlData { get; set; }
    }
}
