namespace StepDriver
{
    /// <summary>
    /// 三个参数的匿名方法定义
    /// </summary>
    /// <typeparam name="T1">参数1的类型</typeparam>
    /// <typeparam name="T2">参数2的类型</typeparam>
    /// <typeparam name="T3">参数3的类型</typeparam>
    /// <typeparam name="TResult">返回值的类型</typeparam>
    public delegate TResult Func<T1, T2, T3, TResult>(T1 arg1, T2 arg2, T3 arg3);
}
