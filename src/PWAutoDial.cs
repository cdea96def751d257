/*
 * Runs scheduled modem read-backs of the logger sites in a configured list, as a plug-in of a host
 * application. The host calls Init, which creates a thread-pool timer and hooks database events,
 * then passes port and comms settings through Exec before "initialiseautodial" arms the timer.
 * LoadSettings fills the site list, start time and interval from the database's config file. When
 * the timer fires, RunAutoDial stops it and makes passes over the sorted list, dialling each site
 * through AutoDialObject until every site is counted in CompletedAutoDials as completed or out of
 * retries. It then lists the failures, resets the sites, moves StartTime on by Interval and
 * re-arms the timer to fire once. Logger events change the tray icon, and a 400 ms forms timer
 * makes it blink while dialling or reading.
 */
using System;
using System.Drawing;
using System.Data;
using System.Text;
using System.Threading;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;
using System.Globalization;
using System.Diagnostics;
using System.Security.Permissions;
using System.Security;
using System.Resources;

using Valmebex.ModemComms;
using Valmebex.Utilities;
using Valmebex.SerialComms;

using DalleRex.CommonData;
using DalleRex.CommonLib;
using DalleRex.DataBaseLibrary;
using DalleRex.PlugIn;
using DalleRex.PrimeLogControl;


namespace DalleRex.PrimeLogUI
{
  #region PWAutoDial

  public partial class PWAutoDial: IPlugBI
  {   
    #region Constants

    /// <summary>
    /// LoadSettings switches the thread to this culture while it parses the stored start time and
    /// interval, and restores the previous culture afterwards.
    /// </summary>
    public const String DEFAULT_CULTURE = "en-GB";

    #endregion Constants

    #region Properties

    /// <summary>
    /// The AutoDialObject entries to dial. RunAutoDial sorts this list and removes missing sites
    /// from it; the database rename and remove handlers edit it under lock(this).
    /// </summary>
    public ArrayList Objects
    {
      get{return m_objObjects;}
      set{m_objObjects = value;}
    }

    public bool Daily
    {
      get{return m_blnDaily;}
      set{m_blnDaily = value;}
    }
    
    public bool DialToday
    {
      get{return m_blnDialToday;}
      set{m_blnDialToday = value;}
    }

    public bool Dialling
    {
      get{return m_blnDialling;}
      set{m_blnDialling = value;}
    }

    /// <summary>
    /// Passed to Logger.ReadBack for each site's data read; loaded from the UpdateClock key of the
    /// config file.
    /// </summary>
    public bool UpdateClock
    {
      get{return m_blnUpdateClock;}
      set{m_blnUpdateClock = value;}
    }

    /// <summary>
    /// After the first run, RunAutoDial and ActivateAutoDial arm this timer to fire once, with no
    /// period.
    /// </summary>
    public System.Threading.Timer AutoDialTimer
    {
      get{return m_thrdTimer;}
    }

    public AutoDialForm frmAutoDial
    {
      // Asks the host for the form of that ID; the as-cast gives null when the result is not an
      // AutoDialForm.
      get{return ((IPlugBI)this).Host.GetPlugInForm(this, (int)FormID.AutoDial) as AutoDialForm;}
    }

    public ActivityLogForm frmActivityLog
    {
      get{return ((IPlugBI)this).Host.GetPlugInForm(this, (int)FormID.ActivityLog) as ActivityLogForm;}
    }

    public DataBase Database
    {
      get{return m_objDataBase;}
    }

    public string ResumeSite
    {
      // Matched against site names ignoring case; when ResumeAutoDial is set, dialling starts from
      // this site in sorted order.
      get{return m_strResumeSite;}
      set{m_strResumeSite = value;}
    }

    public bool ResumeAutoDial
    {
      // Cleared at the end of every RunAutoDial, so a resume applies to one run only.
      get{return m_blnResumeAutoDial;}
      set{m_blnResumeAutoDial = value;}
    }

    public bool AutoDialEnabled
    {
      get{return m_blnAutoDialEnabled;}
      set{m_blnAutoDialEnabled = value;}
    }

    /// <summary>
    /// This string will appear in the system tray when hovering the mouse over the icon.
    /// </summary>
    public string NotificationStatusText
    {
      // objNotificationStatus is created in Init, so this property throws NullReferenceException
      // if used before Init.
      get {return objNotificationStatus.StatusIcon.Text;}
      set {objNotificationStatus.StatusIcon.Text = value;}
    }

    /// <summary>
    /// This DateTime is a DateTime to Start/Compare AutoDial so as not to affect actual StartTime which is saved.
    /// </summary>
    public DateTime StartTime
    {
      // ActivateAutoDial moves this forward by Interval until it is no longer in the past, and
      // each RunAutoDial adds one Interval to it.
      get{return m_objDateTime;}
      set{m_objDateTime = value;}
    }

    /// <summary>
    /// This TimeSpan is an interval between AutoDial again in the future.
    /// </summary>
    public TimeSpan Interval
    {
      get{return m_objTimeSpan;}
      set{m_objTimeSpan = value;}
    }

    /// <summary>
    /// Returns whether the AutoDialInProgess is compared to true/false to determin whether
    /// AutoDial is running a dialup/read back session so as to try and prevent multiple sessions from
    /// running at the same time.
    /// We have a static variable defined in here as the main class and it is referred to when
    /// performing a AutoDial to flag its run or not.
    /// Setting AutoDialInProgress means that the main is able to monitor the process, however use it to
    /// kill the AutoDial in the middle of a AutoDial and NOT during an Modem process -- OTHERWISE DATA CORRUPTION!
    /// </summary>
    public static bool AutoDialInProgress
    {
      // AutoDialObject sets this static flag at the start of each site and clears it when the site
      // ends; RunAutoDial skips its whole dialling loop while it is set.
      get{return m_blnAutoDialInProgress;}
      set{m_blnAutoDialInProgress = value;}
    }
    #endregion Properties
    
