// Build tool: writes a .resources file (args[0]) holding each file as byte[] under the key before it.
using System.IO;
using System.Resources;

class MakeResources
{
	static void Main(string[] args)
	{
		ResourceWriter w = new ResourceWriter(args[0]);
		for (int i = 1; i < args.Length; i += 2)
			w.AddResource(args[i], File.ReadAllBytes(args[i + 1]));
		w.Close();
	}
}
