using System;
using System.Collections.Generic;
using System.Linq;
using StepDriver.WaveformCurve.CurveAcquisition;
using Xunit;

namespace StepDriver.Tests
{
    public class CurveTests
    {
        [Fact]
        public void SampledBytesSplitBackIntoTheChannelValues()
        {
            // Samples interleaved in channel order, 4 bytes each, as the registers at 0x4000 hold them.
            var floats = new[] { 1.5f, -2.25f, 100f };
            var ints = new[] { 7, -300, 65536 };
            var bytes = Enumerable.Range(0, 3).SelectMany(n => BitConverter.GetBytes(floats[n]).Concat(BitConverter.GetBytes(ints[n]))).ToArray();
            var registers = Enumerable.Range(0, bytes.Length / 2).Select(i => (ushort)(bytes[2 * i] | bytes[2 * i + 1] << 8)).ToArray();

            var split = CurveInterface.SplitSamples(Utility.ShortArrayToByteArray(registers), new List<short> { 0x0123, 0x1008 });
            Assert.Equal(floats.Select(f => (double)f), split[0]);
            Assert.Equal(ints.Select(i => (double)i), split[1]);
        }
    }
}