    #region Statics
    
    /// <summary>
    /// A site whose Retries reaches this value counts as finished for the run, though it failed,
    /// and is not dialled again.
    /// </summary>
    public static int MaxRetries = 3;

    #endregion

    #region Constructors

    /// <summary>
    /// All setup happens in IPlugBI.Init, which the host calls after setting Host.
    /// </summary>
    public PWAutoDial()
    {

    }

    #endregion Constructors

    #region Definitions -- IPlugBI

    #region Members -- IPlugBI

    string IPlugBI.PlugID {get {return "PWAutoDial";}}

    string IPlugBI.Name {get {return "AutoDial";}}

    string IPlugBI.Version {get {return "1.0.0.0";}}

    IHostBI IPlugBI.Host 
    {
      get {return m_objHost;}
      set {m_objHost = value;}
    }

    /// <summary>
    /// Returns false for every action.
    /// </summary>
    bool IPlugBI.Support(string strAction)
    {
      // For now we support nothing
      return false;
    }

    void IPlugBI.Init()
    {
      // Attach to database events
      m_objDataBase = (DataBase)m_objHost.GetAppInfo().Database;
      // The first callback comes 60000 ms after Init and then every 60000 ms, until RunAutoDial or
      // ActivateAutoDial changes the timer. Callbacks run on a thread-pool thread.
      m_thrdTimer = new System.Threading.Timer(new TimerCallback(RunAutoDial), null, 60000, 60000); 

      objNotificationStatus = new AutoDialStatus();
      // Each tick swaps the tray icon, so a blink has a 400 ms phase.
      m_objStatusIconTimer.Interval = 400;
      m_objStatusIconTimer.Tick+=new EventHandler(m_objStatusIconTimer_Tick);

      // The same database object as above, fetched again to attach the three handlers.
      DataBase objDatabase = m_objHost.GetAppInfo().Database as DataBase;
      objDatabase.OnBuildDatabaseFinishEventHandler += new BuildDatabaseFinishEventHandler(objDatabase_OnBuildDatabaseFinishEventHandler);
      objDatabase.OnRenamePWObjectEventHandler += new RenamePWObjectEventHandler(objDatabase_OnRenamePWObjectEventHandler);
      objDatabase.OnRemovePWObjectEventHandler += new RemovePWObjectEventHandler(objDatabase_OnRemovePWObjectEventHandler);
    }

    void IPlugBI.Term()
    {
      if (objNotificationStatus != null)
        objNotificationStatus.Dispose();

      DataBase objDatabase = m_objHost.GetAppInfo().Database as DataBase;
      if (objDatabase != null)
      {
        // Removing with new delegate instances works because delegates are equal when their target
        // and method match.
        objDatabase.OnBuildDatabaseFinishEventHandler -= new BuildDatabaseFinishEventHandler(objDatabase_OnBuildDatabaseFinishEventHandler);
        objDatabase.OnRenamePWObjectEventHandler      -= new RenamePWObjectEventHandler(objDatabase_OnRenamePWObjectEventHandler);
        objDatabase.OnRemovePWObjectEventHandler      -= new RemovePWObjectEventHandler(objDatabase_OnRemovePWObjectEventHandler);
      }

      if (m_objStatusIconTimer != null)
        m_objStatusIconTimer.Tick-=new EventHandler(m_objStatusIconTimer_Tick);

      // Stops the dial timer last, after the handlers are detached.
      StopTimer();
    }

    /// <summary>
    /// These values are the integer form IDs passed to the host's CreatePlugInForm and
    /// GetPlugInForm.
    /// </summary>
    private enum FormID
    {
      AutoDial = 0,
      ActivityLog
    }

    IPlugInForm IPlugBI.CreateForm(int iPlugInFormID, object objData)
    {
      IPlugInForm objForm = null;

      switch ((FormID)iPlugInFormID)
      {
        case FormID.AutoDial:
        {
          // The form is told whether the comms setting is IDirect and whether the "remotedatabase"
          // command has been received.
          objForm = new AutoDialForm(this, m_enCommsSetting == enCommsSettings.IDirect ? true : false, m_blnHasRemoteDatabase);
          break;
        }
        case FormID.ActivityLog:
        {
          objForm = new ActivityLogForm(this);
          break;
        }
      }

      // Null for any ID that is not a FormID value.
      return objForm;
    }

    /// <summary>
    /// Static, so every instance shares one tray status; it is created in Init and disposed in
    /// Term.
    /// </summary>
    static AutoDialStatus objNotificationStatus=null;

    bool IPlugBI.Exec(PlugCmd a_objPlugCommand)
    {
      bool blnHandled = false;

      switch(a_objPlugCommand.Cmd)
      {
	      case "setmodemportsettings":
        {
          m_objModemPortSettings = a_objPlugCommand.ArgIn as ModemPortSettings;
          blnHandled=true;
          break;
        }
	      case "setserialportsettings":
        {
          m_objSerialPortSettings = a_objPlugCommand.ArgIn as SerialPortSettings;
          blnHandled=true;
          break;
        }
	      case "setalarmreceive":
        {
          // Unboxing: an ArgIn that is not a boxed bool throws here.
          m_blnAlarmReceive = (bool)a_objPlugCommand.ArgIn;
          blnHandled=true;
          break;
        }
        case "setcommssettings":
        {
          m_enCommsSetting = (enCommsSettings)a_objPlugCommand.ArgIn;
          blnHandled=true;
          break;
        }
        case "initialiseautodial":
        {
          // ActivateAutoDial reads both port settings, so the "setmodemportsettings" and
          // "setserialportsettings" commands must come first.
          ActivateAutoDial(m_blnAutoDialEnabled);
          blnHandled=true;
          break;
        }

        case "remotedatabase":
        {
          // Only sets the flag that CreateForm passes to AutoDialForm.
          m_blnHasRemoteDatabase = true;
          break;
        }
      }

      return blnHandled;
    }
    
