/*
 * Value type pairing an integer posizione with four string fields.
 */
namespace BBSP
{
    public struct MolMol
    {
        public int posizione;
        public string codice;
        public string PHI;
        public string PSI;
        public string OMEGA;
    }
}
