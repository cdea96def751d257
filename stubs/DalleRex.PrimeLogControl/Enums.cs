// Stand-in for DalleRex.PrimeLogControl's enumerations: the logger model's codes.
// Where the src names one value in several ways the names are aliases of one value; the first-declared
// name of each value is its canonical name.
namespace DalleRex.PrimeLogControl
{
    /// <summary>Result of a logger operation.</summary>
    public enum enComms
    {
        NoError = 0, CommsOK = NoError, CommSuccess = NoError, enNoError = NoError,
        /// <summary>No logger answered (no logger on the port / at the number).</summary>
        enNoResponse = 1, Disconnected = enNoResponse,
        NoData = 2,
        /// <summary>The logger on the line is not the one whose setup was read.</summary>
        enSecurityCheckFailed = 3,
    }

    public enum enDialType { Auto = 0, AutoDial = Auto, enDown = 1 }

    public enum enSync { SyncNever = 0, enOff = SyncNever, SyncAlways = 1, SyncTime = 2 }

    public enum enModemType { Standard = 0, Custom = 1 }

    /// <summary>Kind of a ProgressBarUpdate report (each family maps in this order onto the progress form).</summary>
    public enum enProgressType
    {
        Message = 0, enMessage = Message,
        NoOfItems = 1, enSetProgress = NoOfItems, noofItems = NoOfItems,
        MaxItems = 2, enSetMax = MaxItems, Max = MaxItems,
        Increment = 3, enIncProgress = Increment, Value = Increment,
    }

    /// <summary>
    /// The twelve logger types (0..11, the Program form's list). The readback form's and the auto-cal
    /// form's names are aliases of these.
    /// </summary>
    public enum enLoggerType
    {
        LoggerZero = 0, D110P = LoggerZero, Poro = LoggerZero,
        Prime2_PnA_0_PlsOnModem = 1, D112PE = Prime2_PnA_0_PlsOnModem, Squirrel = Prime2_PnA_0_PlsOnModem,
        Prime2_PnA_1_PlsOn = 2, D116D = Prime2_PnA_1_PlsOn,
        Prime2_PnA_1_PlsOnModem = 3, D120D = Prime2_PnA_1_PlsOnModem,
        Prime2_PnA_1_Portable = 4, D120AL = Prime2_PnA_1_Portable, BremsstrahlungLi1meter = Prime2_PnA_1_Portable,
        Prime2_PnA_2_PlsOn = 5, D120AM = Prime2_PnA_2_PlsOn, LT16 = Prime2_PnA_2_PlsOn,
        Prime2_PnA_2_PlsOnModem = 6, D120AH = Prime2_PnA_2_PlsOnModem, SealLogger = Prime2_PnA_2_PlsOnModem,
        Prime2_PnA_2_Portable = 7, D120AU = Prime2_PnA_2_Portable, V120PAR = Prime2_PnA_2_Portable,
        Prime2_PnA_3_Modem = 8, D130F = Prime2_PnA_3_Modem, RTO15X = Prime2_PnA_3_Modem,
        Prime2_PnA_3_PlsOn = 9, D130W = Prime2_PnA_3_PlsOn, RTO16X = Prime2_PnA_3_PlsOn,
        Prime2_PnA_ModifiedSerial = 10, D115P = Prime2_PnA_ModifiedSerial, Turtle = Prime2_PnA_ModifiedSerial,
        Prime2_PnA_3_Portable = 11, D130U = Prime2_PnA_3_Portable, DualT = Prime2_PnA_3_Portable,
    }

    public enum enChanType { Digital = 0, Analogue = 1, UNAVAILABLE_CHANNEL = 2 }

    /// <summary>Channel slot in Logger.LoggChannel: 0, 1, 3, 4 digital; 2, 5 analogue.</summary>
    public enum enChanNum
    {
        PrimePlusDig1 = 0, CHAN_1 = PrimePlusDig1,
        PrimeDigO1 = 1,
        PrimePlusAnaOn1 = 2, Analogue1 = PrimePlusAnaOn1,
        PrimePlusDig3 = 3,
        PrimeDigO2 = 4,
        PrimePlusAnaOn2 = 5, Analogue2 = PrimePlusAnaOn2,
    }