    /// <summary>
    /// Ignores the host's property changes.
    /// </summary>
    void IPlugBI.ApplyProperties(object sender, PlugInPropertiesEventArgs e)
    {
      return;
    }

    /// <summary>
    /// None of the tool bars, status panels, context menu items or property pages is supplied; each
    /// returns null.
    /// </summary>
    PWStatusBarPanel[] IPlugBI.StatusBarPanels
    {
      get {return null;}
    }

    PWToolBar[] IPlugBI.ToolBars
    {
      get {return null;}
    }
   
    PWMenuItem[] IPlugBI.MenuItems
    {
      get 
      {
        // Each read of MenuItems builds new items with their own Click handlers and replaces
        // m_objAutoDial.
        m_objAutoDial = new PWMenuItem(resourceManager.GetString("srAutoDial")+"...", resourceManager.GetString("srPrimeLog"), this);
        m_objAutoDial.Click += new System.EventHandler(this.mnuPrimeLogAutoDial);

        PWMenuItem objActivityLog = new PWMenuItem(resourceManager.GetString("srModemLog")+"...", resourceManager.GetString("srPrimeLog"), this);
        objActivityLog.Click += new System.EventHandler(this.objActivityLog_Click);

        return new PWMenuItem[]{m_objAutoDial, objActivityLog};
      }
    }

    PWContextMenuItem[] IPlugBI.ContextMenuItems(string a_strLoggerName, PWObject objPWObject)
    {
      return null;
    }		
    
    PWTabPage[] IPlugBI.PropertyPages
    {
      get {return null;}
    }

    #endregion Members -- IPlugBI
    
    #region Members

    #region Members -- Event Handlers

    /// <summary>
    /// This fires the AutoDialFormForm.
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">EventArgs</param>
    private void mnuPrimeLogAutoDial(object sender, EventArgs e)
    {
      // Opens the form only when the event has a sender.
      if (sender != null)
        m_objHost.CreatePlugInForm(this, (int)FormID.AutoDial, null, PlugInFormFlags.None);
    }

    /// <summary>
    /// This fires the ActivityLogForm.
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">EventArgs</param>
    private void objActivityLog_Click(object sender, EventArgs e)
    {
      if (sender != null)
        m_objHost.CreatePlugInForm(this, (int)FormID.ActivityLog, null, PlugInFormFlags.None);
    }

    #endregion Members -- Event Handlers
    
    #region Members -- AutoDial

    /// <summary>
    /// A site is dialled only while its retry count is below MaxRetries and it has not completed.
    /// A site whose database object cannot be found is flagged for deletion instead of being
    /// dialled.
    /// </summary>
    int RunAutoDialObject(AutoDialObject objAutoDialObject, int intIndex, ref bool blnDeleteObject)
    {
      // A site whose Retries reached MaxRetries has been counted already and is not dialled again.
      if ((objAutoDialObject.Retries < MaxRetries) && (!objAutoDialObject.Completed))
      {
        // Set before the database lookup; AutoDialObject clears it again once a site's session is
        // over.
        objAutoDialObject.StartedCommunications = true;

        // The lookup uses the entry's ToString() text and its stored object type.
        PWObject objPWObject     = m_objDataBase.FindObject(objAutoDialObject.ToString(), objAutoDialObject.m_objObjectType, null, false);
 
        if (objPWObject != null)
          AutoDialObject(objPWObject, objAutoDialObject);
        else
          blnDeleteObject = true;
      }

      return intIndex++;
    }

