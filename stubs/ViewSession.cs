// Stand-in for Awesome.Iiko.ViewSession, which runs the plug-in's WPF windows: none run here.
namespace Awesome.Iiko.ViewSession
{
    public static class ViewSession
    {
        public static void Initialize()
        {
        }

        public static void Shutdown()
        {
        }
    }
}