    /// <summary>Logging function = slot index in Channel.m_objLoggerData (4 slots).</summary>
    public enum enLogFuncType
    {
        Primary = 0, Flow = Primary, LOGFUNC_FLOW = Primary, enAverage = Primary, enEventLogger = Primary, LloggingMode = Primary,
        FlowRate = 1, LOGFUNC_READING = FlowRate, enWaveLogger = FlowRate,
        Derived2 = 2, Raw = Derived2, LOGFUNC_BINARY = Derived2, LOGFUNC_PULSEFLOW = Derived2, LOGFUNC_UNUSED = Derived2,
        Total = 3, LOGFUNC_TOTALISER = Total,
    }

    /// <summary>Logging mode; 0..3 is the order of the Program form's mode list.</summary>
    public enum enLogFuncMode
    {
        NoLogging = 0, None = NoLogging, disabled = NoLogging,
        StartStop = 1, Ldated = StartStop, Schedule = StartStop,
        StopWhenFull = 2,
        Cyclic = 3,
        enDaily = 4,
    }

    public enum enEventType
    {
        EventNotSet = 0, EVENT_DISABLED = EventNotSet,
        EventGreaterThan = 1,
        EventLessThan = 2,
        EventOut = 3,
        EventIn = 4,
        EventTimeActiveGreaterThan = 5,
        EventPumps1AndAlarm = 6,
        EventPumps2AndAlarm = 7,
        EventPumps3AndAlarm = 8,
    }

    public enum enEventNum
    {
        EventZero = 0, EVENT_PRIMARY = EventZero,
        EventOne = 1,
        EventTwo = 2,
        EventThree = 3, MAX_EVENTS = EventThree,
    }

    /// <summary>Digital outputs 0..3; eDigOut4 is the count; none = -1.</summary>
    public enum enDigOut { eDigOutNone = -1, eDigOut0 = 0, eDigOut1 = 1, eDigOut2 = 2, eDigOut3 = 3, eDigOut4 = 4 }

    /// <summary>Units register of a calibrated value: CVR1 base units, CVR3 thousandths of them (mm for m).</summary>
    public enum eCVRNumber { CVR1 = 1, CVR3 = 3 }

    /// <summary>Analogue sensor kind. Canonical names are the SENSTYPE_* ones (declared first).</summary>
    public enum enAnaSensType
    {
        SENSTYPE_NONE = 0,
        SENSTYPE_TRANSDUCER = 1, Transducer = SENSTYPE_TRANSDUCER, Level = SENSTYPE_TRANSDUCER, Pressure = SENSTYPE_TRANSDUCER, daPressure = SENSTYPE_TRANSDUCER,
        SENSTYPE_CURRENT = 2, Current = SENSTYPE_CURRENT, mA_4_20 = SENSTYPE_CURRENT,
        SENSTYPE_VOLTAGE = 3, Voltage = SENSTYPE_VOLTAGE,
    }

    /// <summary>Analogue application (value = index in PLUtility's analogue application names).</summary>
    public enum enAnaApp
    {
        LevelBGD = 0, NONE = LevelBGD, enDepth = LevelBGD,
        LevelAGL = 1, LEVELL_GAIN = LevelAGL,
        Rect = 2, RectangularWeir = Rect, BasicRectangularWeir = Rect,
        ConstRect = 3, ConstrictedRectangularWeir = ConstRect, ConstrictedRectWeir = ConstRect,
        VNotch = 4, VNotchWeir = VNotch,
        Venturi = 5, VenturiChannel = Venturi,
        Polynomial = 6, PolynomialFormula = Polynomial,
        LookUp = 7,
        OCBypass = 8,
        OCLin = 9,
        OCTriangular = 10,
        Min420 = 11, enFlow = Min420,
        AnaMath = 12,
        EchoStandard = 13,
        EchoChannel = 14,
        Echo75Percent = 15,
        DelRayChannel = 16,
    }
}
