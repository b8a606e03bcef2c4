/*
 * Sets up four single-function meters, with unit symbols °, %, %FLA and s, each built as a chain
 * of three objects. A function class registers one entry named "A" at index 0 that holds a mode
 * object, then selects that index. The mode object's constructor calls its InitMode override,
 * which adds one mode entry carrying a units object. The units object's constructor adds a Digital
 * and an Analog unit entry that share one symbol. Building a function therefore builds the whole
 * chain at once.
 */
namespace RaltaLia.Instruments.CalsaRen
{
	using System;
	using RaltaLia.Windows.Forms;

	public class CalsaRenAngleFunction : LVMeterFunction
	{
        /// <summary>
        /// CalsaRenAngleFunction constructor
        /// Initializes the Thyristor Control Angle Function (Trig Angle)
        /// </summary>
        public CalsaRenAngleFunction()
        {
            // The single entry is added at index 0, and CurrentFunctionIndex is set to 0
            // afterwards, so the selected entry is the one just registered. The other three
            // function classes repeat this pair of steps, each with a different mode.
            this.AddFunction("A", 0, new MeterModeAngle());
            base.CurrentFunctionIndex = 0;
        }
	}

    public class CalsaRenDutyCycleFunction : LVMeterFunction
    {
        /// <summary>
        /// CalsaRenDutyCycleFunction constructor
        /// Initializes the Thyristor Control Duty Cycle
        /// </summary>
        public CalsaRenDutyCycleFunction()
        {
            this.AddFunction("A", 0, new MeterModePercent());
            base.CurrentFunctionIndex = 0;
        }
    }

	public class CalsaRenCurrentFunction : LVMeterFunction
	{
        /// <summary>
        /// CalsaRenCurrentFunction constructor
        /// Initializes the Thyristor Control Current Function
        /// </summary>
        public CalsaRenCurrentFunction()
        {
            this.AddFunction("A", 0, new MeterModeCurrent());
            base.CurrentFunctionIndex = 0;
        }
	}

	public class CalsaRenTimeFunction : LVMeterFunction
	{
        /// <summary>
        /// CalsaRenTimeFunction constructor
        /// Initializes the Thyristor Control Time Function
        /// </summary>
        public CalsaRenTimeFunction()
        {
            this.AddFunction("A", 0, new MeterModeTime());
            base.CurrentFunctionIndex = 0;
        }
	}

	public class MeterModeAngle : MeterMode
	{
        public MeterModeAngle()
		{
			// InitMode is an override, so calling it here runs this class's version and adds the
			// single mode entry as soon as the object is built.
			this.InitMode();
		}

		protected override void InitMode()
		{
			// The mode entry gets the same name and the same true final argument that every mode
			// class in this file passes; only the units object differs.
			this.AddMode(
				"",
				new MeterUnitsAngle(),
				true);
		}
	}

    public class MeterModePercent : MeterMode
    {
        public MeterModePercent()
        {
            this.InitMode();
        }

        protected override void InitMode()
        {
            this.AddMode(
                "",
                new MeterUnitsPercent(),
                true);
        }
    }

	public class MeterModeCurrent : MeterMode
	{
        public MeterModeCurrent()
		{
			this.InitMode();
		}

		protected override void InitMode()
		{
			this.AddMode(
				"",
                new MeterUnitsCurrent(),
				true);
		}
	}

	public class MeterModeTime : MeterMode
	{
        public MeterModeTime()
		{
			this.InitMode();
		}

		protected override void InitMode()
		{
			this.AddMode(
				"",
                new MeterUnitsTime(),
				true);
		}
	}

	public class MeterUnitsAngle : MeterUnits
	{
        public MeterUnitsAngle() 
		{
            // Both entries carry the degree symbol. They differ only in device type and in the
            // first argument, which is empty for Digital and "180.0" for Analog.
            this.AddUnit(
                "",
                "°",
                DeviceType.Digital,
                true);
            this.AddUnit(
                "180.0",
                "°",
				DeviceType.Analog,
                true);
		}

		public override double Convert(
			double val,
			int unitFrom,
			int unitTo)
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}

    public class MeterUnitsPercent : MeterUnits
    {
        public MeterUnitsPercent()
        {
            this.AddUnit(
                "",
                "%",
                DeviceType.Digital,
                true);
            // Same layout as the angle units, but the Analog entry's first argument is "100.0".
            this.AddUnit(
                "100.0",
                "%",
                DeviceType.Analog,
                true);
        }

        public override double Convert(
            double val,
            int unitFrom,
            int unitTo)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }

	public class MeterUnitsCurrent : MeterUnits
	{
        public MeterUnitsCurrent()
 		{
            this.AddUnit(
                "",
                "%FLA",
				DeviceType.Digital,
                true);
            this.AddUnit(
                "100.0",
                "%FLA",
				DeviceType.Analog,
                true);
 		}

 		public override double Convert(
			double val,
			int unitFrom,
			int unitTo)
		{
 			throw new Exception("The method or operation is not implemented.");
 		}
 	}

	public class MeterUnitsTime : MeterUnits
	{
		public MeterUnitsTime()
		{
            this.AddUnit(
                "",
                "s",
                DeviceType.Digital,
                true);
            // Here the Analog entry's first argument is "1000.0", while the symbol stays "s" for
            // both entries.
            this.AddUnit(
                "1000.0",
                "s",
 				DeviceType.Analog,
                true);
		}

		public override double Convert(
			double val,
			int unitFrom,
			int unitTo)
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
