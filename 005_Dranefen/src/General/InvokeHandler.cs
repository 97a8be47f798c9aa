namespace Dranefen.General
{
    /// <summary>
    /// A method with no parameters and no result, run on a control's thread by InvokeManager.
    /// </summary>
    public delegate void InvokeHandler();

    /// <summary>
    /// A method with no parameters returning a value, run on a control's thread by InvokeManager.
    /// </summary>
    public delegate T InvokeHandler<T>();
}
