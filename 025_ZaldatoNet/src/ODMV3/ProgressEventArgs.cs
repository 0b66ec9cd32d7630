using System;

namespace Zaldato.Net.ODMV3
{
    /// <summary>
    /// Has the same name as Zaldato.Net.NetX.ProgressEventArgs. Code that imports both namespaces
    /// must qualify which one it means. Done is an int code, not a bool.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(
            uint step,
            uint numberOfSteps,
            string stepDescription,
            int error,
            int done)
        {
            Step = step;
            NumberOfSteps = numberOfSteps;
            StepDescription = stepDescription;
            Error = error;
            Done = done;
        }

        /// <summary>
        /// Current Step (property = ODMV3.ODMV3_PROGRESSCALLBACK cStep)
        /// </summary>
        public uint Step { get; private set; }
        /// <summary>
        /// Maximum Steps of the process (property = ODMV3.ODMV3_PROGRESSCALLBACK cNumberOfSteps)
        /// </summary>
        public uint NumberOfSteps { get; private set; }
        /// <summary>
        /// Description of the current step (property = ODMV3.ODMV3_PROGRESSCALLBACK szStepDescription)
        /// </summary>
        public string StepDescription { get; private set; }
        /// <summary>
        /// Error code if something goes wrong (property = ODMV3.ODMV3_PROGRESSCALLBACK nError)
        /// </summary>
        public int Error { get; private set; }
        /// <summary>
        /// Indicates the process has been finished (property = ODMV3.ODMV3_PROGRESSCALLBACK nDone)
        /// </summary>
        public int Done { get; private set; }
    }
}
