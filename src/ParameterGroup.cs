namespace StepDriver
{
    /// <summary>
    /// 参数组，名称与参数序号的前缀相同（P0-xx ... P9-xx），All 为全部 P 组参数
    /// </summary>
    internal enum ParameterGroup
    {
        P0, P1, P2, P3, P4, P5, P6, P7, P8, P9, All
    }
}
