// Stand-in for DalleRex.PrimeLogApplications' analogue application panels of the Program form:
// RectWeir, ConstRectWeir, VNotchWeir, VenturiChannel and PolynomialFormula. Each shows the values
// of its DalleRex.PrimeLogControl model object and writes every edit into that same object (the
// Logger's channel application), so the edited values are what the logger is programmed with.
using System.Windows.Forms;
using Model = DalleRex.PrimeLogControl;

namespace DalleRex.PrimeLogApplications
{
    /// <summary>Rectangular (full width) weir: width, crest height, maximum and minimum head.</summary>
    public class RectWeir : UserControl
    {
        private Model.RectangularWeir m_objWeir;
        private readonly NumberField[] m_objFields;

        public RectWeir()
        {
            SuspendLayout();
            PanelLayout.SetPanelSize(this);
            m_objFields = new NumberField[]
            {
                NumberField.Float(this, 0, "Weir width:", "m", () => m_objWeir.Width, v => m_objWeir.Width = v),
                NumberField.Float(this, 1, "Crest height:", "m", () => m_objWeir.CrestHeight, v => m_objWeir.CrestHeight = v),
                NumberField.Float(this, 2, "Maximum head:", "m", () => m_objWeir.MaxHead, v => m_objWeir.MaxHead = v),
                NumberField.Float(this, 3, "Minimum head:", "m", () => m_objWeir.MinHead, v => m_objWeir.MinHead = v),
            };
            ResumeLayout(false);
            foreach (NumberField f in m_objFields) f.Bind(false);
        }

        public void PopulateControl(Model.RectangularWeir a_objWeir)
        {
            m_objWeir = a_objWeir;
            foreach (NumberField f in m_objFields) f.Bind(a_objWeir != null);
        }
    }

    /// <summary>Constricted rectangular weir: channel and notch widths, crest height, heads.</summary>
    public class ConstRectWeir : UserControl
    {
        private Model.ConstrictedRectangularWeir m_objWeir;
        private readonly NumberField[] m_objFields;

        public ConstRectWeir()
        {
            SuspendLayout();
            PanelLayout.SetPanelSize(this);
            m_objFields = new NumberField[]
            {
                NumberField.Float(this, 0, "Channel width (B):", "m", () => m_objWeir.ChannelWidth, v => m_objWeir.ChannelWidth = v),
                NumberField.Float(this, 1, "Notch width (b):", "m", () => m_objWeir.NotchWidth, v => m_objWeir.NotchWidth = v),
                NumberField.Float(this, 2, "Crest height:", "m", () => m_objWeir.CrestHeight, v => m_objWeir.CrestHeight = v),
                NumberField.Float(this, 3, "Maximum head:", "m", () => m_objWeir.MaxHead, v => m_objWeir.MaxHead = v),
                NumberField.Float(this, 4, "Minimum head:", "m", () => m_objWeir.MinHead, v => m_objWeir.MinHead = v),
            };
            ResumeLayout(false);
            foreach (NumberField f in m_objFields) f.Bind(false);
        }

        public void PopulateControl(Model.ConstrictedRectangularWeir a_objWeir)
        {
            m_objWeir = a_objWeir;
            foreach (NumberField f in m_objFields) f.Bind(a_objWeir != null);
        }
    }

    /// <summary>V-notch weir: channel width, notch angle, crest height, heads.</summary>
    public class VNotchWeir : UserControl
    {
        private Model.VNotchWeir m_objWeir;
        private readonly NumberField[] m_objFields;

