/*
 * Value type pairing a sequenza string with two integer bounds.
 */
namespace BBSP
{
    public struct Blocchi
    {
        public string sequenza;
        public int inizio;
        public int fine;
    }
}
