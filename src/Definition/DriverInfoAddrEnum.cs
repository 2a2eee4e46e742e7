namespace StepDriver.Definition
{
    /// <summary>
    /// 驱动器属性参数列表
    /// </summary>
    enum DriverInfoAddrEnum
    {
        /// <summary>
        /// 驱动器型号
        /// </summary>
        Type = 0x1201,  //2带符号整形

        /// <summary>
        /// 驱动器软件版本
        /// </summary>
        SoftVer = 0x1207,  //2带符号整形

        /// <summary>
        /// 清除参数列表
        /// </summary>
        Cleared = 0x2000,
        /// <summary>
        /// 恢复出厂设置
        /// </summary>
        RestoreFactory = 0x2001
    }
}
