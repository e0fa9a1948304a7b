/*
 * Points the SQLite connection at the file named by the first command-line argument (args[0] is
 * the program path), or at pyc.db when none is given.
 */
using Peltafen.Compliance.Pyc.Application;

namespace Peltafen.Compliance.Pyc.Example;

[DependsOn(typeof(PycApplicationModule))]
public class ExampleModule : AbpModule
{
    public override void PreInitialize()
    {
        var args = Environment.GetCommandLineArgs();
        Configuration.DefaultNameOrConnectionString = "Data Source=" + (args.Length > 1 ? args[1] : "pyc.db");
    }
}
