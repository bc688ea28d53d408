using SytaRa.PowerViewGen3.CommLib.EventSupport;
using SytaRa.PowerViewGen3.CommLib.Models;
using SytaRa.PowerViewGen3.CommLib.Utilites;

namespace SytaRa.PowerViewGen3.CommLib.Components
{
    /// <summary>
    /// Moves and stops one shade and reports its state, through the gateway.
    /// </summary>
    public class ShadeComponent
    {
        private readonly ShadeInfo myInfo = new ShadeInfo();

        /// <summary>
        /// Raised with the shade's state whenever the gateway reports a change.
        /// </summary>
        public event ShadeEventHandler OnShadeUpdate;

        /// <summary>
        /// Initializes a new instance of the <see cref="ShadeComponent"/> class.
        /// </summary>
        public ShadeComponent()
        {
            Primary = new StagedPosition();
            Secondary = new StagedPosition();
            Tilt = new StagedPosition();
        }

        /// <summary>
        /// Gets the staged primary position.
        /// </summary>
        public StagedPosition Primary { get; private set; }

        /// <summary>
        /// Gets the staged secondary position.
        /// </summary>
        public StagedPosition Secondary { get; private set; }

        /// <summary>
        /// Gets the staged tilt position.
        /// </summary>
        public StagedPosition Tilt { get; private set; }

        /// <summary>
        /// Sets the shade and registers with the gateway.
        /// </summary>
        /// <param name="id">Shade id</param>
        public void Configure(uint id)
        {
            myInfo.ID = id;
            GatewayComponent.Register(this);
        }

        /// <summary>
        /// Moves the shade to the staged positions; a position never staged is not sent.
        /// </summary>
        public void SubmitPositionChange()
        {
            ShadePositionRequest request = new ShadePositionRequest();
            if (Primary.IsStaged)
                request.Positions.Add("primary", RangeUtil.ConvertFromCrestron(Primary.Value));
            if (Secondary.IsStaged)
                request.Positions.Add("secondary", RangeUtil.ConvertFromCrestron(Secondary.Value));
            if (Tilt.IsStaged)
                request.Positions.Add("tilt", RangeUtil.ConvertFromCrestron(Tilt.Value));
            GatewayComponent.Send(ProtocolRequestUtil.SetPosition(GatewayComponent.IPAddress, myInfo.ID, request));
        }

        /// <summary>
        /// Stops the shade.
        /// </summary>
        public void StopPositionChange()
        {
            GatewayComponent.Send(ProtocolRequestUtil.StopPosition(GatewayComponent.IPAddress, myInfo.ID));
        }

        /// <summary>
        /// Takes name, battery, online state and current positions from the shade list, and keeps
        /// the motion state that events set.
        /// </summary>
        internal void Update(ShadeInfo shade)
        {
            if (shade.ID != myInfo.ID)
                return;
            myInfo.Name = shade.Name;
            myInfo.BatteryLevel = shade.BatteryLevel;
            myInfo.Online = shade.Online;
            myInfo.CurrentPositions = shade.CurrentPositions;
            RaiseUpdate();
        }

        internal void Update(EventStreamShadeResponse response)
        {
            if (response.ID != myInfo.ID)
                return;
            switch (response.EventType)
            {
                case EventStreamType.MotionStarted:
                    myInfo.Moving = true;
                    if (response.TargetPositions != null)
                        myInfo.TargetPositions = response.TargetPositions;
                    break;
                case EventStreamType.MotionStopped:
                    myInfo.Moving = false;
                    if (response.CurrentPositions != null)
                        myInfo.CurrentPositions = response.CurrentPositions;
                    break;
                case EventStreamType.ShadeOnline:
                    myInfo.Online = true;
                    break;
                case EventStreamType.ShadeOffline:
                    myInfo.Online = false;
                    break;
            }
            RaiseUpdate();
        }

        private void RaiseUpdate()
        {
            if (OnShadeUpdate != null)
                OnShadeUpdate(this, new ShadeEventArgs(myInfo));
        }
    }

    /// <summary>
    /// A position staged from a 0 to 100 input, sent on the next submit.
    /// </summary>
    public class StagedPosition
    {
        private ushort myValue = 0;

        /// <summary>
        /// Gets a value indicating whether a value was ever staged.
        /// </summary>
        public bool IsStaged { get; private set; }

        /// <summary>
        /// Gets or sets the staged value, 0 to 100.
        /// </summary>
        public ushort Value
        {
            get { return myValue; }
            set
            {
                myValue = value;
                IsStaged = true;
            }
        }
    }
}
