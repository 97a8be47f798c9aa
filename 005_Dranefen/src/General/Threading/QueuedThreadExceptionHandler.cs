namespace Dranefen.General.Threading
{
    public delegate void QueuedThreadExceptionHandler(object sender, QueuedThreadExceptionEventArgs e);
}
