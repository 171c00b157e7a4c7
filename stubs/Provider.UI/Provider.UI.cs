// Stand-in for Provider.UI, the service interfaces that the host program hands to its plug-ins,
// which cannot be had here. It holds only the members that the process control calls.
using System;
using S60Interface;

namespace Provider.UI
{
    /// <summary>
    /// The host application.
    /// </summary>
    public interface IApplication
    {
    }

    /// <summary>
    /// Texts in the host's language.
    /// </summary>
    public interface ILanguageService
    {
        string GetLanguageString(string key, string defaultValue);
    }

    /// <summary>
    /// The host's log.
    /// </summary>
    public interface ILogService
    {
        void WriteMessage(string message);
        void WriteException(Exception exp);
    }

    /// <summary>
    /// The phone that the host is connected to.
    /// </summary>
    public interface IDeviceService
    {
        IDevice CurrentDevice { get; }
    }
}
