/*
 * Runs bin/keyname-checker.exe under mono with two arguments and passes "start" if it exits with 0
 * and prints its name, the arguments, four .rdrx names and four plugin lines; then loads that
 * assembly in-process and passes "resolve" if MainClass.list has seven entries, each returned by
 * Assembly.Load of its key, while an unknown name still throws FileNotFoundException. The exit
 * code is the number of failed checks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

class Tests
{
	static int passed, failed;

	static void Check(string name, bool ok)
	{
		Console.WriteLine((ok ? "ok " : "FAIL ") + name);
		if (ok) passed++; else failed++;
	}
	static int Main()
	{
		ProcessStartInfo psi = new ProcessStartInfo("mono", "bin/keyname-checker.exe first second");
		psi.UseShellExecute = false;
		psi.RedirectStandardOutput = true;
		Process p = Process.Start(psi);
		string output = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		bool ok = p.ExitCode == 0 && output.Contains("keyname-checker first second");
		foreach (string s in new string[] { "keyname-checker.rdrx", "keyname-checker1.rdrx", "keyname-checker2.rdrx", "keyname-checker3.rdrx",
			"Produire.WinControl.dll: Produire.WinControl,", "Produire.Crypto.dll: Produire.Crypto,", "Produire.Data.Base.dll: Produire.Data.Base,", "sapi.dll: Produire.Speech," })
			ok = ok && output.Contains(s);
		Check("start", ok);

		Type main = Assembly.LoadFrom("bin/keyname-checker.exe").GetType("MainClass");
		// Forces MainClass's static initialization to run so that the list field is filled before
		// it is read.
		RuntimeHelpers.RunClassConstructor(main.TypeHandle);
		Dictionary<string, Assembly> list = (Dictionary<string, Assembly>)main.GetField("list").GetValue(null);
		ok = list.Count == 7;
		foreach (KeyValuePair<string, Assembly> e in list)
			ok = ok && Assembly.Load(e.Key) == e.Value;
		try
		{
			Assembly.Load("NoSuchResource");
			ok = false;
		}
		catch (FileNotFoundException)
		{
		}
		Check("resolve", ok);

		Console.WriteLine(passed + " passed, " + failed + " failed");
		return failed;
	}
}
