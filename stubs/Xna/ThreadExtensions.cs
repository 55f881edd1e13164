// Stands in for Thread.SetProcessorAffinity of XNA 4.0's Xbox 360 framework, a hint that pins a
// thread to a console hardware thread. The desktop has no such hint, so it does nothing.
namespace System.Threading
{
    public static class ThreadExtensions
    {
        public static void SetProcessorAffinity(this Thread thread, int[] processorNumbers)
        {
        }
    }
}