    /// <summary>
    /// This compares any auto dial sites to their last-started to see if they have expired.
    /// If they have then it checks to see if a proess is already in progress.
    /// If not it will run a process and set the time the process was started so as to stop repeats.
    /// </summary>
    private void RunAutoDial(object obj)
    {
      //we need to stop the timer so as to avoid multiple dial ups at the same times!
      m_thrdTimer.Change(Timeout.Infinite, Timeout.Infinite);
      
      int intIndex = 0;
      bool blnList = false;
      bool blnDeleteObject = false;
      bool blnResumeAutoDial = false;
      TimeSpan objFinishSpan;

      // An empty list skips dialling and failure handling, but StartTime still advances and the
      // timer is re-armed below.
      if (m_objObjects.Count > 0)
      {
        // ArrayList.Sort uses the entries' own comparison; this order decides which sites a resume
        // skips.
        m_objObjects.Sort();
        
        // When another session is marked in progress, the dialling loop is skipped;
        // CompletedAutoDials then stays 0, so the completion handling below also does nothing for
        // a non-empty list.
        if (!m_blnAutoDialInProgress)
        {
          m_Activity.SaveLog("", "", ">> Start Auto Dial.", enActivityMessage.AutoDialStateBegin);

          try
          {
            // Each pass goes over the list once; a failed site is retried on later passes until it
            // completes or reaches MaxRetries. Example with sites A and B, B failing twice: pass 1
            // completes A (count 1) and fails B; pass 2 fails B again; pass 3 completes B (count
            // 2) and the loop ends.
            while (CompletedAutoDials < m_objObjects.Count)
            {
              // Counts the sites ahead of ResumeSite that this pass skips; it is reset on each
              // pass.
              int intResumeCount=0;
              bool blnResumeSiteFound = false;
              foreach (AutoDialObject objAutoDialObject in m_objObjects)
              {
                if (ResumeAutoDial)
                {
                  // Once the resume site is found, every later site in sorted order is dialled
                  // too.
                  if ((objAutoDialObject.Name.ToUpper() ==  ResumeSite.ToUpper()) || blnResumeSiteFound)
                  {
                    blnResumeSiteFound = true;
                    RunAutoDialObject(objAutoDialObject, intIndex, ref blnDeleteObject);
                  }
                  else
                  {
                    // Skipped sites are marked Completed so the completion handling does not list
                    // them as failures; they are never added to CompletedAutoDials, hence
                    // intResumeCount.
                    objAutoDialObject.Completed = true;
                    intResumeCount++;
                  }
                }
                else
                {
                  RunAutoDialObject(objAutoDialObject, intIndex, ref blnDeleteObject);
                }

                // A site that no longer exists in the database leaves the list and ends this pass
                // early; the next pass goes on with the other sites.
                if (blnDeleteObject)
                {
                  m_objObjects.Remove(objAutoDialObject);
                  blnDeleteObject = false;
                  // The foreach must be left right after Remove, since the next MoveNext on a
                  // modified ArrayList throws InvalidOperationException.
                  break;
                }

                // Checked after each site, so a cancel takes effect between sites and never during
                // one.
                if (m_blnCancelAutoDial)
                {
                  CompletedAutoDials = m_objObjects.Count; //flags the while loop to exit
                  break;
                }
              }
              
              // Because we have skipped all of them we know everything is completed.
              if (ResumeAutoDial && (CompletedAutoDials == (m_objObjects.Count - intResumeCount)))
              {
                blnResumeAutoDial = true;
                break;
              }
            }
          }
          catch (Exception objException)
          {
            m_Activity.SaveLog("", "", objException.Message, enActivityMessage.Failed);
            // Ends the run as a cancel does, so the completions are reset below for the next run.
            CompletedAutoDials = m_objObjects.Count;
          }
          finally
          {
            // Runs on success, cancel and exception alike, logging how many sites were counted.
            m_Activity.SaveLog("", "", "<< Auto Dial Finished. Completed " + CompletedAutoDials.ToString() + " of " + m_objObjects.Count.ToString(), enActivityMessage.AutoDialStateEnd);
          }
        }

        // Handle Completions And Faiulres.


        string strFailureMessage = string.Format("{0} :{1}", resourceManager.GetString("srAutoDialFaliure"), "\n");              
        // Runs after a full run or a resume. It clears each site's Completed flag and Retries for
        // the next run, adds each site that was not completed to the failure list, and counts
        // CompletedAutoDials down by one per site, e.g. from 3 to 0 for 3 sites.
        if ((CompletedAutoDials == m_objObjects.Count) || blnResumeAutoDial)
        {
          foreach (AutoDialObject objAutoDialObject in m_objObjects)
          {
            if (objAutoDialObject.Completed)
              objAutoDialObject.Completed = false;
            else
            {
              strFailureMessage += "\n";
              strFailureMessage += objAutoDialObject.Name;
              blnList = true;
            }

            if (objAutoDialObject.Retries>0)
              objAutoDialObject.Retries = 0;

            CompletedAutoDials--;
          }
        }

        //Do List Results

        if (blnList)
        {
          // Example: the header plus failed site A gives "header :\n\nA", which splits into
          // "header :", "" and "A".
          ListMsgBox finish = new ListMsgBox(strFailureMessage.Split('\n'), resourceManager.GetString("srAutoDial"));
          // The modal dialog blocks this timer thread, so the timer is not re-armed until the user
          // closes it.
          finish.ShowDialog();
        }
      }
      objNotificationStatus.StatusIcon.Text = resourceManager.GetString("srAutoDialActivated");

      StartTime+=Interval;
      ResumeAutoDial      = false;
      // Called after StartTime and ResumeAutoDial are updated, so it receives the new values.
      SaveSettings(this.AutoDialEnabled);
      // If this run went past the next StartTime the span is negative, and the next run starts at
      // once.
      objFinishSpan = StartTime-DateTime.Now;
    
      // Fires once; the period is Infinite, so each run re-arms the timer itself.
      m_thrdTimer.Change(Math.Max(0, (int)objFinishSpan.TotalMilliseconds), Timeout.Infinite);

      // This second Change overrides the one above, leaving the timer stopped after a cancelled
      // run or when auto dial is disabled.
      if (m_blnCancelAutoDial || !AutoDialEnabled)
        m_thrdTimer.Change(Timeout.Infinite, Timeout.Infinite);

      m_blnCancelAutoDial = false;
      // Reset so the next run counts from zero; the countdown above can leave it negative after a
      // resume.
      CompletedAutoDials  = 0;
    }

