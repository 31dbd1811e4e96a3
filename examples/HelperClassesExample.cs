using System;
using System.Threading;
using HelperClasses.DataClasses;
using HelperClasses.FunctionalClasses;

namespace Examples
{
    /// <summary>009 HelperClasses: two's complement, a bit range, a paced action thread.</summary>
    public static class HelperClassesExample
    {
        public static void Run(string[] args)
        {
            Console.WriteLine("-5 as 16-bit two's complement: 0x{0:X4}", TwosComplementEncoding.EncodeToTwosComplement((short)-5));
            Console.WriteLine("0x3FF as a signed 10-bit value: {0}", TwosComplementEncoding.DecodeFromTwosComplement(0x3FFu, 10));
            var range = new RangeInclusive(4, 7);
            Console.WriteLine("bits 4..7: mask 0x{0:X8}, length {1}", range.Mask, range.Length);

            var thread = new SequentialActionExecutionThread(3, 50);
            thread.Start();
            for (int i = 0; i < 5; i++)
            {
                int n = i;
                Console.WriteLine("enqueue {0}: {1}", n, thread.Enqueue(() => Console.WriteLine("  ran action {0}", n)));
            }
            Thread.Sleep(400);
            thread.Stop(true);
        }
    }
}
