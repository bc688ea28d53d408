// Stand-in for the processor's SIMPL+ runtime (Crestron.Logos.SplusObjects and
// Crestron.Logos.SplusLibrary), the host of the user modules: enough of it to run them as the
// processor would. The host (the example program) creates a module, runs LogosSplusInitialize,
// sets its parameters, runs LogosSimplSharpInitialize and FunctionMain, then pushes inputs with
// DigitalInput.Push and AnalogInput.Change. One handler of a module runs at a time, and each
// output change prints one line: "<instance> <Kind> <join> = <value>".
using System;
using System.Collections.Generic;
using System.Threading;

namespace Crestron.Logos.SplusObjects
{
    /// <summary>
    /// Push and Change call each registered handler wrapper in turn on the caller's own thread,
    /// passing a SignalEventArgs that names the input. A handler that opens with
    /// SplusThreadStartCode or SplusSimplSharpDelegateThreadStartCode takes the module's lock.
    /// ObjectFinallyHandler releases it only when the current thread holds it, so other handlers
    /// wait in the meantime. An output prints only when Equals finds the new value different, so
    /// setting the same value twice prints once. GetLastModifiedArrayIndex turns a join into a
    /// 1-based array position: join 12 in an array whose first join is 10 gives 3.
    /// </summary>
    public enum CrestronStringEncoding { eEncodingASCII }

    public class SplusExecutionContext
    {
        public int SourceCodeLine { get; set; }
    }

    /// <summary>
    /// A signal or parameter of a module, at its join number; members of an InOutArray also know
    /// the join of the array's first element.
    /// </summary>
    public abstract class SplusSignal
    {
        protected SplusSignal(uint join, uint arrayBase, SplusObject owner)
        {
            Join = join;
            ArrayBase = arrayBase;
            Owner = owner;
        }

        public uint Join { get; private set; }

        public uint ArrayBase { get; private set; }

        public SplusObject Owner { get; private set; }
    }

    public class SignalEventArgs : EventArgs
    {
        public SignalEventArgs(SplusSignal signal)
        {
            Signal = signal;
        }

        public SplusSignal Signal { get; private set; }
    }

    public class InputChangeHandlerWrapper
    {
        public InputChangeHandlerWrapper(Func<object, object> handler, bool runOnOwnThread)
        {
            Handler = handler;
        }

        public Func<object, object> Handler { get; private set; }
    }

    public abstract class SplusInput : SplusSignal
    {
        protected SplusInput(uint join, uint arrayBase, SplusObject owner)
            : base(join, arrayBase, owner)
        {
        }

        protected void Raise(List<InputChangeHandlerWrapper> handlers)
        {
            foreach (InputChangeHandlerWrapper wrapper in handlers)
                wrapper.Handler(new SignalEventArgs(this));
        }
    }

    public class DigitalInput : SplusInput
    {
        public DigitalInput(uint join, SplusObject owner)
            : this(join, join, owner)
        {
        }

        public DigitalInput(uint join, uint arrayBase, SplusObject owner)
            : base(join, arrayBase, owner)
        {
            OnDigitalPush = new List<InputChangeHandlerWrapper>();
        }

        public List<InputChangeHandlerWrapper> OnDigitalPush { get; private set; }

        /// <summary>
        /// Host side: the input goes high.
        /// </summary>
        public void Push()
        {
            Raise(OnDigitalPush);
        }
    }

    public class AnalogInput : SplusInput
    {
        public AnalogInput(uint join, SplusObject owner)
            : base(join, join, owner)
        {
            OnAnalogChange = new List<InputChangeHandlerWrapper>();
        }

        public List<InputChangeHandlerWrapper> OnAnalogChange { get; private set; }

        public ushort UshortValue { get; private set; }

        /// <summary>
        /// Host side: the input takes a new value.
        /// </summary>
        public void Change(ushort value)
        {
            UshortValue = value;
            Raise(OnAnalogChange);
        }
    }

    /// <summary>
    /// An output; a change of its value prints one line.
    /// </summary>
    public abstract class SplusOutput<T> : SplusSignal
    {
        private T myValue;

        protected SplusOutput(uint join, SplusObject owner, T value)
            : base(join, join, owner)
        {
            myValue = value;
        }

        public T Value
        {
            get { return myValue; }
            set
            {
                if (Equals(myValue, value))
                    return;
                myValue = value;
                Console.WriteLine("{0} {1} {2} = {3}", Owner.InstanceName, GetType().Name, Join, value);
            }
        }
    }

    public class DigitalOutput : SplusOutput<ushort>
    {
        public DigitalOutput(uint join, SplusObject owner)
            : base(join, owner, 0)
        {
        }
    }

