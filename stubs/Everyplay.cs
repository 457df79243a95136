// Stand-in for Everyplay, the replay recorder: it keeps whether it is recording, whether a recording is
// there to play and how many replays were played.
public static class Everyplay
{
	public static bool isRecording { get; internal set; }
	public static bool hasRecording { get; internal set; }
	public static int replaysPlayed { get; internal set; }

	public static bool IsRecordingSupported () { return true; }

	public static void StartRecording () { isRecording = true; }

	public static void StopRecording ()
	{
		if (isRecording)
			hasRecording = true;
		isRecording = false;
	}

	public static void PlayLastRecording ()
	{
		if (hasRecording)
			replaysPlayed++;
	}
}
