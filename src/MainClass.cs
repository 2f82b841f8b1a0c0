/*
 * Starts a Produire script application whose runtime libraries are stored as byte-array resources.
 * The static constructor loads five library assemblies from those resources and hooks
 * AssemblyResolve, so other references are also looked up in the resources. Main sets up WinForms
 * rendering and calls RunCode. RunCode merges in plugin resource assemblies, unhooks the resolver,
 * registers the five libraries with a PluginManager, and runs the bundled script on a
 * ScriptEngine.
 */
using Produire;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Produire.Parser;
using Produire.TypeModel;

class MainClass
{
	private static ScriptEngine se;
    /// <summary>
    /// Keyed by assembly full name; a null value marks a name whose load was already tried without
    /// success.
    /// </summary>
    public static Dictionary<String, Assembly> list = new Dictionary<String, Assembly>();
    static ResourceManager rm = new ResourceManager("LRC2EXO_2_4_light.PApplication", typeof(MainClass).Assembly);

    static MainClass()
    {
    	AppDomain.CurrentDomain.AssemblyResolve += Resolve;
    	foreach (String name in new String[] {
    		@"utopiat.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11",
    		@"Produire.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11",
    		@"Produire.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11",
    		@"utopiat.Control, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11",
    		@"Produire.PGraphics, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11" })
    	{
    		Assembly asm = Assembly.Load((Byte[])rm.GetObject(name));
    		list[asm.FullName] = asm;
    	}
    }

    private static Assembly Resolve(object sender, ResolveEventArgs args)
    {
       	String name = args.Name;
		if (!list.ContainsKey(name))
		{
			// Storing null before loading makes a nested resolve for the same name return null
			// instead of recursing, and a failed load is never retried.
			list[name] = null;
			try
			{
				Assembly asm = Assembly.Load((Byte[])rm.GetObject(name));
				list[asm.FullName] = asm;
			}
			catch
			{
			}
		}
		// If the loaded assembly's FullName differs from the requested name, the null placeholder
		// remains and null is returned.
		return list[name];
    }

    internal void RunCode(String[] args)
    {
    	list = PluginManager.GetResourceAssemblies(list);
    	AppDomain.CurrentDomain.AssemblyResolve -= Resolve;
    	PluginManager.LoadBaseLibrary();
        PluginManager manager = new PluginManager();
		// These lookups need exact full-name keys; a missing key throws KeyNotFoundException.
		manager.LoadAsStandard(list[@"utopiat.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], @"utopiat.Host.dll");
		manager.LoadAsStandard(list[@"Produire.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], @"Produire.Core.dll");
		manager.LoadAsStandard(list[@"Produire.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], @"Produire.WinControl.dll");
		manager.LoadAsStandard(list[@"utopiat.Control, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], @"utopiat.Control.dll");
		manager.LoadAsStandard(list[@"Produire.PGraphics, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], @"Produire.PGraphics.dll");
		ScriptEngine.SetMessageNotifierName(@"Produire.CoreLibrary.WinFormMessageNotifier, Produire.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11");
        se = new ScriptEngine();
        se.ApplicationArguments = args;
        se.SetInvokeControl();
        se.Run(SourceUnit.Load(Assembly.GetEntryAssembly(), "LRC2EXO_2_4_light",new string[] { "LRC2EXO_2_4_light.rdrx" }), manager);
    }
	[STAThread]
	public static void Main(string[] args)
	{
		Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
		new MainClass().RunCode(args);
	}
}
