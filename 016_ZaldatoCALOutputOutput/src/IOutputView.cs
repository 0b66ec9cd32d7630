namespace Zaldato.CAL.Output.Output
{
    /// <summary>
    /// The log panel's view; its Model is what its bindings read.
    /// </summary>
    public interface IOutputView
    {
        IOutputPresentationModel Model { get; set; }
    }

    /// <summary>
    /// The log panel's presentation model.
    /// </summary>
    public interface IOutputPresentationModel
    {
    }
}
