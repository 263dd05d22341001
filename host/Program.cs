using System;
using System.IO;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Starts the game as the engine would: scene 0, the loader, then the main scene up to the start
	/// menu; presses "start", plays a minute with the clock running, prints what the player sees and
	/// closes the app (which saves). A second run continues the saved game.
	/// Usage: dotnet run --project host [data folder]
	/// </summary>
	public static class Program
	{
		public const float playSeconds = 60f;

		public static int Main(string[] _args)
		{
			string data = _args.Length > 0 ? _args[0] : DefaultDataPath();
			UnityEngine.Debug.echo = Environment.GetEnvironmentVariable("HOST_LOG") != null;
			Session.Start(data);
			if(!Session.Until(Session.InStartMenu)){
				Console.WriteLine("the start menu did not appear");
				return 1;
			}
			Console.WriteLine("saved data: " + data);
			Player.Press("start");
			Session.Seconds(playSeconds);
			Console.Write(View.Describe());
			Session.Quit();
			Console.WriteLine("log:      " + UnityEngine.Debug.lines.FindAll(l => l.StartsWith("Error")).Count + " errors, " + EngineHost.exceptions.Count + " script exceptions");
			if(EngineHost.exceptions.Count > 0){
				Console.WriteLine("first:    " + EngineHost.exceptions[0]);
			}
			return 0;
		}

		/// <summary>
		/// "save" beside Host.csproj (found from the program's folder), else beside the program.
		/// </summary>
		static string DefaultDataPath()
		{
			for(DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			{
				if(File.Exists(Path.Combine(dir.FullName, "Host.csproj"))){
					return Path.Combine(dir.FullName, "save");
				}
			}
			return Path.Combine(AppContext.BaseDirectory, "save");
		}
	}
}
