/*
 * Five states valued zero to four; DONE and SAMPLING's explicit values continue the implicit
 * sequence.
 */
namespace StepDriver.WaveformCurve
{
    /// <summary>
    /// 驱动器示波器状态
    /// </summary>
    enum SampleStat
    {
        OFF,
        RESET,
        WAITRIG,
        DONE = 0x03,
        SAMPLING = 0x04
    }
}
