using System;
using System.Globalization;

using Valmebex.Utilities;

using DalleRex.CommonLib;

namespace DalleRex.PrimeLogUI
{
  public partial class PWAutoDial
  {
    /// <summary>
    /// Stores the enabled flag and writes the "AutoDial" section that LoadSettings reads back, in
    /// the config file of the database folder. Dates and time spans are written under en-GB, as
    /// LoadSettings parses them.
    /// </summary>
    public void SaveSettings(bool a_blnAutoDialEnabled)
    {
      AutoDialEnabled = a_blnAutoDialEnabled;

      CultureInfo objCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
      System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(DEFAULT_CULTURE);

      try
      {
        ConfigFile objConfigFile = new Valmebex.Utilities.ConfigFile(Database.DataBaseLocation);
        LanguageConversion objLanguageConversion = new LanguageConversion();
        objConfigFile.SetString("AutoDial", "start", StartTime.ToString(objLanguageConversion.DateTimeFormat));
        objConfigFile.SetString("AutoDial", "interval", Interval.ToString());

        objConfigFile.RemoveXMLChildNodes("AutoDial");
        foreach (AutoDialObject objAutoDialObject in Objects)
          objConfigFile.AddXMLChildNode("AutoDial", "Site", new string[]{"name", "type"},
            new string[]{objAutoDialObject.Name, objAutoDialObject.m_objObjectType.ToString()});

        objConfigFile.SetBoolean("AutoDial", "Enabled", AutoDialEnabled);
        objConfigFile.SetBoolean("AutoDial", "UpdateClock", m_blnUpdateClock);
        objConfigFile.SetBoolean("AutoDial", "ResumeAutoDial", m_blnResumeAutoDial);
        objConfigFile.SetString("AutoDial", "ResumeSite", m_strResumeSite);
      }
      catch(Exception ex)
      {
        CLPrimeLog.LogError(this, ex);
      }
      finally
      {
        System.Threading.Thread.CurrentThread.CurrentCulture = objCulture;
      }
    }
  }
}