        public VNotchWeir()
        {
            SuspendLayout();
            PanelLayout.SetPanelSize(this);
            m_objFields = new NumberField[]
            {
                NumberField.Float(this, 0, "Channel width:", "m", () => m_objWeir.ChannelWidth, v => m_objWeir.ChannelWidth = v),
                NumberField.Float(this, 1, "Notch angle:", "degrees", () => m_objWeir.NotchAngle, v => m_objWeir.NotchAngle = v),
                NumberField.Float(this, 2, "Crest height:", "m", () => m_objWeir.CrestHeight, v => m_objWeir.CrestHeight = v),
                NumberField.Float(this, 3, "Maximum head:", "m", () => m_objWeir.MaxHead, v => m_objWeir.MaxHead = v),
                NumberField.Float(this, 4, "Minimum head:", "m", () => m_objWeir.MinHead, v => m_objWeir.MinHead = v),
            };
            ResumeLayout(false);
            foreach (NumberField f in m_objFields) f.Bind(false);
        }

        public void PopulateControl(Model.VNotchWeir a_objWeir)
        {
            m_objWeir = a_objWeir;
            foreach (NumberField f in m_objFields) f.Bind(a_objWeir != null);
        }
    }

    /// <summary>Venturi flume: channel width, velocity and wall friction coefficients, heads.</summary>
    public class VenturiChannel : UserControl
    {
        private Model.VenturiChannel m_objChannel;
        private readonly NumberField[] m_objFields;

        public VenturiChannel()
        {
            SuspendLayout();
            PanelLayout.SetPanelSize(this);
            m_objFields = new NumberField[]
            {
                NumberField.Float(this, 0, "Channel width:", "m", () => m_objChannel.ChannelWidth, v => m_objChannel.ChannelWidth = v),
                NumberField.Float(this, 1, "Velocity coefficient:", "", () => m_objChannel.CoeffInVel, v => m_objChannel.CoeffInVel = v),
                NumberField.Float(this, 2, "Wall friction coefficient:", "", () => m_objChannel.CoeffWallFric, v => m_objChannel.CoeffWallFric = v),
                NumberField.Float(this, 3, "Maximum head:", "m", () => m_objChannel.MaxHead, v => m_objChannel.MaxHead = v),
                NumberField.Float(this, 4, "Minimum head:", "m", () => m_objChannel.MinHead, v => m_objChannel.MinHead = v),
            };
            ResumeLayout(false);
            foreach (NumberField f in m_objFields) f.Bind(false);
        }

        public void PopulateControl(Model.VenturiChannel a_objChannel)
        {
            m_objChannel = a_objChannel;
            foreach (NumberField f in m_objFields) f.Bind(a_objChannel != null);
        }
    }

    /// <summary>Polynomial flow formula: coefficients A, B, C, D, exponent n, heads.</summary>
    public class PolynomialFormula : UserControl
    {
        private Model.PolynomialFormula m_objFormula;
        private readonly NumberField[] m_objFields;

        public PolynomialFormula()
        {
            SuspendLayout();
            PanelLayout.SetPanelSize(this);
            m_objFields = new NumberField[]
            {
                NumberField.Float(this, 0, "Coefficient A:", "", () => m_objFormula.A, v => m_objFormula.A = v),
                NumberField.Float(this, 1, "Coefficient B:", "", () => m_objFormula.B, v => m_objFormula.B = v),
                NumberField.Float(this, 2, "Coefficient C:", "", () => m_objFormula.C, v => m_objFormula.C = v),
                NumberField.Float(this, 3, "Coefficient D:", "", () => m_objFormula.D, v => m_objFormula.D = v),
                NumberField.Float(this, 4, "Exponent n:", "", () => m_objFormula.N, v => m_objFormula.N = v),
                NumberField.Float(this, 5, "Maximum head:", "m", () => m_objFormula.MaxHead, v => m_objFormula.MaxHead = v),
                NumberField.Float(this, 6, "Minimum head:", "m", () => m_objFormula.MinHead, v => m_objFormula.MinHead = v),
            };
            ResumeLayout(false);
            foreach (NumberField f in m_objFields) f.Bind(false);
        }

        public void PopulateControl(Model.PolynomialFormula a_objFormula)
        {
            m_objFormula = a_objFormula;
            foreach (NumberField f in m_objFields) f.Bind(a_objFormula != null);
        }
    }
}