    /// <summary>
    /// This performs the AutoDial of any objects that need it.
    /// </summary>
    /// <param name="a_objPWObject">PWObject</param>
    /// <param name="a_objAutoDialObject">object</param>
    /// <returns>PWObject</returns>
    private PWObject AutoDialObject(PWObject a_objPWObject, object a_objAutoDialObject)
    {
      // AD_003 - Add this so status bar word doesn't get into non-busy mode during Auto Dial.
      m_blnAutoDialInProgress = true;

      // Kept outside the try so finally can disconnect it even when setup throws.
      Logger objProcess = null;
      PWObject objConfiguration = null;

      try
      {
        // Built before dialling and passed to SaveLoggedData once the read-back succeeds.
        ReadingsTypeEnum[] enReadingsTypes  = ReadbackForm.SetUpReadingsEnum();
        // A new Logger for each site, on the modem port settings set through Exec; its events
        // drive the tray icon handlers below.
        objProcess              = new Logger(m_objModemPortSettings);
        objProcess.Idle        += new Logger.IdleEventHandler(objProcess_Idle);
        objProcess.Connected   += new Logger.ConnectEventHandler(objProcess_Connected);
        objProcess.Dialling    += new Logger.DiallingEventHandler(objProcess_Dialling);
        objProcess.Disconnected+= new Logger.DisconnectEventHandler(objProcess_Disconnect);
        objProcess.SendReceive += new Logger.SendReceiveEventHandler(objProcess_SendReceive);
        
        // RunAutoDialObject always passes an AutoDialObject, so this cast succeeds on that path.
        AutoDialObject objAutoDialObject = a_objAutoDialObject as AutoDialObject;
        objProcess.SiteName = objAutoDialObject.Name;

        // Only Site objects are dialled; for any other type the Logger is just created and then
        // disconnected in finally.
        if (a_objPWObject.DataObjectType == ObjectType.Site)
        {
          LoggerConfig objLoggerConfig = null;

          m_Activity.SaveLog(a_objPWObject.Name, a_objPWObject.PhoneNumber, " Get Existing Configuration.");
          // When no configuration is stored, ThisPhoneNumber keeps whatever value the new Logger
          // gave it.
          if ((objLoggerConfig = m_objDataBase.GetConfigData(a_objPWObject, false)) != null)
          {
            // A stored configuration with an empty phone number aborts this site before any
            // dialling. It fails like a site that does not answer, and is counted once its
            // retries reach MaxRetries.
            if (objLoggerConfig.PhoneNumber == "")
            {
              m_Activity.SaveLog(objLoggerConfig.SiteName, objLoggerConfig.PhoneNumber, enActivityMessage.Abort);
              // Prefix increment: with MaxRetries 3 the third failure counts the site and the
              // first two do not. The return still passes through finally, which clears the flag
              // and disconnects.
              if (++objAutoDialObject.Retries == MaxRetries)
                CompletedAutoDials++;
              return objConfiguration;
            }
            else
              objProcess.ThisPhoneNumber = objLoggerConfig.PhoneNumber;
            
            m_Activity.SaveLog(objProcess.SiteName, objProcess.ThisPhoneNumber, " Configuration Found!");
          }

          // With alarm receiving on, this waits, polling without sleep, until the modem's call
          // state is Off before dialling.
          if (m_blnAlarmReceive)
            while (ModemPort.TheCall.CallStates != CallStates.Off) ;


          objProcess.DialType = enDialType.AutoDial;
          enComms enResult    = enComms.NoError;

          m_Activity.SaveLog(objProcess.SiteName, objProcess.ThisPhoneNumber, " Start Reading Configuration.");
          // Passes the in-progress flag, which is true at this point.
          enResult = objProcess.ReadConfig(false, m_blnAutoDialInProgress);

          if (enResult == enComms.NoError)
          {
            m_Activity.SaveLog(objProcess.SiteName, objProcess.ThisPhoneNumber, "Configuration Read Successfully.");
            // Start is taken from LastRead, so ReadConfig must succeed before ReadBack.
            objProcess.Start = objProcess.LastRead;
            objProcess.End   = 0;

            m_Activity.SaveLog(objProcess.SiteName, objProcess.ThisPhoneNumber, " Start Reading Data.");
            enResult = objProcess.ReadBack(false, m_blnAutoDialInProgress, UpdateClock);

            if (enResult == enComms.NoError)
            {
              m_Activity.SaveLog(objProcess.SiteName, objProcess.ThisPhoneNumber, "Data Read Successfully.");
              ReadbackForm.SaveEventData(objProcess.EventLog, objProcess, this, m_objHost, CLPrimeLog.UsingRemoteDatabase());
              m_Activity.SaveLog(objProcess.SiteName, objProcess.ThisPhoneNumber, "Event Data Saved.");
              // Completed is set after the event data is saved and before the logged data is
              // saved.
              objAutoDialObject.Completed = true;
              ReadbackForm.SaveLoggedData(enReadingsTypes, objProcess, this, m_objHost, CLPrimeLog.UsingRemoteDatabase());
              m_Activity.SaveLog(objProcess.SiteName, objProcess.ThisPhoneNumber, "Logged Data Saved.");
              m_Activity.SaveLog(objProcess.SiteName, objProcess.ThisPhoneNumber, "Logger Readback Successful!", enActivityMessage.Success);
            }
            else
            {
              objAutoDialObject.Retries++;
              m_Activity.SaveLog(objProcess.SiteName, objProcess.ThisPhoneNumber, "Reading Data Failed :" + enResult.ToString(), enActivityMessage.Failed);
            }
          }
          else
          {
            if (enResult == enComms.NoData)
            {
              // NoData sets Retries straight to MaxRetries, so the site is counted below and not
              // tried again; any other error allows another pass.
              objAutoDialObject.Retries = MaxRetries;
              m_Activity.SaveLog(objProcess.SiteName, objProcess.ThisPhoneNumber, "Reading Configuration Failed :" + enResult.ToString(), enActivityMessage.Failed);
            }
            else
            {
              objAutoDialObject.Retries++;
              m_Activity.SaveLog(objProcess.SiteName, objProcess.ThisPhoneNumber, "Reading Configuration Failed :" + enResult.ToString(), enActivityMessage.Failed);
            }
          }
        
          // Counts the site once, on the attempt that completes it or uses its last retry.
          if ((objAutoDialObject.Retries == MaxRetries) || objAutoDialObject.Completed)
            CompletedAutoDials++;

          // Reached only on the Site path; the empty-phone return above leaves this flag set.
          objAutoDialObject.StartedCommunications = false;
        }
        // AD_003 - Add this so status bar word doesn't get into non-busy mode during Auto Dial.
        m_blnAutoDialInProgress = false;
      }
      catch (Exception ex)
      {
        if (objConfiguration != null)
          m_Activity.SaveLog(objConfiguration.Name, objConfiguration.PhoneNumber, ex.Message, enActivityMessage.Failed);
        else
          m_Activity.SaveLog("Unknown", "Unknown", ex.Message, enActivityMessage.Failed);
      }
      finally
      {
        // AD_003 - Add this so status bar word doesn't get into non-busy mode during Auto Dial.
         m_blnAutoDialInProgress = false;

        // Runs on every path, including the early return for an empty phone number.
        if (objProcess!= null)
          objProcess.Disconnect(false);
      }

      return objConfiguration;
    }

