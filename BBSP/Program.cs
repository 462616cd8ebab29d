/*
 * Starts BBSP: Main runs FilterBBSP.Filtra on a single-threaded apartment thread.
 */
using System;

namespace BBSP
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            FilterBBSP.Filtra();
        }
    }
}
