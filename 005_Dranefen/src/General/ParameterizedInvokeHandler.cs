namespace Dranefen.General
{
    /// <summary>
    /// A method taking the argument array, run on a control's thread by InvokeManager.
    /// </summary>
    public delegate void ParameterizedInvokeHandler(object[] args);

    /// <summary>
    /// A method taking the argument array and returning a value, run on a control's thread by InvokeManager.
    /// </summary>
    public delegate T ParameterizedInvokeHandler<T>(object[] args);
}
