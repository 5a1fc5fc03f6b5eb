// Stand-in for the Produire runtime (ProduireCore), which no registry serves. It interprets no
// script: ScriptEngine.Run only writes out what it was handed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Produire.TypeModel
{
	public class PluginManager
	{
		public Dictionary<string, Assembly> Plugins = new Dictionary<string, Assembly>();
		// The stand-in assemblies carry no public key, so the registry matches names without
		// their PublicKeyToken part.
		public static Dictionary<string, Assembly> GetResourceAssemblies(Dictionary<string, Assembly> list)
		{
			return new Dictionary<string, Assembly>(list, new NameComparer());
		}
		public static void LoadBaseLibrary()
		{
		}
		public void LoadAsStandard(Assembly asm, string fileName)
		{
			Plugins[fileName] = asm;
		}
	}
	class NameComparer : IEqualityComparer<string>
	{
		static string Strip(string s)
		{
			int i = s.IndexOf(", PublicKeyToken=");
			return i < 0 ? s : s.Substring(0, i);
		}
		public bool Equals(string a, string b)
		{
			return Strip(a) == Strip(b);
		}
		public int GetHashCode(string s)
		{
			return Strip(s).GetHashCode();
		}
	}
}
namespace Produire.Parser
{
	public class SourceUnit
	{
		public string Name;
		public Dictionary<string, string> Files = new Dictionary<string, string>();
		public static SourceUnit Load(Assembly asm, string name, string[] files)
		{
			SourceUnit unit = new SourceUnit();
			unit.Name = name;
			foreach (string f in files)
				unit.Files[f] = new StreamReader(asm.GetManifestResourceStream(f)).ReadToEnd();
			return unit;
		}
	}
}
namespace Produire
{
	using Produire.Parser;
	using Produire.TypeModel;
	public class ScriptEngine
	{
		public string[] ApplicationArguments;
		public void SetDreamer()
		{
		}
		public void Run(SourceUnit unit, PluginManager pm)
		{
			Console.WriteLine(unit.Name + " " + string.Join(" ", ApplicationArguments));
			foreach (KeyValuePair<string, string> f in unit.Files)
				Console.WriteLine(f.Key + ": " + f.Value.TrimEnd('\n').Split('\n').Length + " lines");
			foreach (KeyValuePair<string, Assembly> p in pm.Plugins)
				Console.WriteLine(p.Key + ": " + p.Value.FullName);
		}
	}
}
