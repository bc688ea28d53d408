/*
 * Gives one gateway address to the shared GatewayComponent as a SIMPL+ module.
 * LogosSplusInitialize registers the address parameter and LogosSimplSharpInitialize creates the
 * component. FunctionMain waits for initialization and then calls Configure with the parameter's
 * value.
 */
namespace UserModule_SYTARA_POWERVIEWGEN3_GATEWAY
{
    using System;
    using Crestron.SimplSharp;
    using Crestron.Logos.SplusObjects;

    public class UserModuleClass_SYTARA_POWERVIEWGEN3_GATEWAY : Crestron.Logos.SplusObjects.SplusObject
    {
        /// <summary>
        /// The gateway's IP address, the one parameter of this module.
        /// </summary>
        const uint IP_ADDRESS__Parameter__ = 10;
        /// <summary>
        /// Filled from the module's parameter 10 before Configure reads its Value.
        /// </summary>
        Crestron.Logos.SplusObjects.StringParameter IP_ADDRESS;
        SytaRa.PowerViewGen3.CommLib.Components.GatewayComponent COMPONENT;
        private SplusNVRAM _SplusNVRAM;
        
    public override object FunctionMain (  object __obj__ ) 
        { 
        try
        {
            SplusExecutionContext __context__ = SplusFunctionMainStartCode();
            
            __context__.SourceCodeLine = 20;
            // Waits so that the IP_ADDRESS value is in place before Configure reads it.
            WaitForInitializationComplete ( ) ; 
            __context__.SourceCodeLine = 22;
            // Every scene and shade module reaches the gateway through this one configuration,
            // whichever of them starts first.
            COMPONENT . Configure ( IP_ADDRESS . Value ) ; 
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( ); }
        return __obj__;
        }
        
        
        public override void LogosSplusInitialize()
        {
            _SplusNVRAM = new SplusNVRAM(this);
            
            IP_ADDRESS = new Crestron.Logos.SplusObjects.StringParameter( IP_ADDRESS__Parameter__, this );
            // Parameter number 10 is the key this parameter is stored under in m_ParameterList.
            m_ParameterList.Add( IP_ADDRESS__Parameter__, IP_ADDRESS );
            
            _SplusNVRAM.PopulateCustomAttributeList( true );
            
            NVRAM = _SplusNVRAM;
        }
        
        public override void LogosSimplSharpInitialize()
        {
            
                // Each module builds its own GatewayComponent, but its state is static, so a
                // second gateway module's Configure would redirect every scene and shade
                // component.
                COMPONENT  = new SytaRa.PowerViewGen3.CommLib.Components.GatewayComponent();
            
            
        }
        
        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
        
            public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
            
            
        }
        
        public UserModuleClass_SYTARA_POWERVIEWGEN3_GATEWAY ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
        
        
    }
    
}
