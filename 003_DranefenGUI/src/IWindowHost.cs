/*
 * Declares a readiness check and showing a window for an owner.
 */
using System.Windows.Forms;

internal interface IWindowHost
{
    bool IsReady();
    void ShowFor(IWin32Window owner);
}
