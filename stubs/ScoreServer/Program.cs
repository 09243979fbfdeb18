// Starts the stand-in of the score server and the graph API: dotnet run --project stubs/ScoreServer -- PORT
using System;
using System.Threading;

internal static class Program
{
	private static void Main(string[] args)
	{
		int port = int.Parse(args[0]);
		new ScoreServer(port).Start();
		Console.WriteLine($"Score server stand-in on http://127.0.0.1:{port}/ (Ctrl+C stops it)");
		Thread.Sleep(Timeout.Infinite);
	}
}
