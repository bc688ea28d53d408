using Crestron.SimplSharp;
using CCI.SimplSharp.Library.IO.Utilities;
using SytaRa.PowerViewGen3.CommLib.Utilites;

namespace SytaRa.PowerViewGen3.CommLib.Models
{
    /// <summary>
    /// Flattens shade state into ushort values for the SIMPL+ side: flags go through ToCrestronBool
    /// and positions through RangeUtil.ConvertToCrestron.
    /// </summary>
    public class ShadeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ShadeInfo"/> class.
        /// </summary>
        public ShadeInfo()
        {
            // Both position objects are created here so the position getters can be read on a
            // fresh instance without a null check.
            ID = 0;
            Online = false;
            Moving = false;
            Name = string.Empty;
            TargetPositions = new TargetShadePositions();
            CurrentPositions = new ShadePositions();
            BatteryLevel = 0;
        }
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public uint ID { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [online].
        /// </summary>
        /// <value><c>true</c> if [online]; otherwise, <c>false</c>.</value>
        public bool Online { get; set; }
        /// <summary>
        /// Gets a value indicating whether this instance is online.
        /// </summary>
        /// <value><c>true</c> if this instance is online; otherwise, <c>false</c>.</value>
        public ushort IsOnline
        {
            get
            {
                return CrestronSimplPlusHelper.ToCrestronBool(Online);
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ShadeInfo"/> is moving.
        /// </summary>
        /// <value><c>true</c> if moving; otherwise, <c>false</c>.</value>
        public bool Moving { get; set; }
        /// <summary>
        /// Gets a value indicating whether this instance is moving.
        /// </summary>
        /// <value><c>true</c> if this instance is moving; otherwise, <c>false</c>.</value>
        public ushort IsMoving
        {
            get
            {
                return CrestronSimplPlusHelper.ToCrestronBool(Moving);
            }
        }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the battery level.
        /// </summary>
        /// <value>The battery level.</value>
        public ushort BatteryLevel { get; set; }
        /// <summary>
        /// Gets or sets the current positions.
        /// </summary>
        /// <value>The current positions.</value>
        public ShadePositions CurrentPositions { get; set; }
        /// <summary>
        /// Gets the current primary position.
        /// </summary>
        /// <value>The current primary position.</value>
        public ushort CurrentPrimaryPosition
        {
            get
            {
                return RangeUtil.ConvertToCrestron(CurrentPositions.Primary);
            }
        }
        /// <summary>
        /// Gets the current secondary position.
        /// </summary>
        /// <value>The current secondary position.</value>
        public ushort CurrentSecondaryPosition
        {
            get
            {
                return RangeUtil.ConvertToCrestron(CurrentPositions.Secondary);
            }
        }
        /// <summary>
        /// Gets the current tilt position.
        /// </summary>
        /// <value>The current tilt position.</value>
        public ushort CurrentTiltPosition
        {
            get
            {
                return RangeUtil.ConvertToCrestron(CurrentPositions.Tilt);
            }
        }
        /// <summary>
        /// Gets or sets the target positions.
        /// </summary>
        /// <value>The target positions.</value>
        public TargetShadePositions TargetPositions { get; set; }
        /// <summary>
        /// Gets the target primary position.
        /// </summary>
        /// <value>The target primary position.</value>
        public ushort TargetPrimaryPosition
        {
            get
            {
                return RangeUtil.ConvertToCrestron(TargetPositions.Primary);
            }
        }
        /// <summary>
        /// Gets the target secondary position.
        /// </summary>
        /// <value>The target secondary position.</value>
        public ushort TargetSecondaryPosition
        {
            get
            {
                return RangeUtil.ConvertToCrestron(TargetPositions.Secondary);
            }
        }
        /// <summary>
        /// Gets the target tilt position.
        /// </summary>
        /// <value>The target tilt position.</value>
        public ushort TargetTiltPosition
        {
            get
            {
                return RangeUtil.ConvertToCrestron(TargetPositions.Tilt);
            }
        }
        /// <summary>
        /// Gets the target eta.
        /// </summary>
        /// <value>The target eta.</value>
        public ushort TargetETA
        {
            get
            {
                // Plain cast with no clamping here, so an ETA outside the ushort range is not held
                // at a limit.
                return (ushort)TargetPositions.EtaInSeconds;
            }
        }
        /// <summary>
        /// Performs an explicit conversion from <see cref="Shade"/> to <see cref="ShadeInfo"/>.
        /// </summary>
        /// <param name="shade">The shade.</param>
        /// <returns>The result of the conversion.</returns>
        public static explicit operator ShadeInfo(Shade shade)
        {
            // A null shade throws NullReferenceException at the first member access.
            var s = new ShadeInfo();
            s.ID = shade.ID;
            s.Name = shade.Name;
            s.CurrentPositions = shade.Positions;
            // BatteryStatus is stored as its raw numeric value, with no scaling.
            s.BatteryLevel = (ushort)shade.BatteryStatus;
            // A missing primary position is what marks the shade offline, so this must be read
            // before the positions are zeroed below.
            s.Online = shade.Positions.Primary.HasValue;

            // Offline shades get 0 on every axis in shade.Positions, so later readers see numbers
            // instead of nulls.
            if (s.Online == false)
            {
                shade.Positions.Primary = 0.0f;
                shade.Positions.Secondary = 0.0f;
                shade.Positions.Tilt = 0.0f;
            }

            return s;
        }
        /// <summary>
        /// Always replaces the caller's reference with a new instance and leaves the object it
        /// pointed to untouched.
        /// </summary>
        public void Copy(ref ShadeInfo info)
        {
            info = new ShadeInfo();

            info.ID = ID;
            info.Name = Name;
            info.Online = Online;
            info.Moving = Moving;
            // Fields are copied one by one into the new instance's own position objects, so later
            // changes to this instance's positions don't reach the copy.
            info.CurrentPositions.Primary = CurrentPositions.Primary;
            info.CurrentPositions.Secondary = CurrentPositions.Secondary;
            info.CurrentPositions.Tilt = CurrentPositions.Tilt;
            info.TargetPositions.EtaInSeconds = TargetPositions.EtaInSeconds;
            info.TargetPositions.FullMoveInSeconds = TargetPositions.FullMoveInSeconds;
            info.TargetPositions.Primary = TargetPositions.Primary;
            info.TargetPositions.Secondary = TargetPositions.Secondary;
            info.TargetPositions.Tilt = TargetPositions.Tilt;
            info.BatteryLevel = BatteryLevel;
        }
    }
}
