// The application class that ASP.NET generates from Global.asax, declared here for the
// precompiled site (PrecompiledApp.config, bin/App_global.asax.compiled).
namespace ASP
{
	public class global_asax : Global
	{
	}
}
