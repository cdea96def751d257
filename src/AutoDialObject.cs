using System;

namespace DalleRex.PrimeLogUI
{
    /// <summary>
    /// Auto-dial object container. Auto-dial objects are those that get enumerated 
    /// when you call Auto-Dial.
    /// </summary>
    public class AutoDialObject : IComparable
    {
        private string m_strObjectName;
        /// <summary>
        /// This is the name of the object to call in m_objObjectType table.
        /// </summary>
        public string Name
        {
            get { return m_strObjectName; }
            set { m_strObjectName = value; }
        }

        /// <summary>
        /// The type of the object to call such as a module or request.
        /// </summary>
        public readonly DalleRex.CommonData.ObjectType m_objObjectType = DalleRex.CommonData.ObjectType.Unknown;

        /// <summary>
        /// Name may be changed later, but the object type is fixed here because the field is
        /// readonly.
        /// </summary>
        public AutoDialObject(string a_strObjectName, DalleRex.CommonData.ObjectType a_objObjectType)
            : base()
        {
            m_strObjectName = a_strObjectName;
            m_objObjectType = a_objObjectType;
        }

        public override string ToString()
        {
            return m_strObjectName;
        }

        #region IComparable Members

        /// <summary>
        /// Entries sort by Name through ToString, using String.Compare, which is culture-sensitive
        /// and puts a null name before any other. The argument must be an AutoDialObject: any other
        /// object, or null, throws a NullReferenceException.
        /// </summary>
        public int CompareTo(object obj)
        {
            return System.String.Compare(this.ToString(), (obj as AutoDialObject).ToString());
        }

        #endregion
        /// <summary>
        /// count of retries of this object's communications
        /// </summary>
        public int Retries = 0;

        /// <summary>
        /// set to true when Communications are complete to ensure this is not called twice.
        /// </summary>
        public bool Completed = false;

        /// <summary>
        /// Together with Completed, this tells apart entries not started, in progress and finished.
        /// </summary>
        public bool StartedCommunications = false;
    }
}