    public class AnalogOutput : SplusOutput<ushort>
    {
        public AnalogOutput(uint join, SplusObject owner)
            : base(join, owner, 0)
        {
        }
    }

    public class StringOutput : SplusOutput<string>
    {
        public StringOutput(uint join, SplusObject owner)
            : base(join, owner, string.Empty)
        {
        }

        public void UpdateValue(string value)
        {
            Value = value;
        }
    }

    public class UIntParameter : SplusSignal
    {
        public UIntParameter(uint join, SplusObject owner)
            : base(join, join, owner)
        {
        }

        public UIntParameter(uint join, uint arrayBase, SplusObject owner)
            : base(join, arrayBase, owner)
        {
        }

        public uint Value { get; set; }
    }

    public class StringParameter : SplusSignal
    {
        public StringParameter(uint join, SplusObject owner)
            : base(join, join, owner)
        {
            Value = string.Empty;
        }

        public string Value { get; set; }
    }

    /// <summary>
    /// A module's array of signals, indexed from 1.
    /// </summary>
    public class InOutArray<T>
    {
        private readonly T[] myItems;

        public InOutArray(uint size, SplusObject owner)
        {
            myItems = new T[size + 1];
        }

        public T this[uint index]
        {
            get { return myItems[index]; }
            set { myItems[index] = value; }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SplusStructAttribute : Attribute
    {
        public SplusStructAttribute(int index, bool isNvram, bool isArray)
        {
        }
    }

    public class SplusStructureBase
    {
        public SplusStructureBase(SplusObject owner)
        {
        }

        public void PopulateCustomAttributeList(bool value)
        {
        }
    }

    /// <summary>
    /// The base of every compiled SIMPL+ module.
    /// </summary>
    public abstract class SplusObject
    {
        private readonly object myLock = new object();

        public Dictionary<uint, DigitalInput> m_DigitalInputList = new Dictionary<uint, DigitalInput>();
        public Dictionary<uint, AnalogInput> m_AnalogInputList = new Dictionary<uint, AnalogInput>();
        public Dictionary<uint, DigitalOutput> m_DigitalOutputList = new Dictionary<uint, DigitalOutput>();
        public Dictionary<uint, AnalogOutput> m_AnalogOutputList = new Dictionary<uint, AnalogOutput>();
        public Dictionary<uint, StringOutput> m_StringOutputList = new Dictionary<uint, StringOutput>();
        public Dictionary<uint, SplusSignal> m_ParameterList = new Dictionary<uint, SplusSignal>();
        public SplusStructureBase NVRAM;

        protected SplusObject(string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType)
        {
            this.InstanceName = InstanceName;
        }

        public string InstanceName { get; private set; }

        public abstract void LogosSplusInitialize();

        public abstract void LogosSimplSharpInitialize();

        public abstract object FunctionMain(object obj);

        /// <summary>
        /// The host runs FunctionMain once initialization is complete, so there is nothing to wait for.
        /// </summary>
        protected void WaitForInitializationComplete()
        {
        }

        protected SplusExecutionContext SplusFunctionMainStartCode()
        {
            return new SplusExecutionContext();
        }

        protected SplusExecutionContext SplusThreadStartCode(SignalEventArgs args)
        {
            Monitor.Enter(myLock);
            return new SplusExecutionContext();
        }

        protected SplusExecutionContext SplusSimplSharpDelegateThreadStartCode()
        {
            Monitor.Enter(myLock);
            return new SplusExecutionContext();
        }

        protected void ObjectCatchHandler(Exception e)
        {
            Console.WriteLine("{0} Exception: {1}", InstanceName, e);
        }

        protected void ObjectFinallyHandler()
        {
            if (Monitor.IsEntered(myLock))
                Monitor.Exit(myLock);
        }

        protected void ObjectFinallyHandler(SignalEventArgs args)
        {
            ObjectFinallyHandler();
        }
    }
}

namespace Crestron.Logos.SplusLibrary
{
    using Crestron.Logos.SplusObjects;

    public static class Functions
    {
        public static bool TestForTrue(int value)
        {
            return value != 0;
        }

        public static int BoolToInt(bool value)
        {
            return value ? 1 : 0;
        }

        public static int GetLastModifiedArrayIndex(SignalEventArgs args)
        {
            return (int)(args.Signal.Join - args.Signal.ArrayBase) + 1;
        }

        /// <summary>
        /// Waits, in hundredths of a second.
        /// </summary>
        public static void Delay(int time)
        {
            Thread.Sleep(time * 10);
        }
    }
}
