// The start: does Unity's part (builds the scenes, runs the frames, feeds input). Filled by the host issue.
public static class Program
{
	public static int Main(string[] args)
	{
		return 0;
	}
}
