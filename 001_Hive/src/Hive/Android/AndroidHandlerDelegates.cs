/*
 * Declares Android bridging callback shapes in two families. AndroidCallbackDelegate takes zero to
 * eight values and has no sender. AndroidHandlerDelegate takes the matching AndroidHandlerProxy
 * first, then zero to seven values. TAttachment appears only as the proxy's last type argument and
 * is never among the values, so the proxy's type names the same argument types plus the
 * attachment.
 */
namespace Hive.Android
{
    #region AndroidHandlers
    /// <summary>
    /// Этот делегат используется в проксях, которые вызывают статические функции у класса
    /// или передают обработчики, у которых не определен отправитель.
    /// </summary>
    public delegate void AndroidCallbackDelegate();
    /// <summary>
    /// The in modifiers make these delegates contravariant, so a handler declared for a base
    /// argument type can be assigned where a derived argument type is expected.
    /// </summary>
    public delegate void AndroidCallbackDelegate<in T1>(T1 val1);
    public delegate void AndroidCallbackDelegate<in T1, in T2>(T1 val1, T2 val2);
    public delegate void AndroidCallbackDelegate<in T1, in T2, in T3>(T1 val1, T2 val2, T3 val3);
    public delegate void AndroidCallbackDelegate<in T1, in T2, in T3, in T4>(T1 val1, T2 val2, T3 val3, T4 val4);
    public delegate void AndroidCallbackDelegate<in T1, in T2, in T3, in T4, in T5>(T1 val1, T2 val2, T3 val3, T4 val4, T5 val5);
    public delegate void AndroidCallbackDelegate<in T1, in T2, in T3, in T4, in T5, in T6>(T1 val1, T2 val2, T3 val3, T4 val4, T5 val5, T6 val6);
    public delegate void AndroidCallbackDelegate<in T1, in T2, in T3, in T4, in T5, in T6, in T7>(T1 val1, T2 val2, T3 val3, T4 val4, T5 val5, T6 val6, T7 val7);
    /// <summary>
    /// Eight values is the largest arity here; a callback with more arguments has no matching
    /// delegate.
    /// </summary>
    public delegate void AndroidCallbackDelegate<in T1, in T2, in T3, in T4, in T5, in T6, in T7, in T8>(T1 val1, T2 val2, T3 val3, T4 val4, T5 val5, T6 val6, T7 val7, T8 val8);
    #endregion

    #region AndroidHandlerProxies
    /// <summary>
    /// Этот делегат должен использоваться для обработчиков возвращающих пустой результат и не имто аргументов,
    /// но при этом у него может быть определен отправитель.
    /// </summary>
    public delegate void AndroidHandlerDelegate<TAttachment>(AndroidHandlerProxy<TAttachment> proxy);
    /// <summary>
    /// These type parameters carry no in modifier, so a handler must match the proxy's argument and
    /// attachment types exactly.
    /// </summary>
    public delegate void AndroidHandlerDelegate<T1, TAttachment>(AndroidHandlerProxy<T1, TAttachment> proxy, T1 val1);
    public delegate void AndroidHandlerDelegate<T1, T2, TAttachment>(AndroidHandlerProxy<T1, T2, TAttachment> proxy, T1 val1, T2 val2);
    public delegate void AndroidHandlerDelegate<T1, T2, T3, TAttachment>(AndroidHandlerProxy<T1, T2, T3, TAttachment> proxy, T1 val1, T2 val2, T3 val3);
    public delegate void AndroidHandlerDelegate<T1, T2, T3, T4, TAttachment>(AndroidHandlerProxy<T1, T2, T3, T4, TAttachment> proxy, T1 val1, T2 val2, T3 val3, T4 val4);
    public delegate void AndroidHandlerDelegate<T1, T2, T3, T4, T5, TAttachment>(AndroidHandlerProxy<T1, T2, T3, T4, T5, TAttachment> proxy, T1 val1, T2 val2, T3 val3, T4 val4, T5 val5);
    public delegate void AndroidHandlerDelegate<T1, T2, T3, T4, T5, T6, TAttachment>(AndroidHandlerProxy<T1, T2, T3, T4, T5, T6, TAttachment> proxy, T1 val1, T2 val2, T3 val3, T4 val4, T5 val5, T6 val6);
    /// <summary>
    /// Seven values is the largest handler arity, one fewer than the callback family, because the
    /// proxy takes the first position.
    /// </summary>
    public delegate void AndroidHandlerDelegate<T1, T2, T3, T4, T5, T6, T7, TAttachment>(AndroidHandlerProxy<T1, T2, T3, T4, T5, T6, T7, TAttachment> proxy, T1 val1, T2 val2, T3 val3, T4 val4, T5 val5, T6 val6, T7 val7);
    #endregion
}
