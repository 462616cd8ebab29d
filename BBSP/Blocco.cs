/*
 * Value type grouping a sequenza with two integer pairs, a classe string and ID.
 */
namespace BBSP
{
    public struct Blocco
    {
        public string sequenza;
        public int inizio_sequenza;
        public int fine_sequenza;
        public string classe;
        public int lunghezzaCL;
        public int ID;
        public int inizio_pred;
        public int fine_pred;
    }
}