    public void StopAutoDial()
    {
    }

    /// <summary>
    /// Moves StartTime to the next day with the given weekday, keeping its time of day. Example: on
    /// a Wednesday, Friday is 5 - 3 = 2 days ahead and Monday is 7 + (1 - 3) = 5 days ahead. If
    /// StartTime already falls on that weekday, nothing changes, even when it is in the past.
    /// </summary>
    public void UpdateDateTime(DayOfWeek a_objDayOfWeek)
    {
      DateTime objDateTime = DateTime.Now;

      if (StartTime.DayOfWeek != a_objDayOfWeek)
      {
        // Today is the requested weekday, so StartTime becomes today at its own time, which may
        // already have passed.
        if (DateTime.Now.DayOfWeek == a_objDayOfWeek)
        {
          StartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, StartTime.Hour, StartTime.Minute, StartTime.Second);
          return;
        }
        if (DateTime.Now.DayOfWeek < a_objDayOfWeek)
        {
          objDateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, StartTime.Hour, StartTime.Minute, StartTime.Second);
          StartTime = objDateTime.AddDays((int)a_objDayOfWeek - (int)DateTime.Now.DayOfWeek);
          return;
        }
        if (DateTime.Now.DayOfWeek > a_objDayOfWeek)
        {
          objDateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, StartTime.Hour, StartTime.Minute, StartTime.Second);
          StartTime = objDateTime.AddDays(DaysInWeek + ((int)a_objDayOfWeek - (int)DateTime.Now.DayOfWeek));
          if (StartTime.Date < DateTime.Now.Date)
            StartTime = StartTime.AddDays(DaysInWeek);
          return;
        }
      }
    }

    /// <summary>
    /// Stops further callbacks without disposing the timer, so ActivateAutoDial can arm it again.
    /// </summary>
    public void StopTimer()
    {
      m_thrdTimer.Change(Timeout.Infinite, Timeout.Infinite);
    }

    public string LoadSettings()
    {
      String strInterval = "";
      String strTemp = "";
      String strName = "";

      CultureInfo objCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
      // Parsing happens under en-GB, so the stored values do not depend on the user's culture.
      System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(DEFAULT_CULTURE);

      try
      {
        // The list is rebuilt from the file, replacing any entries already held.
        m_objObjects.Clear();
        int intObjectIndex = 0;

        ConfigFile objConfigFile = new Valmebex.Utilities.ConfigFile(Database.DataBaseLocation);
        // Start and interval are applied only when they read as a non-empty string; otherwise the
        // current values stay.
        if ((strTemp = objConfigFile.GetString("AutoDial", "start", strTemp)) != "")
        {
          LanguageConversion objLanguageConversion = new LanguageConversion();
          StartTime = DateTime.Parse(strTemp, objLanguageConversion.DateTimeFormat);
        }
        if ((strInterval = objConfigFile.GetString("AutoDial", "interval", strInterval)) != "")
          Interval = TimeSpan.Parse(strInterval);

        // Each child node of the AutoDial section becomes one site entry with its name and type
        // attributes.
        System.Xml.XmlNodeList objNodes = objConfigFile.GetXMLChildNodes("AutoDial");
        if ((objNodes != null) && (objNodes.Count>0))
        {
          foreach (System.Xml.XmlNode objNode in objNodes)
          {
            strName       = objNode.Attributes["name"]!=null?objNode.Attributes["name"].Value:"";
            // New attribute added for deprecated AutoDial
            string strObjectType = objNode.Attributes["type"]!=null?objNode.Attributes["type"].Value:"";

            // A missing or unknown type makes Enum.Parse throw; the catch logs it and the
            // remaining settings, including Enabled and ActivateAutoDial, are not applied.
            m_objObjects.Add(new AutoDialObject(strName, (ObjectType)Enum.Parse(typeof(ObjectType), strObjectType)));
            intObjectIndex++;
          }
        }
        AutoDialEnabled = objConfigFile.GetBoolean("AutoDial", "Enabled", AutoDialEnabled);
        // Needs Init done and both port settings set, since ActivateAutoDial reads their Port
        // values. It runs before UpdateClock and the resume keys are read.
        ActivateAutoDial(AutoDialEnabled);
        m_blnUpdateClock       = objConfigFile.GetBoolean("AutoDial", "UpdateClock", m_blnUpdateClock);
        m_blnResumeAutoDial    = objConfigFile.GetBoolean("AutoDial", "ResumeAutoDial", m_blnResumeAutoDial);
        m_strResumeSite        = objConfigFile.GetString("AutoDial", "ResumeSite", m_strResumeSite);
      }
      catch(Exception ex)
      {
        CLPrimeLog.LogError(this, ex);
      }
      finally
      {
        System.Threading.Thread.CurrentThread.CurrentCulture = objCulture;
      }

      // Returns the name of the last node read, or "" when there are none.
      return strName;
    }

    private void CheckAndSaveSettings()
    {
      // Only a StartTime on an earlier date and an Interval of exactly one or seven days is moved,
      // and only by one interval. Example: StartTime two days ago with a one-day interval becomes
      // yesterday.
      if (StartTime.Date < DateTime.Now.Date)
      {
        if (Interval == OneDay)
        {
          StartTime+=OneDay;
          SaveSettings(AutoDialEnabled);
        }
        else if(Interval == SevenDays)
        {
          StartTime+=SevenDays;
          SaveSettings(AutoDialEnabled);
        }
      }
    }

    public void ActivateAutoDial(bool a_blnActivate)
    {
      objNotificationStatus.StatusIcon.Visible=a_blnActivate;

      // Arms the timer only when enabled and either the modem and serial ports differ or the comms
      // setting is IDirect; otherwise the timer is stopped.
      if ((a_blnActivate == true) && ((m_objModemPortSettings.Port != m_objSerialPortSettings.Port) || m_enCommsSetting == enCommsSettings.IDirect))
      {
        // Example: StartTime yesterday 02:00, one-day interval, now 10:00 gives today 02:00, still
        // past, then tomorrow 02:00. Interval must be positive for this loop to end.
        while (DateTime.Now> StartTime)
          StartTime+=Interval;

        TimeSpan objTimeUntilStart = StartTime - DateTime.Now;
        // Due time in milliseconds until StartTime; the timer fires once.
        m_thrdTimer.Change((int)objTimeUntilStart.TotalMilliseconds, Timeout.Infinite);

        objNotificationStatus.StatusIcon.Text = resourceManager.GetString("srAutoDialActivated");
      }
      else
      {
        m_thrdTimer.Change(Timeout.Infinite, Timeout.Infinite);
        objNotificationStatus.StatusIcon.Text = resourceManager.GetString("srAutoDialDeactivated");
      }
      CheckAndSaveSettings();
    }

    #endregion Members -- AutoDial
    
    #endregion Members

    #endregion Definitions -- IPlugBI

    #region Events

    #region Events -- Database
    
    private void objDatabase_OnBuildDatabaseFinishEventHandler(object sender, DataBaseBuildEventArgs e)
    {
      // A rebuilt database reloads the site list and schedule.
      LoadSettings();
    }

    private void objDatabase_OnRenamePWObjectEventHandler(object sender, RenamePWObjectEventArgs e)
    {
      // Acts only when there is an old name and the object is a Site.
      if (e.OldName != "")
      {
        if (e.PWObject.DataObjectType == ObjectType.Site)
        {
          lock(this)
          {
            foreach(AutoDialObject objAutoDialObject in Objects)
            {
              // Matches case-sensitively and renames only the first matching entry.
              if (objAutoDialObject.Name == e.OldName)
              {
                objAutoDialObject.Name = e.PWObject.Name;
                break;
              }
            }

            // Saves even when no entry matched.
            SaveSettings(m_blnAutoDialEnabled);
          }
        }
      }
    }

    private void objDatabase_OnRemovePWObjectEventHandler(object sender, PWObjectEventArgs e)
    {
      if (e.PWObject.DataObjectType == ObjectType.Site)
      {
        lock(this)
        {
          foreach(AutoDialObject objAutoDialObject in Objects)
          {
            // Matches ignoring case, unlike the rename handler, and removes only the first match
            // before leaving the foreach.
            if (objAutoDialObject.Name.ToUpper() == e.PWObject.Name.ToUpper())
            {
              Objects.Remove(objAutoDialObject);
              break;
            }
          }

          SaveSettings(m_blnAutoDialEnabled);
        }
      }
    }


    #endregion Events -- Database
    
    #region Events -- Process

    private void objProcess_Idle(object sender)
    {
      // Stops the blinking, then shows the idle icon.
      m_objStatusIconTimer.Stop();

      Icon iconIdle = ResourceManagerEx.GetIcon("Idle", Assembly.GetAssembly(typeof(PWAutoDial)));
      objNotificationStatus.StatusIcon.Icon = iconIdle;
      objNotificationStatus.StatusIcon.Text = resourceManager.GetString("srAutoDialActivated");
    }

    private void objProcess_Connected(object sender, ModemStatusEventArgs e)
    {
      m_objStatusIconTimer.Stop();

      Icon iconConnect = ResourceManagerEx.GetIcon("Connected", Assembly.GetAssembly(typeof(PWAutoDial)));
      objNotificationStatus.StatusIcon.Icon = iconConnect;
      objNotificationStatus.StatusIcon.Text = string.Format("{0} :\n{1}",resourceManager.GetString("srConnected"),e.SiteName);
    }

    private void objProcess_Dialling(object sender, ModemStatusEventArgs e)
    {
      Icon iconDialling = ResourceManagerEx.GetIcon("Dialling", Assembly.GetAssembly(typeof(PWAutoDial)));
      objNotificationStatus.StatusIcon.Icon = iconDialling;
      objNotificationStatus.StatusIcon.Text = string.Format("{0} : {1}\n{2}",resourceManager.GetString("srDialling"), e.PhoneNumber,e.SiteName);
      // The dialling icon becomes the saved icon the blink timer restores.
      m_TempIcon = iconDialling;
      m_blnSendReceive = false;
      // Blinking alternates the dialling icon with the Connected icon.
      m_objStatusIconTimer.Start();
    }

    private void objProcess_Disconnect(object sender)
    {
      m_objStatusIconTimer.Stop();

      // Cleared so a later blink uses the Connected icon, not Receive.
      m_blnSendReceive = false;
      Icon iconIdle = ResourceManagerEx.GetIcon("Idle", Assembly.GetAssembly(typeof(PWAutoDial)));
      objNotificationStatus.StatusIcon.Icon = iconIdle;
      objNotificationStatus.StatusIcon.Text = resourceManager.GetString("srDisconnected");
    }

    private void objProcess_SendReceive(object sender, ModemStatusEventArgs e)
    {
      Icon iconSend = ResourceManagerEx.GetIcon("Send", Assembly.GetAssembly(typeof(PWAutoDial)));
      objNotificationStatus.StatusIcon.Icon = iconSend;
      objNotificationStatus.StatusIcon.Text = string.Format("{0}\n{1}",resourceManager.GetString("srReadback"),e.SiteName);
      m_TempIcon = iconSend;
      // Makes the blink timer alternate with the Receive icon instead of Connected.
      m_blnSendReceive = true;
      m_objStatusIconTimer.Start();
    }

    #endregion Events -- Process
    
    #region Events -- Timer

    /// <summary>
    /// Each tick toggles between the saved m_TempIcon and Receive or Connected. The first tick
    /// after Start restores the saved icon; the next saves the current icon and swaps it.
    /// m_blnOriginalIcon is not reset on Stop, so the phase carries over.
    /// </summary>
    private void m_objStatusIconTimer_Tick(object sender, EventArgs e)
    {
      lock(objNotificationStatus.StatusIcon.Icon)
      {
        if (m_blnOriginalIcon)
        {
          objNotificationStatus.StatusIcon.Icon = m_TempIcon;
          m_blnOriginalIcon = false;
          return;
        }

        m_TempIcon = objNotificationStatus.StatusIcon.Icon;

        if (m_blnSendReceive)
          objNotificationStatus.StatusIcon.Icon = ResourceManagerEx.GetIcon("Receive", Assembly.GetAssembly(typeof(PWAutoDial)));
        else
          objNotificationStatus.StatusIcon.Icon = ResourceManagerEx.GetIcon("Connected", Assembly.GetAssembly(typeof(PWAutoDial)));

        m_blnOriginalIcon = true;
      }
    }

    #endregion Events -- Timer
    
    #endregion Events
    
    #region Members
    
    // Member Variables
    private System.Threading.Timer m_thrdTimer                   = null;
    /// <summary>
    /// Checked by RunAutoDial after each site and cleared at the end of each run.
    /// </summary>
    private bool                  m_blnCancelAutoDial            = false;
    private bool                  m_blnOriginalIcon              = true;
    private Icon                  m_TempIcon;
    private bool                  m_blnSendReceive;
    private bool                  m_blnDaily                     = false;
    private bool                  m_blnDialToday                 = false;
    private bool                  m_blnDialling                  = false;
    private bool                  m_blnUpdateClock               = false;
    /// <summary>
    /// The number of sites counted in the current run, either completed or out of retries;
    /// RunAutoDial compares it with the list size and resets it to 0 when the run ends.
    /// </summary>
    private int                   CompletedAutoDials             = 0;
    private ArrayList             m_objObjects                   = new ArrayList();
    private const int             DaysInWeek                     = 7;
    private Thread                objThread;
    private PWMenuItem            m_objAutoDial                  = null;            
    private DataBase              m_objDataBase                  = null;
    /// <summary>
    /// Looks up the "sr..." strings used for menu items, tray text and the failure list.
    /// </summary>
    private static ResourceManager resourceManager               = new ResourceManager("PrimeLogUI.Language", Assembly.GetExecutingAssembly());
    /// <summary>
    /// IDirect lets ActivateAutoDial arm the timer even when the modem and serial ports are the
    /// same.
    /// </summary>
    private enCommsSettings       m_enCommsSetting               = enCommsSettings.IDirect;

    private ModemPortSettings     m_objModemPortSettings         = null;
    private SerialPortSettings    m_objSerialPortSettings        = null;
    private bool                  m_blnAlarmReceive              = false;
    private bool                  m_blnAutoDialEnabled           = false;
    /// <summary>
    /// Defaults to the time of construction until LoadSettings reads the stored start.
    /// </summary>
    private DateTime              m_objDateTime                  = System.DateTime.Now;
    private TimeSpan              m_objTimeSpan                  = new TimeSpan(1,0,0,0);

    /// <summary>
    /// Public and mutable; CheckAndSaveSettings compares Interval against these two values.
    /// </summary>
    public  TimeSpan              OneDay                         = new System.TimeSpan(1,0,0,0);
    public  TimeSpan              SevenDays                      = new System.TimeSpan(7,0,0,0);
    
    // Activity Log variables
    private bool                  m_blnResumeAutoDial            = false;
    private string                m_strResumeSite                = "";
    /// <summary>
    /// The shared activity log that every run and site step writes to.
    /// </summary>
    private ActivityFile          m_Activity                     = ActivityFile.Instance;
    private TimeSpan              m_objAutoDialTimeOutPeriod     = new TimeSpan(0,1,0);
    private bool                  m_blnHasRemoteDatabase         = false;
    // AD_004 - Added AutoDialInProgress
    private static bool           m_blnAutoDialInProgress        = false;

    private IHostBI               m_objHost                      = null;
    /// <summary>
    /// Created with the instance; Init sets its interval and Tick handler, and the process events
    /// start and stop it.
    /// </summary>
    private System.Windows.Forms.Timer m_objStatusIconTimer      = new System.Windows.Forms.Timer();

    #endregion
  }
  #endregion
}
