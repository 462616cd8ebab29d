using System;

namespace BBSP
{
    static class Program
    {
        //Codice della proteina: lo stesso di FilterBBSP.proteina
        public static string Proteina
        {
            get { return FilterBBSP.proteina; }
        }

        [STAThread]
        static void Main()
        {
            FilterBBSP.Filtra();
        }
    }
}
