// Stand-in for DalleRex.CommonData's site objects (BasePWObject, PWObject, ObjectType): an object of the
// host's site tree, with its name, phone number, logger family, object type and the site it belongs to.
using System;

namespace DalleRex.CommonData
{
    /// <summary>
    /// The kinds of object in the host's site tree. Persisted by name (AutoDial settings).
    /// Site, SiteObject and CLSite are three names the plug-in uses for the same kind: a logger site.
    /// </summary>
    public enum ObjectType
    {
        Unknown = 0,
        Site = 1,
        SiteObject = Site,
        CLSite = Site,
        ControllerObject = 2,
        LinkObject = 3,
        SchedulerObject = 4,
        PIJobObject = 5,
        DatabaseObject = 6,
        TransferObject = 7,
        UserObject = 8,
    }

    /// <summary>
    /// The name and phone number every tree object has.
    /// </summary>
    [Serializable]
    public class BasePWObject
    {
        public BasePWObject()
        {
            Name = "";
            PhoneNumber = "";
        }

        public BasePWObject(string a_strName, string a_strPhoneNumber)
        {
            Name = a_strName ?? "";
            PhoneNumber = a_strPhoneNumber ?? "";
        }

        public string Name { get; set; }
        public string PhoneNumber { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// A tree object of a logger family (for instance a PrimeLog site).
    /// </summary>
    [Serializable]
    public class PWObject : BasePWObject
    {
        public PWObject(string a_strName, string a_strPhoneNumber, string a_strLoggerFamily, ObjectType a_enType)
            : base(a_strName, a_strPhoneNumber)
        {
            LoggerFamily = a_strLoggerFamily ?? "";
            DataObjectType = a_enType;
        }

        public string LoggerFamily { get; set; }
        public ObjectType DataObjectType { get; set; }

        /// <summary>The site an object that is not itself a site belongs to (null when none).</summary>
        public PWObject AssociatedSite { get; set; }

        /// <summary>
        /// The site this object belongs to: itself for a site, else AssociatedSite.
        /// </summary>
        public object GetAssociatedSite()
        {
            if (DataObjectType == ObjectType.Site)
                return this;
            return AssociatedSite;
        }
    }
}
