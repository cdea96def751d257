// Stand-in for Valmebex.ModemComms' ModemStatusEventArgs: the site and phone number of the modem
// call that a dialling / connected / send-receive event reports.
using System;

namespace Valmebex.ModemComms
{
    public class ModemStatusEventArgs : EventArgs
    {
        private readonly string m_strSiteName;
        private readonly string m_strPhoneNumber;

        public ModemStatusEventArgs(string a_strSiteName, string a_strPhoneNumber)
        {
            m_strSiteName = a_strSiteName;
            m_strPhoneNumber = a_strPhoneNumber;
        }

        public string SiteName { get { return m_strSiteName; } }
        public string PhoneNumber { get { return m_strPhoneNumber; } }
    }
}
