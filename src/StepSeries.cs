/*
 * Internal enum of seven series names, valued zero through six in declaration order.
 */
namespace StepDriver
{
    internal enum StepSeries
    {
        DP3L, DP3L1, DP3F, DP3F1, DP3C, DP3C1, DP3CL1
    }
}
