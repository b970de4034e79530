// Stand-in for SRDebugger's settings, services and options controls; the options panel itself is the host's `option` command.
using SRF;
using SRF.Service;

/// <summary>Raised by SROptions when one of its values changes.</summary>
public delegate void SROptionsPropertyChanged(object sender, string propertyName);

namespace SRDebugger
{
    public class Settings
    {
        public static readonly Settings Instance = new Settings();

        public bool IsEnabled = true;
    }
}

namespace SRDebugger.Services
{
    /// <summary>The debugger panel; nothing provides it, so it is looked up as null.</summary>
    public interface IDebugService
    {
    }

    public interface IConsoleService
    {
    }
}

namespace SRDebugger.Services.Implementation
{
    /// <summary>The log console; the host prints the log itself, so this only registers the service.</summary>
    public class StandardConsoleService : IConsoleService
    {
        public StandardConsoleService()
        {
            SRServiceManager.RegisterService<IConsoleService>(this);
        }
    }
}

namespace SRDebugger.UI.Controls
{
    public abstract class OptionsControlBase : SRMonoBehaviourEx
    {
    }
}
