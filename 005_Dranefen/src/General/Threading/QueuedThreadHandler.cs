namespace Dranefen.General.Threading
{
    public delegate void QueuedThreadHandler(object sender, QueuedThreadEventArgs e);
}
