/*
 * Loads assemblies embedded as resources when the type initializes and serves them through an
 * AssemblyResolve handler. It then registers several of them as standard plugins and runs embedded
 * scripts. The static constructor fills list and hooks Resolve before Main runs. RunCode passes
 * list through PluginManager, unhooks Resolve, and looks up plugins by the same full-name strings
 * the constructor loaded.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Collections.Generic;
using Produire;
using Produire.Parser;
using Produire.TypeModel;

class MainClass
{
	internal void RunCode(string [] AppArgs)
	{
		// list is replaced by whatever dictionary GetResourceAssemblies returns, so every later
		// lookup reads that result.
		list = PluginManager.GetResourceAssemblies(list);
		// From here on no further assemblies are loaded on demand from resources.
		AppDomain.CurrentDomain.AssemblyResolve -= Resolve;
		PluginManager.LoadBaseLibrary();
		PluginManager pm = new PluginManager();
		pm.LoadAsStandard(list["Produire.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.WinControl.dll");
		
		pm.LoadAsStandard(list["Produire.Crypto, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.Crypto.dll");
		pm.LoadAsStandard(list["Produire.Data.Base, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.Data.Base.dll");
		pm.LoadAsStandard(list["Produire.Speech, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"], "sapi.dll");
		Assembly asm = Assembly.GetEntryAssembly();
		ScriptEngine se = new ScriptEngine();
		se.ApplicationArguments = AppArgs;
		se.SetDreamer();
		// The four script files are read from the entry assembly and run with the plugins
		// registered in pm.
		se.Run(SourceUnit.Load(asm, "keyname-checker", new string[] { "keyname-checker.rdrx", "keyname-checker1.rdrx", "keyname-checker2.rdrx", "keyname-checker3.rdrx" }), pm);
	}
	/// <summary>
	/// Windows Forms needs a single-threaded apartment on the UI thread.
	/// </summary>
	[STAThread]
	public static void Main(string[] args)
	{
		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(false);
		MainClass m = new MainClass();
		m.RunCode(args);
	}
	public static Dictionary<string, Assembly> list = new Dictionary<string, Assembly>();

	static Assembly Resolve(object o, ResolveEventArgs e)
	{
		string name = e.Name;
		Assembly asm = null;
		// On a miss, the resource named exactly like the request is loaded. A load failure is
		// swallowed, and the lookup below then returns null.
		if (!list.ContainsKey(name))
		{
			try
			{
				asm = Assembly.Load((byte[])rm.GetObject(name));
				// Stored under FullName and under the name asked for, so a partial name matches too.
				list[asm.FullName] = asm;
				list[name] = asm;
			}
			catch
			{
			}
		}
		Assembly found;
		list.TryGetValue(name, out found);
		return found;
	}
	static ResourceManager rm = new ResourceManager("keyname-checker.PApplication", typeof(MainClass).Assembly);
	/// <summary>
	/// Runs before Main, since Main lives in this type. Resolve is hooked first so dependencies
	/// asked for during these loads can be found.
	/// </summary>
	static MainClass()
	{
		AppDomain.CurrentDomain.AssemblyResolve += Resolve;
		Assembly asm = Assembly.Load((byte[])rm.GetObject("utopiatHost"));
		list[asm.FullName] = asm;
		asm = Assembly.Load((byte[])rm.GetObject("utopiatControl"));
		list[asm.FullName] = asm;
		asm = Assembly.Load((byte[])rm.GetObject("ProduireCore"));
		list[asm.FullName] = asm;
		asm = Assembly.Load((byte[])rm.GetObject("Produire.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
		list[asm.FullName] = asm;
		asm = Assembly.Load((byte[])rm.GetObject("Produire.Crypto, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
		list[asm.FullName] = asm;
		asm = Assembly.Load((byte[])rm.GetObject("Produire.Data.Base, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
		list[asm.FullName] = asm;
		asm = Assembly.Load((byte[])rm.GetObject("Produire.Speech, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
		list[asm.FullName] = asm;
	}
}
