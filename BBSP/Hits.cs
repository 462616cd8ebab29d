/*
 * Value type holding hit data and two double scores.
 */
namespace BBSP
{
public struct  Hits{
    public int inizio;
    public string sequenza;
    public int IdCL;
    public string PDB;
    public int InizioCL;
    public int lung;
    public double ScoreHCAM;
    public double Score;
    /// <summary>
    /// Copies of the struct share this list.
    /// </summary>
    public System.Collections.ArrayList ID_seq;
}
}
