// Stand-in for the outside meter control: a digital meter showing its name, value with the current
// unit and description, and the meter type / function / mode / units chain that subclasses fill.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RaltaLia.Windows.Forms
{
    public enum DeviceType
    {
        Digital,
        Analog,
        Voltmeter
    }

    public enum DisplayState
    {
        EditableValue
    }

    public class MeterEventArgs : EventArgs
    {
    }

    /// <summary>A meter's measuring type: a name and index, and its function(s).</summary>
    public class LVMeterType
    {
        public LVMeterType(string name, int index, LVMeterFunction function)
        {
            Name = name;
            Index = index;
            Function = function;
        }

        public string Name { get; private set; }
        public int Index { get; private set; }
        public LVMeterFunction Function { get; private set; }
    }

    /// <summary>The functions of a meter type, each with its modes; one is current.</summary>
    public abstract class LVMeterFunction
    {
        private class Entry
        {
            public string Name;
            public int Index;
            public MeterMode Mode;
        }

        private readonly List<Entry> functions = new List<Entry>();

        protected void AddFunction(string name, int index, MeterMode mode)
        {
            functions.Add(new Entry { Name = name, Index = index, Mode = mode });
        }

        /// <summary>The index (as given to AddFunction) of the current function.</summary>
        public int CurrentFunctionIndex { get; set; }

        private Entry Current
        {
            get { return functions.Find(f => f.Index == CurrentFunctionIndex); }
        }

        public MeterMode CurrentMode
        {
            get { return Current == null ? null : Current.Mode; }
        }
    }

    /// <summary>The modes of a function, each with its units; one is current.</summary>
    public abstract class MeterMode
    {
        private class Entry
        {
            public string Name;
            public MeterUnits Units;
            public bool Enabled;
        }

        private readonly List<Entry> modes = new List<Entry>();

        protected abstract void InitMode();

        protected void AddMode(string name, MeterUnits units, bool enabled)
        {
            modes.Add(new Entry { Name = name, Units = units, Enabled = enabled });
        }

        /// <summary>Position of the current mode in the order of AddMode.</summary>
        public int CurrentModeIndex { get; set; }

        public MeterUnits CurrentUnits
        {
            get { return modes[CurrentModeIndex].Units; }
        }
    }

    /// <summary>The units of a mode (range text, symbol, display type); one is current.</summary>
    public abstract class MeterUnits
    {
        private class Entry
        {
            public string Range;
            public string Symbol;
            public DeviceType Type;
            public bool Enabled;
        }

        private readonly List<Entry> units = new List<Entry>();

        protected void AddUnit(string range, string symbol, DeviceType type, bool enabled)
        {
            units.Add(new Entry { Range = range, Symbol = symbol, Type = type, Enabled = enabled });
        }

        public abstract double Convert(double val, int unitFrom, int unitTo);

        /// <summary>Position of the current unit in the order of AddUnit.</summary>
        public int CurrentUnitIndex { get; set; }

        /// <summary>The symbol of the current unit, e.g. "°".</summary>
        public string CurrentSingleUnit
        {
            get { return units[CurrentUnitIndex].Symbol; }
        }
    }

    /// <summary>
    /// A digital meter: MeterName at the top, Value formatted with Precision and the current unit
    /// of its MeterType in the middle, Description at the bottom.
    /// </summary>
    public class Meter : UserControl
    {
        public enum Range
        {
            None
        }

        public delegate void MeterSettingChangedHandler(object sender, MeterEventArgs e);

        /// <summary>Raised when the meter's settings (its mode and unit) were applied anew.</summary>
        public event MeterSettingChangedHandler MeterSettingChanged;

        private bool active = true;
        private string description = "";
        private string meterName = "";
        private string precision = "#0.0";
        private float value;
        private string unit = "";
        private LVMeterType meterType;

        public Meter()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint, true);
            BackColor = Color.Black;
            ForeColor = Color.Lime;
            DigitalValMax = 9999;
            DigitalValMin = -9999;
        }

        public bool Active
        {
            get { return active; }
            set { active = value; Invalidate(); }
        }

        public Range AnalogRange { get; set; }
        public float AnalogValue { get; set; }

        /// <summary>When set, the value shown is held within DigitalValMin..DigitalValMax.</summary>
        public bool Clipping { get; set; }

        public float DigitalValMax { get; set; }
        public float DigitalValMin { get; set; }
        public DisplayState DisplayState { get; set; }
        public DeviceType DisplayType { get; set; }
        public bool IsEditable { get; set; }
        public bool IsMeteringEms { get; set; }
        public string MeterFunction { get; set; }

        public string Description
        {
            get { return description; }
            set { description = value; Invalidate(); }
        }

        public string MeterName
        {
            get { return meterName; }
            set { meterName = value; Invalidate(); }
        }

        /// <summary>A .NET format string for the value, e.g. "#0.0".</summary>
        public string Precision
        {
            get { return precision; }
            set { precision = value; Invalidate(); }
        }

        public float Value
        {
            get { return value; }
            set { this.value = value; Invalidate(); }
        }

        public LVMeterType MeterType
        {
            get { return meterType; }
            set { meterType = value; UpdateMode(); }
        }

        /// <summary>The current mode of the current function of MeterType (null without one).</summary>
        public MeterMode Modes
        {
            get { return meterType == null || meterType.Function == null ? null : meterType.Function.CurrentMode; }
        }

        /// <summary>Takes the unit of the current mode and redraws; raises MeterSettingChanged.</summary>
        public void UpdateMode()
        {
            MeterMode mode = Modes;
            unit = mode == null ? "" : mode.CurrentUnits.CurrentSingleUnit;
            Invalidate();
            if (MeterSettingChanged != null)
            {
                MeterSettingChanged(this, new MeterEventArgs());
            }
        }

        private string ValueText
        {
            get
            {
                float shown = Clipping ? Math.Max(DigitalValMin, Math.Min(DigitalValMax, value)) : value;
                return (shown.ToString(precision) + " " + unit).Trim();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle area = ClientRectangle;
            Color colour = active && Enabled ? ForeColor : Color.Gray;
            using (Brush brush = new SolidBrush(colour))
            using (Font nameFont = new Font(Font, FontStyle.Bold))
            using (Font valueFont = new Font(Font.FontFamily, Math.Max(8f, Math.Min(area.Height / 5f, area.Width / 7f)), FontStyle.Bold, GraphicsUnit.Pixel))
            {
                float nameHeight = nameFont.GetHeight(g) + 2;
                g.DrawString(meterName, nameFont, brush, new RectangleF(2, 2, area.Width - 4, nameHeight));

                StringFormat centre = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
                float descriptionHeight = 2 * Font.GetHeight(g) + 2;
                RectangleF valueArea = new RectangleF(0, nameHeight, area.Width, area.Height - nameHeight - descriptionHeight);
                g.DrawString(ValueText, valueFont, brush, valueArea, centre);

                StringFormat bottom = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Far };
                g.DrawString(description, Font, brush, new RectangleF(2, area.Height - descriptionHeight - 2, area.Width - 4, descriptionHeight), bottom);
            }
        }
    }
}
