// Stand-in for Windows' installutil, whose Mono version passes no parameters to an installer:
// installutil /KEY=VALUE ... assembly.dll runs each [RunInstaller(true)] Installer of the assembly
// with those parameters and "assemblypath" in its Context: Install, AfterInstall, then Commit.
// An error's message is printed and the exit code is 1.
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Reflection;

class InstallUtil
{
	static int Main(string[] args)
	{
		InstallContext context = new InstallContext();
		string assemblyPath = null;
		foreach (string arg in args)
		{
			int pos = arg.IndexOf('=');
			if (arg.StartsWith("/") && pos > 0)
				context.Parameters[arg.Substring(1, pos - 1)] = arg.Substring(pos + 1);
			else
				assemblyPath = Path.GetFullPath(arg);
		}
		context.Parameters["assemblypath"] = assemblyPath;
		try
		{
			foreach (Type type in Assembly.LoadFrom(assemblyPath).GetTypes())
			{
				RunInstallerAttribute run = (RunInstallerAttribute)Attribute.GetCustomAttribute(type, typeof(RunInstallerAttribute));
				if (run == null || !run.RunInstaller)
					continue;
				Installer installer = (Installer)Activator.CreateInstance(type);
				installer.Context = context;
				IDictionary state = new Hashtable();
				installer.Install(state);
				typeof(Installer).GetMethod("OnAfterInstall", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(installer, new object[] {state});
				installer.Commit(state);
			}
		}
		catch (Exception e)
		{
			while (e is TargetInvocationException)
				e = e.InnerException;
			Console.Error.WriteLine(e.Message);
			return 1;
		}
		Console.WriteLine("The install has completed.");
		return 0;
	}
}
