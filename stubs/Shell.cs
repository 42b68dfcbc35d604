// Stand-in for the Windows shell's COM object "Shell.Application": only ToggleDesktop, which the
// program calls to minimise or restore every window; here it is logged.
using System.Runtime.InteropServices;

namespace SP3connector
{
    /// <summary>
    /// Found by Microsoft.VisualBasic.Interaction.CreateObject("Shell.Application").
    /// </summary>
    [ProgId("Shell.Application")]
    public class Shell
    {
        public void ToggleDesktop()
        {
            Dongle.Log("shell ToggleDesktop");
        }
    }
}
