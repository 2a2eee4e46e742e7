namespace StepDriver.Definition
{
    /// <summary>
    /// 采样数据类型
    /// </summary>
    enum SampleDataType
    {
        /// <summary>
        /// Values are implicit and count from zero, so reordering changes what each stored number
        /// means.
        /// </summary>
        FLOAT,      //单精度浮点数
        INT32,      //32位带符号的长整数
        UINT32,     //32位不带符号的长整数
        DOUBLE,     //双精度浮点数
        INT64,      //64位带符号的长整数
        UINT64,     //64位不带符号的长整数
        IQ16,       //15位小数
        IQ24,       //23位小数
        IQ20        //19位小数
    }
}
