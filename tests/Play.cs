// テストの道具: まっさらなエンジンでシーンを始め、Player のコマンドを打ち、出力を返す。
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace INHEX.Tests
{
	public sealed class Play : IDisposable
	{
		/// <summary>
		/// Everything the scene prints while this object is alive ends up here. Do cuts out only
		/// the part written during one batch of commands, and Output returns the whole run.
		/// </summary>
		readonly StringWriter output = new StringWriter();
		/// <summary>
		/// Read before the constructor calls SetOut, so it still holds the real console that
		/// Dispose puts back.
		/// </summary>
		readonly TextWriter console = Console.Out;
		readonly Player.Commands commands = new Player.Commands();
		public readonly string PrefsFile = Path.GetTempFileName();

		/// <summary>scene から始める (Player と同じ道)。</summary>
		public Play(string scene = "draranor_Game", bool ios = false)
		{
			Console.SetOut(output);
			Player.Program.Start(scene, ios, PrefsFile);
		}

		/// <summary>コマンドを打ち、その間の出力を返す。</summary>
		public string Do(params string[] lines)
		{
			// This is the end of the buffer before the commands run. For example, with 120
			// characters already written and 30 added by the commands, the Substring returns only
			// those 30.
			int from = output.GetStringBuilder().Length;
			foreach (string line in lines) commands.Run(line);
			return output.ToString().Substring(from);
		}

		public string Output { get { return output.ToString(); } }

		public void Dispose()
		{
			Console.SetOut(console);
			// Removes the temporary preferences file, so saved mutes or scores don't carry into
			// the next test.
			File.Delete(PrefsFile);
		}
	}
}
