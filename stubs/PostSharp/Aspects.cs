// Stand-in for PostSharp (PostSharp.Aspects), written from this project's callers; not PostSharp code.
// PostSharp is not served by NuGet here. These are the aspect types that PropertyChangeAttribute uses,
// declared where that file's usings find them. Nothing is woven: no compiler step calls OnEntry.
using System;
using System.Reflection;

namespace PostSharp.Aspects
{
    /// <summary>Base of an aspect that runs code before a method's body.</summary>
    [Serializable]
    public abstract class OnMethodBoundaryAspect : Attribute
    {
        public virtual void OnEntry(MethodExecutionArgs args)
        {
        }
    }

    /// <summary>What an aspect is told of the call it wraps.</summary>
    public class MethodExecutionArgs
    {
        public object Instance { get; private set; }

        public MethodBase Method { get; private set; }

        public Arguments Arguments { get; private set; }
    }

    /// <summary>The arguments of the wrapped call.</summary>
    public abstract class Arguments
    {
        public abstract object this[int index] { get; }
    }

    public enum MulticastTargets
    {
        Method = 64
    }

    public enum MulticastInheritance
    {
        Strict = 1
    }

    /// <summary>Where an aspect may be applied; kept as metadata only.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class MulticastAttributeUsageAttribute : Attribute
    {
        public MulticastAttributeUsageAttribute(MulticastTargets validOn)
        {
            ValidOn = validOn;
        }

        public MulticastTargets ValidOn { get; private set; }

        public bool AllowExternal { get; set; }

        public bool AllowMultiple { get; set; }

        public MulticastInheritance Inheritance { get; set; }

        public bool PersistMetaData { get; set; }
    }
}
