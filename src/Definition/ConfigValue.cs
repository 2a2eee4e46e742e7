namespace StepDriver.Definition
{
    /// <summary>
    /// 参数有两个固定值的枚举定义
    /// </summary>
    enum ConfigValue
    {
        /// <summary>
        /// 默认值为1，基本所有参数都作为默认值
        /// </summary>
        Default_1 = 1,

        /// <summary>
        /// 加速度限制为默认值
        /// </summary>
        Default_0 = 0
    }
}
