/*
 * Connects a Crestron SIMPL+ module's signals to a ShadeComponent and reports the shade's state
 * back as feedback outputs. Digital pushes submit or stop a position change, and analog changes
 * set the component's Primary, Secondary and Tilt values. Each shade-update event is compared
 * field by field against the OLDINFO snapshot, so a feedback output is written only when its field
 * differs from the last stored state. Setup runs in a fixed order: LogosSimplSharpInitialize
 * creates COMPONENT and OLDINFO, LogosSplusInitialize builds the signal objects and attaches
 * handlers, and FunctionMain subscribes to updates before calling Configure with SHADE_ID.
 */
using System;
using Crestron.SimplSharp;
using Crestron.Logos.SplusObjects;
using Crestron.Logos.SplusLibrary;
namespace UserModule_SYTARA_POWERVIEWGEN3_SHADECONTROL
{
public class UserModuleClass_SYTARA_POWERVIEWGEN3_SHADECONTROL : SplusObject
{
    /// <summary>
    /// Static, so every instance of this class shares one lock; it is entered only around the event
    /// subscription in FunctionMain.
    /// </summary>
    private static CCriticalSection g_criticalSection = new CCriticalSection();
    /// <summary>
    /// Signal indices are numbered separately per kind, so digital inputs, analog inputs, digital
    /// outputs and analog outputs each start again at 0.
    /// </summary>
    const uint SUBMIT_POSITIONCHANGE__DigitalInput__ = 0;
    const uint STOP_POSITIONCHANGE__DigitalInput__ = 1;
    const uint PRIMARYPOSITION__AnalogSerialInput__ = 0;
    const uint SECONDARYPOSITION__AnalogSerialInput__ = 1;
    const uint TILTPOSITION__AnalogSerialInput__ = 2;
    const uint IS_ONLINE__DigitalOutput__ = 0;
    const uint IS_MOVING__DigitalOutput__ =  1;
    const uint PRIMARYPOSITION_FB__AnalogSerialOutput__ = 0;
	const uint SECONDARYPOSITION_FB__AnalogSerialOutput__ = 1;
    const uint TILTPOSITION_FB__AnalogSerialOutput__ = 2;
    const uint TARGETPRIMARYPOSITION_FB__AnalogSerialOutput__ = 3;
    const uint TARGETSECONDARYPOSITION_FB__AnalogSerialOutput__ = 4;
    const uint TARGETTILTPOSITION_FB__AnalogSerialOutput__ = 5;
    const uint TARGET_ETA_FB__AnalogSerialOutput__ = 6;
    const uint BATTERYLEVEL_FB__AnalogSerialOutput__ = 7;
    /// <summary>
    /// Index 8 is used in the string output list, not the analog output list, so it does not
    /// collide with the analog outputs 0 to 7.
    /// </summary>
    const uint NAME_FB__AnalogSerialOutput__ = 8;
    /// <summary>
    /// Parameter index read by FunctionMain and passed to Configure as the shade identity.
    /// </summary>
    const uint SHADE_ID__Parameter__ = 10;
    
    Crestron.Logos.SplusObjects.DigitalInput SUBMIT_POSITIONCHANGE;
    Crestron.Logos.SplusObjects.DigitalInput STOP_POSITIONCHANGE;
    Crestron.Logos.SplusObjects.AnalogInput PRIMARYPOSITION;
    Crestron.Logos.SplusObjects.AnalogInput SECONDARYPOSITION;
    Crestron.Logos.SplusObjects.AnalogInput TILTPOSITION;
    Crestron.Logos.SplusObjects.DigitalOutput IS_ONLINE;
    Crestron.Logos.SplusObjects.DigitalOutput IS_MOVING;
    Crestron.Logos.SplusObjects.AnalogOutput PRIMARYPOSITION_FB;
    Crestron.Logos.SplusObjects.AnalogOutput SECONDARYPOSITION_FB;
    Crestron.Logos.SplusObjects.AnalogOutput TILTPOSITION_FB;
    Crestron.Logos.SplusObjects.AnalogOutput TARGETPRIMARYPOSITION_FB;
    Crestron.Logos.SplusObjects.AnalogOutput TARGETSECONDARYPOSITION_FB;
    Crestron.Logos.SplusObjects.AnalogOutput TARGETTILTPOSITION_FB;
    Crestron.Logos.SplusObjects.AnalogOutput TARGET_ETA_FB;
    Crestron.Logos.SplusObjects.AnalogOutput BATTERYLEVEL_FB;
    Crestron.Logos.SplusObjects.StringOutput NAME_FB;
    Crestron.Logos.SplusObjects.UIntParameter SHADE_ID;
    
