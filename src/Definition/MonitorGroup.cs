namespace StepDriver.Definition
{
    /// <summary>
    /// 监控量寄存器组
    /// </summary>
    enum MonitorGroup
    {
        /// <summary>
        /// 监控量寄存器组0
        /// </summary>
        U0,
        /// <summary>
        /// 监控量寄存器组1
        /// </summary>
        U1,
        /// <summary>
        /// 监控量寄存器组2
        /// </summary>
        U2,
        /// <summary>
        /// 监控量寄存器组3
        /// </summary>
        U3
    }
}
