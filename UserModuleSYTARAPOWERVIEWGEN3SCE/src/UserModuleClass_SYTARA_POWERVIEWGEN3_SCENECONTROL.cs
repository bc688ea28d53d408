/*
 * Links up to ten configured scene IDs to a scene component, so that digital pushes activate
 * scenes and scene updates drive per-slot feedback. At startup the main routine subscribes to the
 * component's update event, registers every configured scene ID, and then configures the
 * component. A push on input slot n activates the scene whose ID sits in parameter slot n. An
 * update looks for each slot whose ID matches the incoming scene and refreshes that slot's active
 * flag and name outputs. The inputs, outputs and parameters are all 1-based arrays indexed by that
 * same slot number.
 */
namespace UserModule_SYTARA_POWERVIEWGEN3_SCENECONTROL
{
    using System;
    using Crestron.SimplSharp;
    using Crestron.Logos.SplusObjects;

    public class UserModuleClass_SYTARA_POWERVIEWGEN3_SCENECONTROL : Crestron.Logos.SplusObjects.SplusObject
    {
        private static Crestron.SimplSharp.CCriticalSection g_criticalSection = new Crestron.SimplSharp.CCriticalSection();
        
        /// <summary>
        /// All three signal kinds start their join indexes at 0, so inputs, digital outputs and
        /// string outputs each occupy indexes 0 to 9.
        /// </summary>
        const uint SCENE_ACTIVE__DigitalInput__ = 0;
        const uint SCENE_ACTIVE_FB__DigitalOutput__ = 0;
        const uint SCENE_NAME_FB__AnalogSerialOutput__ = 0;
        /// <summary>
        /// This value does two jobs: it is the slot count (10) for every array, and it is the
        /// starting index for the parameters, which therefore occupy indexes 10 to 19.
        /// </summary>
        const uint SCENE_ID__Parameter__ = 10;
        Crestron.Logos.SplusObjects.InOutArray<Crestron.Logos.SplusObjects.DigitalInput> SCENE_ACTIVE;
        Crestron.Logos.SplusObjects.InOutArray<Crestron.Logos.SplusObjects.DigitalOutput> SCENE_ACTIVE_FB;
        Crestron.Logos.SplusObjects.InOutArray<Crestron.Logos.SplusObjects.StringOutput> SCENE_NAME_FB;
        Crestron.Logos.SplusObjects.InOutArray<Crestron.Logos.SplusObjects.UIntParameter> SCENE_ID;
        /// <summary>
        /// Created in LogosSimplSharpInitialize; FunctionMain and both handlers depend on it
        /// already existing.
        /// </summary>
        SytaRa.PowerViewGen3.CommLib.Components.SceneComponent COMPONENT;
        private SplusNVRAM _SplusNVRAM;
        
        
        /// <summary>
        /// There is no catch block here, so an exception from the payload cast or the output
        /// updates reaches whoever raised the event; the finally block still runs.
        /// </summary>
        public void ONSCENEUPDATE(object __sender__, SytaRa.PowerViewGen3.CommLib.EventSupport.SceneEventArgs ARGS)
        { 
            SytaRa.PowerViewGen3.CommLib.Components.SceneComponent __sender__cast = (SytaRa.PowerViewGen3.CommLib.Components.SceneComponent)__sender__;
            
            ushort iSceneIndex = 0;
            
            // This empty instance is replaced by the event payload before it is ever read.
            SytaRa.PowerViewGen3.CommLib.Models.Scene TMPSCENE = new SytaRa.PowerViewGen3.CommLib.Models.Scene();
            
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                
                __context__.SourceCodeLine = 83;
                // The event arguments are expected to carry a generic payload of Scene; any other
                // argument type makes this cast throw.
                TMPSCENE = ((CCI.SimplSharp.Library.Components.EventArguments.GenericEventArgs<SytaRa.PowerViewGen3.CommLib.Models.Scene>) ARGS).Payload; 
                __context__.SourceCodeLine = 85;
                ushort __FN_FORSTART_VAL__1 = (ushort) (1);
                ushort __FN_FOREND_VAL__1 = (ushort)SCENE_ID__Parameter__;
                int __FN_FORSTEP_VAL__1 = (int)1; 
                // The step is always +1, so the condition reduces to 1 <= index <= 10 and covers
                // every slot once.
                for (iSceneIndex  = (ushort)(__FN_FORSTART_VAL__1); (__FN_FORSTEP_VAL__1 > 0)  ? ( (iSceneIndex  >= __FN_FORSTART_VAL__1) && (iSceneIndex  <= __FN_FOREND_VAL__1) ) : ( (iSceneIndex  <= __FN_FORSTART_VAL__1) && (iSceneIndex  >= __FN_FOREND_VAL__1) ) ; iSceneIndex  += (ushort)__FN_FORSTEP_VAL__1) 
                    { 
                    __context__.SourceCodeLine = 87;
                    // A slot is updated for each match, so if two slots hold the same ID both get
                    // refreshed, and a scene that matches no slot changes nothing. For example, an
                    // update for ID 7 with slots 2 and 5 both set to 7 writes to outputs 2 and 5.
                    if ( 
                        Crestron.Logos.SplusLibrary.Functions.TestForTrue  ( ( Crestron.Logos.SplusLibrary.Functions.BoolToInt( TMPSCENE.ID == SCENE_ID [ iSceneIndex]. Value))  ) ) 
                        { 
                        __context__.SourceCodeLine = 89;
                        SCENE_ACTIVE_FB[iSceneIndex]  .Value = (ushort) (TMPSCENE.IsActive) ; 
                        __context__.SourceCodeLine = 90;
                        SCENE_NAME_FB [ iSceneIndex]  .UpdateValue ( TMPSCENE . Name  ) ; 
                        } 
                    
                    __context__.SourceCodeLine = 85;
                    }
            }
            finally { ObjectFinallyHandler( ); }
            
            }
            
