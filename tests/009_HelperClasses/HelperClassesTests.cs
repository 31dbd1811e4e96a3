using System;
using System.Collections.Concurrent;
using System.Threading;
using HelperClasses.DataClasses;
using HelperClasses.FunctionalClasses;
using Xunit;

namespace Tests.HelperClassesTests
{
    public class TwosComplementEncodingTests
    {
        [Fact]
        public void EncodesAndDecodesEachWidth()
        {
            Assert.Equal(0xFB, TwosComplementEncoding.EncodeToTwosComplement((sbyte)-5));
            Assert.Equal(0xFFFB, TwosComplementEncoding.EncodeToTwosComplement((short)-5));
            Assert.Equal(0xFFFFFFFBu, TwosComplementEncoding.EncodeToTwosComplement(-5));
            Assert.Equal(-5, TwosComplementEncoding.DecodeFromTwosComplement((byte)0xFB));
            Assert.Equal(-5, TwosComplementEncoding.DecodeFromTwosComplement((ushort)0xFFFB));
            Assert.Equal(-5, TwosComplementEncoding.DecodeFromTwosComplement(0xFFFFFFFBu));
            Assert.Equal(100, TwosComplementEncoding.DecodeFromTwosComplement((byte)100));
        }

        [Fact]
        public void DecodesNarrowFieldsWithSignExtension()
        {
            Assert.Equal(-1, TwosComplementEncoding.DecodeFromTwosComplement(0x3FFu, 10));
            Assert.Equal(0x1FF, TwosComplementEncoding.DecodeFromTwosComplement(0xFFFFF1FFu, 10));
            Assert.Throws<ArgumentOutOfRangeException>(() => TwosComplementEncoding.DecodeFromTwosComplement(1u, 33));
        }
    }

    public class RangeInclusiveTests
    {
        [Fact]
        public void MaskLengthAndMembership()
        {
            var range = new RangeInclusive(4, 7);
            Assert.Equal(0xF0u, range.Mask);
            Assert.Equal(4u, range.Length);
            Assert.True(range.WithinRange(7u));
            Assert.False(range.WithinRange(8));
            Assert.Equal(0xFFFFFFFFu, new RangeInclusive(0, 32u).Mask);
            Assert.Throws<ArgumentException>(() => new RangeInclusive(5, 4));
        }
    }

    public class SequentialActionExecutionThreadTests
    {
        [Fact]
        public void RunsQueuedActionsInOrderAndRefusesPastTheLimit()
        {
            var ran = new ConcurrentQueue<int>();
            var thread = new SequentialActionExecutionThread(2, 1);
            Assert.True(thread.Enqueue(() => ran.Enqueue(1)));
            Assert.True(thread.Enqueue(() => ran.Enqueue(2)));
            Assert.False(thread.Enqueue(() => ran.Enqueue(3)));
            thread.Start();
            for (int i = 0; i < 200 && ran.Count < 2; i++) Thread.Sleep(10);
            Assert.False(thread.Flush());
            thread.Stop(true);
            Assert.Equal(new[] { 1, 2 }, ran.ToArray());
            Assert.True(thread.Flush());
        }
    }
}
