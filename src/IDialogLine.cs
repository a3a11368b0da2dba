/// <summary>
/// Text code, typing speed, pause and timing settings for one dialog line.
/// </summary>
public interface IDialogLine {
	string TextCode { get; }
	int CharsPerSecond { get; }
	float PeriodDelay { get; }
	bool IsTimed { get; }
	float ExhibitionTime { get; }
}
