namespace StepDriver.Definition
{
    enum ErrCode
    {
        Success = 0,             /* 成功 */
        IllegalFunction,      /* 非法功能 */
        IllegalAddress,       /* 非法地址 */
        IllegalData,          /* 非法数据 */
        SlaveDeviceFailure,   /* 从机设备故障 */
        Acknowlege,           /* 确认 */
        SlaveDeviceBusy,      /* 从机设备忙 */
        TimeOut,              /* 超时错误 */
        MemoryParityError,    /* 存储奇偶性差错 */
        /// <summary>
        /// Value nine is skipped here, so GatewayPathUnavailable is ten and the two codes after it
        /// follow as eleven and twelve.
        /// </summary>
        GatewayPathUnavailable = 10,/* 不可用网关路径 */
        GatewayTargetDeviceFailedToRespond,/* 网关目标装置响应失败 */
        /// <summary>
        /// UnConnect through CommErr continue the numbering after the gateway codes, thirteen to
        /// eighteen.
        /// </summary>
        UnConnect,            /* 未连接MCU */
        SuccessConnected,     /* 成功连接MCU */
        CrcError,             /* Crc错误 */
        SendDataErr,          /* 发送数据错误 */
        RevcDataErr,          /* 接受数据错误 */
        CommErr               /*通讯异常*/
    };
}
