// Stand-in for utopiat.Host, the Produire runtime, which no package registry serves: only the members
// the launcher calls. It runs no script; Run shows through the notifier what the launcher handed it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Produire.Parser;
using Produire.TypeModel;

namespace Produire
{
	public interface IMessageNotifier
	{
		void Show(String message);
	}

	public class ScriptEngine
	{
		static String notifierName;
		IMessageNotifier notifier;
		Control invokeControl;
		public String[] ApplicationArguments { get; set; }

		public static void SetMessageNotifierName(String name)
		{
			notifierName = name;
		}

		public ScriptEngine()
		{
			notifier = (IMessageNotifier)Activator.CreateInstance(Type.GetType(notifierName, true));
		}

		public void SetInvokeControl()
		{
			invokeControl = new Control();
			invokeControl.CreateControl();
		}

		public void Run(SourceUnit source, PluginManager manager)
		{
			invokeControl.Invoke((MethodInvoker)delegate
			{
				notifier.Show(source.Text);
				notifier.Show(String.Join(" ", manager.Libraries));
				notifier.Show(String.Join(" ", ApplicationArguments));
			});
		}
	}
}

namespace Produire.TypeModel
{
	public class PluginManager
	{
		internal List<String> Libraries = new List<String>();

		// The stand-ins carry no public key, so their full names end in PublicKeyToken=null, while the
		// launcher asks for them under the maker's token: the merged dictionary matches a name by its
		// simple name. Names that found no assembly are left out.
		public static Dictionary<String, Assembly> GetResourceAssemblies(Dictionary<String, Assembly> list)
		{
			Dictionary<String, Assembly> merged = new Dictionary<String, Assembly>(new SimpleNameComparer());
			foreach (KeyValuePair<String, Assembly> pair in list)
			{
				if (pair.Value != null)
					merged[pair.Key] = pair.Value;
			}
			return merged;
		}

		// The stand-in has no base library to load.
		public static void LoadBaseLibrary()
		{
		}

		public void LoadAsStandard(Assembly assembly, String fileName)
		{
			Libraries.Add(assembly.GetName().Name);
		}
	}

	class SimpleNameComparer : IEqualityComparer<String>
	{
		public bool Equals(String a, String b)
		{
			return new AssemblyName(a).Name == new AssemblyName(b).Name;
		}

		public int GetHashCode(String name)
		{
			return new AssemblyName(name).Name.GetHashCode();
		}
	}
}

namespace Produire.Parser
{
	public class SourceUnit
	{
		internal String Text;

		public static SourceUnit Load(Assembly assembly, String name, String[] resources)
		{
			SourceUnit unit = new SourceUnit();
			foreach (String resource in resources)
				unit.Text += new StreamReader(assembly.GetManifestResourceStream(resource)).ReadToEnd();
			return unit;
		}
	}
}
