/*
 * Stand-in for Cognex.VisionPro.Implementation: the serializable, disposable base of the VisionPro objects and the tool base.
 */
using System;

namespace Cognex.VisionPro.Implementation
{
    [Serializable]
    public abstract class CogObjectBase : IDisposable, ICloneable
    {
        public object Clone() => MemberwiseClone();

        public void Dispose() { }
    }

    /// <summary>Base of the vision tools: Run sets RunStatus; a tool has a name.</summary>
    [Serializable]
    public abstract class CogToolBase : CogObjectBase
    {
        public string Name { get; set; }
        public CogRunStatus RunStatus { get; protected set; } = new CogRunStatus();

        public abstract void Run();
    }

    [Serializable]
    public class CogRunStatus
    {
        public Cognex.VisionPro.CogToolResultConstants Result { get; set; } = Cognex.VisionPro.CogToolResultConstants.Error;
        public string Message { get; set; }
        public Exception Exception { get; set; }
    }
}
