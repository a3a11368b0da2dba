/// <summary>
/// Executable view step that predicts how long its event takes.
/// </summary>
public interface IViewDepencency : IExecutable
{
    float EventTimePrediction { get; }
}