        /// <summary>
        /// The same handler is attached to all ten inputs and finds out which one fired from the
        /// event arguments.
        /// </summary>
        private object SCENE_ACTIVE_OnPush_0(object __EventInfo__)
        {
            Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                ushort iSceneIndex = 0;
                
                
                __context__.SourceCodeLine = 103;
                // This gives the 1-based slot of the pushed input. For example, a push on the
                // third input yields 3, which then reads the third scene ID parameter.
                iSceneIndex = (ushort) ( Crestron.Logos.SplusLibrary.Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
                __context__.SourceCodeLine = 105;
                COMPONENT . ActivateScene (  (ushort) ( SCENE_ID [ iSceneIndex]. Value )  ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            // It returns the module itself, as the push-handler wrapper expects an object result.
            return this;
            
        }
        
    public override object FunctionMain (  object __obj__ ) 
        { 
        try
        {
            SplusExecutionContext __context__ = SplusFunctionMainStartCode();
            ushort iSceneIndex = 0;
            
            
            __context__.SourceCodeLine = 116;
            // Blocks until the framework finishes initialising signals and parameters, so the
            // SCENE_ID values read below are set.
            WaitForInitializationComplete ( ) ; 
            __context__.SourceCodeLine = 118;
            
            // The lock is static and so shared by every instance of this module, which serialises
            // their subscriptions.
            try { g_criticalSection.Enter();
            	// The handler is attached before Configure, so any update raised from Configure
            	// onward reaches it.
            	COMPONENT . OnSceneUpdate  += new SytaRa.PowerViewGen3.CommLib.EventSupport.SceneEventHandler ( ONSCENEUPDATE ) ; }
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 120;
            ushort __FN_FORSTART_VAL__1 = (ushort) (1);
            ushort __FN_FOREND_VAL__1 = (ushort)SCENE_ID__Parameter__;
            int __FN_FORSTEP_VAL__1 = (int)1; 
            // Every slot is registered, including ones whose parameter is zero or repeats another
            // slot's ID; those values are passed to AddScene unchanged.
            for (iSceneIndex  = (ushort)(__FN_FORSTART_VAL__1); (__FN_FORSTEP_VAL__1 > 0)  ? ( (iSceneIndex  >= __FN_FORSTART_VAL__1) && (iSceneIndex  <= __FN_FOREND_VAL__1) ) : ( (iSceneIndex  <= __FN_FORSTART_VAL__1) && (iSceneIndex  >= __FN_FOREND_VAL__1) ) ; iSceneIndex  += (ushort)__FN_FORSTEP_VAL__1) 
                { 
                __context__.SourceCodeLine = 121;
                COMPONENT . AddScene (  (ushort) ( SCENE_ID [ iSceneIndex]. Value )  ) ; 
                __context__.SourceCodeLine = 120;
                }
            
            __context__.SourceCodeLine = 123;
            // Configure runs only after all ten IDs have been added.
            COMPONENT . Configure ( ) ; 
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( ); }
        return __obj__;
        }
        
        
        public override void LogosSplusInitialize()
        {
            _SplusNVRAM = new SplusNVRAM(this);
            
            // Each array is 1-based, hence the i+1 index, while the join index counts from the
            // kind's base plus i.
            SCENE_ACTIVE = new Crestron.Logos.SplusObjects.InOutArray<Crestron.Logos.SplusObjects.DigitalInput>( SCENE_ID__Parameter__, this );
            for( uint i = 0; i < SCENE_ID__Parameter__; i++ )
            {
                SCENE_ACTIVE[i+1] = new Crestron.Logos.SplusObjects.DigitalInput( SCENE_ACTIVE__DigitalInput__ + i, SCENE_ACTIVE__DigitalInput__, this );
                m_DigitalInputList.Add( SCENE_ACTIVE__DigitalInput__ + i, SCENE_ACTIVE[i+1] );
            }
            
            SCENE_ACTIVE_FB = new Crestron.Logos.SplusObjects.InOutArray<Crestron.Logos.SplusObjects.DigitalOutput>( SCENE_ID__Parameter__, this );
            for( uint i = 0; i < SCENE_ID__Parameter__; i++ )
            {
                SCENE_ACTIVE_FB[i+1] = new Crestron.Logos.SplusObjects.DigitalOutput( SCENE_ACTIVE_FB__DigitalOutput__ + i, this );
                m_DigitalOutputList.Add( SCENE_ACTIVE_FB__DigitalOutput__ + i, SCENE_ACTIVE_FB[i+1] );
            }
            
            SCENE_NAME_FB = new Crestron.Logos.SplusObjects.InOutArray<Crestron.Logos.SplusObjects.StringOutput>( SCENE_ID__Parameter__, this );
            for( uint i = 0; i < SCENE_ID__Parameter__; i++ )
            {
                SCENE_NAME_FB[i+1] = new Crestron.Logos.SplusObjects.StringOutput( SCENE_NAME_FB__AnalogSerialOutput__ + i, this );
                m_StringOutputList.Add( SCENE_NAME_FB__AnalogSerialOutput__ + i, SCENE_NAME_FB[i+1] );
            }
            
            SCENE_ID = new Crestron.Logos.SplusObjects.InOutArray<Crestron.Logos.SplusObjects.UIntParameter>( SCENE_ID__Parameter__, this );
            for( uint i = 0; i < SCENE_ID__Parameter__; i++ )
            {
                // The parameter's join index and its base both come from the slot-count constant,
                // so slot 1 maps to index 10.
                SCENE_ID[i+1] = new Crestron.Logos.SplusObjects.UIntParameter( SCENE_ID__Parameter__ + i, SCENE_ID__Parameter__, this );
                m_ParameterList.Add( SCENE_ID__Parameter__ + i, SCENE_ID[i+1] );
            }
            
            // Handlers can only be attached here because all ten inputs were created above.
            for( uint i = 0; i < SCENE_ID__Parameter__; i++ )
                SCENE_ACTIVE[i+1].OnDigitalPush.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( SCENE_ACTIVE_OnPush_0, true ) );
            
            _SplusNVRAM.PopulateCustomAttributeList( true );
            
            NVRAM = _SplusNVRAM;
        }
        
        public override void LogosSimplSharpInitialize()
        {
            
                // The component is created here, apart from signal setup, and FunctionMain later
                // subscribes to it and configures it.
                COMPONENT  = new SytaRa.PowerViewGen3.CommLib.Components.SceneComponent();
            
            
        }
        
        /// <summary>
        /// Turns the boolean results of the event calls into 1 or 0.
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
            /// Same 1-or-0 wrapping for the mutex wait result.
            /// </summary>
            public class __CMutex__ : CMutex
            {
                public __CMutex__() {}
                public void Close() { base.Close(); }
                public void ReleaseMutex() { base.ReleaseMutex(); }
                public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
           }
        /// <summary>
        /// Gives 1 for null and 0 otherwise.
        /// </summary>
        public int IsNull( object obj ){ return (obj == null) ? 1 : 0; }
        
        
        /// <summary>
        /// This structure has no fields, so the module keeps no values in non-volatile memory.
        /// </summary>
        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
        
            public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
            
            
        }
        
        /// <summary>
        /// The instance name, reference ID and string encoding are passed straight to the base
        /// object.
        /// </summary>
        public UserModuleClass_SYTARA_POWERVIEWGEN3_SCENECONTROL ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
        
        
    }
    
}
