/*
 * Shared test helpers: the repository root two directories above the test binaries, fresh uniquely
 * named temp directories, and running external programs with their exit code and output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace tests
{
	public static class Helpers
	{
		public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../.."));

		public static string TempDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "pdnet-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		public static void Copy(string from, string to)
		{
			// When the target does not exist yet, cp -r creates it as a copy of the source
			// directory.
			Run("cp", "-r " + from + " " + to, null);
		}

		/// <summary>Runs a program to its end; returns its exit code, with stdout and stderr in output.</summary>
		public static int Run(string file, string args, IDictionary<string, string> env, out string output)
		{
			ProcessStartInfo info = new ProcessStartInfo(file, args);
			info.UseShellExecute = false;
			info.RedirectStandardOutput = info.RedirectStandardError = true;
			// MONO_IOMAP=all makes the child ignore case and accept backslashes in file paths.
			info.EnvironmentVariables["MONO_IOMAP"] = "all";
			if (env != null)
				foreach (KeyValuePair<string, string> kv in env)
					info.EnvironmentVariables[kv.Key] = kv.Value;
			using (Process p = Process.Start(info))
			{
				string err = p.StandardError.ReadToEndAsync().Result;
				// The output is all of stdout followed by all of stderr, not interleaved.
				output = p.StandardOutput.ReadToEnd() + err;
				p.WaitForExit();
				return p.ExitCode;
			}
		}

		public static int Run(string file, string args, IDictionary<string, string> env)
		{
			string output;
			return Run(file, args, env, out output);
		}
	}
}