    SplusNVRAM _SplusNVRAM;
    /// <summary>
    /// Created in LogosSimplSharpInitialize; every input handler and FunctionMain dereference it,
    /// so those calls depend on that method having run first.
    /// </summary>
    SytaRa.PowerViewGen3.CommLib.Components.ShadeComponent COMPONENT;
    /// <summary>
    /// Last shade state written to the outputs; ONSHADEUPDATE compares against it to decide which
    /// outputs to refresh. It starts as a freshly constructed ShadeInfo, so on the first update any
    /// field still equal to that fresh object's value is not written.
    /// </summary>
    SytaRa.PowerViewGen3.CommLib.Models.ShadeInfo OLDINFO;

    
    
    
    
    /// <summary>
    /// Runs whenever COMPONENT raises OnShadeUpdate. It walks a fixed list of fields, writes each
    /// changed one to its matching output, and then refreshes the snapshot used for the next
    /// comparison.
    /// </summary>
    public void ONSHADEUPDATE(object __sender__, SytaRa.PowerViewGen3.CommLib.EventSupport.ShadeEventArgs ARGS)
    { try {
        
        SytaRa.PowerViewGen3.CommLib.Components.ShadeComponent __arg__sender = (SytaRa.PowerViewGen3.CommLib.Components.ShadeComponent)__sender__;
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode(); 
         SytaRa.PowerViewGen3.CommLib.Models.ShadeInfo INFO = new SytaRa.PowerViewGen3.CommLib.Models.ShadeInfo();
        // The payload is cast directly to ShadeInfo. A payload of any other type throws here, and
        // since this method has only a finally block, that exception leaves the handler and no
        // outputs are written.
        INFO = ((SytaRa.PowerViewGen3.CommLib.Models.ShadeInfo) (ARGS.Payload) ) ; 
        if (Functions.TestForTrue  ( ( Functions.BoolToInt ( OLDINFO.CurrentPrimaryPosition != INFO.CurrentPrimaryPosition ))  )) 
            { 
            // Each value is narrowed with a ushort cast because analog outputs carry 16-bit
            // values.
            PRIMARYPOSITION_FB  .Value = (ushort) ( INFO.CurrentPrimaryPosition ) ; 
            } 
        
        if (Functions.TestForTrue  ( ( Functions.BoolToInt ( OLDINFO.CurrentSecondaryPosition != INFO.CurrentSecondaryPosition ))  )) 
            { 
            SECONDARYPOSITION_FB  .Value = (ushort) ( INFO.CurrentSecondaryPosition ) ; 
            } 
        
        if (Functions.TestForTrue  ( ( Functions.BoolToInt ( OLDINFO.CurrentTiltPosition != INFO.CurrentTiltPosition ))  )) 
            { 
            TILTPOSITION_FB  .Value = (ushort) ( INFO.CurrentTiltPosition ) ; 
            } 
        
        if (Functions.TestForTrue  ( ( Functions.BoolToInt ( OLDINFO.TargetPrimaryPosition != INFO.TargetPrimaryPosition ))  )) 
            { 
            TARGETPRIMARYPOSITION_FB  .Value = (ushort) ( INFO.TargetPrimaryPosition ) ; 
            } 
        
        if (Functions.TestForTrue  ( ( Functions.BoolToInt ( OLDINFO.TargetSecondaryPosition != INFO.TargetSecondaryPosition ))  )) 
            { 
            TARGETSECONDARYPOSITION_FB  .Value = (ushort) ( INFO.TargetSecondaryPosition ) ; 
            } 
        
        if (Functions.TestForTrue  ( ( Functions.BoolToInt ( OLDINFO.TargetTiltPosition != INFO.TargetTiltPosition ))  )) 
            { 
            TARGETTILTPOSITION_FB  .Value = (ushort) ( INFO.TargetTiltPosition ) ; 
            } 
        
        if (Functions.TestForTrue  ( ( Functions.BoolToInt ( OLDINFO.TargetETA != INFO.TargetETA ))  )) 
            { 
            TARGET_ETA_FB  .Value = (ushort) ( INFO.TargetETA ) ; 
            } 
        
        if (Functions.TestForTrue  ( ( Functions.BoolToInt ( OLDINFO.BatteryLevel != INFO.BatteryLevel ))  )) 
            { 
            BATTERYLEVEL_FB  .Value = (ushort) ( INFO.BatteryLevel ) ; 
            } 
        
        // Online and moving states go to digital outputs through the same change test and ushort
        // cast as the analog fields.
        if (Functions.TestForTrue  ( ( Functions.BoolToInt ( OLDINFO.IsOnline != INFO.IsOnline ))  )) 
            { 
            IS_ONLINE  .Value = (ushort) ( INFO.IsOnline ) ; 
            } 
        
        if (Functions.TestForTrue  ( ( Functions.BoolToInt ( OLDINFO.IsMoving != INFO.IsMoving ))  )) 
            { 
            IS_MOVING  .Value = (ushort) ( INFO.IsMoving ) ; 
            } 
        
        if (Functions.TestForTrue  ( ( Functions.BoolToInt ( OLDINFO.Name != INFO.Name ))  )) 
            { 
            // The name goes out through UpdateValue on the string output rather than through a
            // Value assignment.
            NAME_FB  .UpdateValue ( INFO . Name  ) ; 
            } 
        
        // OLDINFO is passed by ref to INFO.Copy so the next update compares against this payload.
        // Without this step, each later update would be compared against the initial snapshot and
        // would rewrite every field that differs from it.
        INFO . Copy ( ref OLDINFO ) ; 
        
        
    }
    finally { ObjectFinallyHandler(); }
    }

/// <summary>
/// Sends the accumulated target positions to the shade. Nothing in this class calls
/// SubmitPositionChange except this push handler.
/// </summary>
object SUBMIT_POSITIONCHANGE_OnPush_0 ( Object __EventInfo__ )
{
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        COMPONENT . SubmitPositionChange ( ) ; 
        // S+ Delay counts hundredths of a second, so 30 holds this handler for 0.3 s after the
        // submit call returns.
        Functions.Delay (  (int) ( 30 ) ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
}

/// <summary>
/// Pushing the stop input hands off to COMPONENT.StopPositionChange; no output is changed here, and
/// any moving state arrives later through ONSHADEUPDATE.
/// </summary>
object STOP_POSITIONCHANGE_OnPush_1 ( Object __EventInfo__ )
{
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        COMPONENT . StopPositionChange ( ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
}

/// <summary>
/// Stores the new primary target on the component only. The shade does not move until a
/// SUBMIT_POSITIONCHANGE push, so several axes can be set first and then sent together.
/// </summary>
object PRIMARYPOSITION_OnChange_2 ( Object __EventInfo__ )
{
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        COMPONENT . Primary . Value = (ushort) ( PRIMARYPOSITION  .UshortValue ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
}

/// <summary>
/// Same pattern as the primary handler, but for the Secondary value.
/// </summary>
object SECONDARYPOSITION_OnChange_3 ( Object __EventInfo__ )
{
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        COMPONENT . Secondary . Value = (ushort) ( SECONDARYPOSITION  .UshortValue ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
}

/// <summary>
/// Same pattern as the primary handler, but for the Tilt value.
/// </summary>
object TILTPOSITION_OnChange_4 ( Object __EventInfo__ )
{
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        COMPONENT . Tilt . Value = (ushort) ( TILTPOSITION  .UshortValue ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
}

/// <summary>
/// Startup body. It waits until initialization completes, attaches ONSHADEUPDATE, and then
/// configures the component with the shade ID.
/// </summary>
public override object FunctionMain (  object __obj__ ) 
    { 
    try
    {
        SplusExecutionContext __context__ = SplusFunctionMainStartCode();
        WaitForInitializationComplete ( ) ; 
        try
        { 
            g_criticalSection.Enter(); 
            // The handler is attached before Configure runs, so updates raised once the component
            // is configured already have a receiver.
            COMPONENT.OnShadeUpdate += (SytaRa.PowerViewGen3.CommLib.EventSupport.ShadeEventHandler)ONSHADEUPDATE;
            
        } 
        finally 
        { 
            g_criticalSection.Leave(); 
        } 
        // SHADE_ID.Value is read here after initialization, so the parameter value used is the one
        // set for this instance.
        COMPONENT . Configure ( SHADE_ID  .Value ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler(); }
    return __obj__; 
}

/// <summary>
/// Returns 1 for null and 0 otherwise, giving an integer result in place of a bool.
/// </summary>
public int IsNull ( object obj )
{
    return (obj == null) ? 1 : 0;
}

/// <summary>
/// Builds both the digital inputs and the digital outputs, and registers each one in its list under
/// its index constant.
/// </summary>
private void CreateDigitalInputObjects()
{
SUBMIT_POSITIONCHANGE = new Crestron.Logos.SplusObjects.DigitalInput( SUBMIT_POSITIONCHANGE__DigitalInput__, this );
m_DigitalInputList.Add( SUBMIT_POSITIONCHANGE__DigitalInput__, SUBMIT_POSITIONCHANGE );

STOP_POSITIONCHANGE = new Crestron.Logos.SplusObjects.DigitalInput( STOP_POSITIONCHANGE__DigitalInput__, this );
m_DigitalInputList.Add( STOP_POSITIONCHANGE__DigitalInput__, STOP_POSITIONCHANGE );

IS_ONLINE = new Crestron.Logos.SplusObjects.DigitalOutput( IS_ONLINE__DigitalOutput__, this );
m_DigitalOutputList.Add( IS_ONLINE__DigitalOutput__, IS_ONLINE );

IS_MOVING = new Crestron.Logos.SplusObjects.DigitalOutput( IS_MOVING__DigitalOutput__, this );
m_DigitalOutputList.Add( IS_MOVING__DigitalOutput__, IS_MOVING );


}

/// <summary>
/// Builds the three analog inputs and all eight analog feedback outputs, each registered under its
/// own index.
/// </summary>
private void CreateAnalogInputObjects()
{
PRIMARYPOSITION = new Crestron.Logos.SplusObjects.AnalogInput( PRIMARYPOSITION__AnalogSerialInput__, this );
m_AnalogInputList.Add( PRIMARYPOSITION__AnalogSerialInput__, PRIMARYPOSITION );

SECONDARYPOSITION = new Crestron.Logos.SplusObjects.AnalogInput( SECONDARYPOSITION__AnalogSerialInput__, this );
m_AnalogInputList.Add( SECONDARYPOSITION__AnalogSerialInput__, SECONDARYPOSITION );

TILTPOSITION = new Crestron.Logos.SplusObjects.AnalogInput( TILTPOSITION__AnalogSerialInput__, this );
m_AnalogInputList.Add( TILTPOSITION__AnalogSerialInput__, TILTPOSITION );

PRIMARYPOSITION_FB = new Crestron.Logos.SplusObjects.AnalogOutput( PRIMARYPOSITION_FB__AnalogSerialOutput__, this );
m_AnalogOutputList.Add( PRIMARYPOSITION_FB__AnalogSerialOutput__, PRIMARYPOSITION_FB );

SECONDARYPOSITION_FB = new Crestron.Logos.SplusObjects.AnalogOutput( SECONDARYPOSITION_FB__AnalogSerialOutput__, this );
m_AnalogOutputList.Add( SECONDARYPOSITION_FB__AnalogSerialOutput__, SECONDARYPOSITION_FB );

TILTPOSITION_FB = new Crestron.Logos.SplusObjects.AnalogOutput( TILTPOSITION_FB__AnalogSerialOutput__, this );
m_AnalogOutputList.Add( TILTPOSITION_FB__AnalogSerialOutput__, TILTPOSITION_FB );

TARGETPRIMARYPOSITION_FB = new Crestron.Logos.SplusObjects.AnalogOutput( TARGETPRIMARYPOSITION_FB__AnalogSerialOutput__, this );
m_AnalogOutputList.Add( TARGETPRIMARYPOSITION_FB__AnalogSerialOutput__, TARGETPRIMARYPOSITION_FB );

TARGETSECONDARYPOSITION_FB = new Crestron.Logos.SplusObjects.AnalogOutput( TARGETSECONDARYPOSITION_FB__AnalogSerialOutput__, this );
m_AnalogOutputList.Add( TARGETSECONDARYPOSITION_FB__AnalogSerialOutput__, TARGETSECONDARYPOSITION_FB );

TARGETTILTPOSITION_FB = new Crestron.Logos.SplusObjects.AnalogOutput( TARGETTILTPOSITION_FB__AnalogSerialOutput__, this );
m_AnalogOutputList.Add( TARGETTILTPOSITION_FB__AnalogSerialOutput__, TARGETTILTPOSITION_FB );

TARGET_ETA_FB = new Crestron.Logos.SplusObjects.AnalogOutput( TARGET_ETA_FB__AnalogSerialOutput__, this );
m_AnalogOutputList.Add( TARGET_ETA_FB__AnalogSerialOutput__, TARGET_ETA_FB );

BATTERYLEVEL_FB = new Crestron.Logos.SplusObjects.AnalogOutput( BATTERYLEVEL_FB__AnalogSerialOutput__, this );
m_AnalogOutputList.Add( BATTERYLEVEL_FB__AnalogSerialOutput__, BATTERYLEVEL_FB );


}

/// <summary>
/// The single string output is registered in the string output list under index 8.
/// </summary>
private void CreateStringOutputObjects()
{
NAME_FB = new Crestron.Logos.SplusObjects.StringOutput( NAME_FB__AnalogSerialOutput__, this );
m_StringOutputList.Add( NAME_FB__AnalogSerialOutput__, NAME_FB );


}

/// <summary>
/// Registers the shade ID parameter under index 10.
/// </summary>
private void CreateParameterListObjects()
{
SHADE_ID = new Crestron.Logos.SplusObjects.UIntParameter( SHADE_ID__Parameter__, this );
m_ParameterList.Add( SHADE_ID__Parameter__, SHADE_ID );


}

/// <summary>
/// Only inputs get handlers: the digitals react to pushes and the analogs react to every change.
/// Outputs are driven solely from ONSHADEUPDATE.
/// </summary>
private void RegisterEvents()
{
SUBMIT_POSITIONCHANGE.OnDigitalPush.Add( new InputChangeHandlerWrapper( SUBMIT_POSITIONCHANGE_OnPush_0, true ) );
STOP_POSITIONCHANGE.OnDigitalPush.Add( new InputChangeHandlerWrapper( STOP_POSITIONCHANGE_OnPush_1, true ) );
PRIMARYPOSITION.OnAnalogChange.Add( new InputChangeHandlerWrapper( PRIMARYPOSITION_OnChange_2, true ) );
SECONDARYPOSITION.OnAnalogChange.Add( new InputChangeHandlerWrapper( SECONDARYPOSITION_OnChange_3, true ) );
TILTPOSITION.OnAnalogChange.Add( new InputChangeHandlerWrapper( TILTPOSITION_OnChange_4, true ) );
}


public UserModuleClass_SYTARA_POWERVIEWGEN3_SHADECONTROL( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}




/// <summary>
/// Signal objects must exist before RegisterEvents attaches handlers to them, so the Create calls
/// come first. The NVRAM object is assigned to the base NVRAM field only after its attribute list
/// is populated.
/// </summary>
public override void LogosSplusInitialize()
{
    _SplusNVRAM = new SplusNVRAM( this );
    
    CreateDigitalInputObjects();
    CreateAnalogInputObjects();
    CreateStringOutputObjects();
    CreateParameterListObjects();
    RegisterEvents();
    
    _SplusNVRAM.PopulateCustomAttributeList( true );
    
    NVRAM = _SplusNVRAM;
}

/// <summary>
/// Creates the component and the empty comparison snapshot that FunctionMain and ONSHADEUPDATE rely
/// on.
/// </summary>
public override void LogosSimplSharpInitialize ()
{
COMPONENT  = new SytaRa.PowerViewGen3.CommLib.Components.ShadeComponent(); 
OLDINFO  = new SytaRa.PowerViewGen3.CommLib.Models.ShadeInfo(); 
} 

/// <summary>
/// Holds no fields, so this module keeps no values in nonvolatile memory.
/// </summary>
[SplusStructAttribute(-1, true, false)]
public class SplusNVRAM : SplusStructureBase
{

    public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
    
    
}

/// <summary>
/// Wraps CEvent so that Reset, Set and Wait return 1 for true and 0 for false instead of a bool.
/// </summary>
public class __CEvent__ : CEvent
{
    public __CEvent__() {}
    public void Close() { base.Close(); }
    public int Reset() { return base.Reset() ? 1 : 0; }
    public int Set() { return base.Set() ? 1 : 0; }
    public int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
}

/// <summary>
/// Wraps CMutex the same way: WaitForMutex returns 1 or 0 instead of a bool.
/// </summary>
public class __CMutex__ : CMutex
{
    public __CMutex__() {}
    public void Close() { base.Close(); }
    public void ReleaseMutex() { base.ReleaseMutex(); }
    public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
}

}
}
