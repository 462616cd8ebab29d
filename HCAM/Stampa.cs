/*
 * Rebuilds one MySQL table per protein and fills it with one row per residue. The three steps run
 * in order: drop any table with the given name, create it again with fixed columns, then insert
 * each character of the protein string with its three prediction values. Strand, helix and loop
 * values are added only for positions offset by two. Each step opens its own connection from the
 * configured connection string, and open failures are printed and rethrown.
 */
using MySql.Data.MySqlClient;
using System;

namespace HCAM
{
    class Stampa
    {
        /// <summary>
        /// Puts the name in backticks and doubles any inner backtick so it stays one quoted
        /// identifier, e.g. a`b becomes `a``b`; null is treated as empty.
        /// </summary>
        private static string NomeTabella(string nome) {
            return "`" + (nome ?? string.Empty).Replace("`", "``") + "`";
        }

        /// <summary>
        /// Null becomes an empty string, so the Not Null prediction columns never get a null
        /// parameter.
        /// </summary>
        private static string Valore(string valore) {
            return valore ?? string.Empty;
        }

        /// <summary>
        /// Predic, Predic2 and Predic3 need at least proteina.Length entries. Strand and Helix need
        /// at least as many entries as Loop, since all three are read at i - 2.
        /// </summary>
        public static void DataBase(string nome, string proteina,string[] Strand, string[] Helix, string[] Loop,
            string[] Predic, string[] Predic2, string[] Predic3) {
            string tabella = NomeTabella(nome);
            using MySqlConnection connection1 = new MySqlConnection(Properties.Settings.Default.PredizioniConnectionString);
            try {
                connection1.Open();
            } catch {
                Console.WriteLine("Nessuna");
                throw;
            }
            MySqlCommand cmd = connection1.CreateCommand();
            // Dropping first lets the CREATE below succeed when the same name is written again.
            cmd.CommandText = "DROP TABLE IF EXISTS " + tabella;
            cmd.ExecuteNonQuery();
            connection1.Close();


            using MySqlConnection connection = new MySqlConnection(Properties.Settings.Default.PredizioniConnectionString);
            try
            {
                connection.Open();
            }
            catch
            {
                Console.WriteLine("Nessuna");
                throw;
            }
            MySqlCommand cref = connection.CreateCommand();
            // Amino holds the single residue character; the structure columns may stay null for
            // rows outside the offset range.
            cref.CommandText = "CREATE TABLE " + tabella + " (Indice int Not Null,Amino varchar(1) Not Null,"+
                "Strand varchar(1),Helix varchar(1),Loops varchar(1),Prediz_T varchar(10) Not Null,"+
                "Prediz_TC varchar(10) Not Null,Prediz_TCP varchar(10) Not Null)";

            try
            {
                cref.ExecuteNonQuery();
                Console.WriteLine("Scrivo nuova tabella");
            }
            catch (Exception z)
            {
                Console.WriteLine(z.Message);
                throw;
            }

            connection.Close();

            using MySqlConnection conne = new MySqlConnection(Properties.Settings.Default.PredizioniConnectionString);
            try {
                conne.Open();
            } catch (Exception e) {
                Console.WriteLine(e.Message);
                throw;
            }
            MySqlCommand can;
            can = conne.CreateCommand();
            
            for (int i = 0; i < proteina.Length; i++) {
                // The same command object is reused for every row, so old parameters must be
                // removed before the next AddWithValue calls.
                can.Parameters.Clear();
                // For example, with 10 residues and 6 loop values, rows 0, 1, 8 and 9 get no
                // structure values, while rows 2 to 7 take entries 0 to 5.
                if (i < 2 || i > Loop.Length + 1) {
                    can.CommandText = "INSERT INTO " + tabella 
                        + " (Indice,Amino,Prediz_T,Prediz_TC,Prediz_TCP) Values(@Indice,@Amino,@Prediz_T,@Prediz_TC,@Prediz_TCP)";
                    can.Parameters.AddWithValue("@Indice", i);
                    can.Parameters.AddWithValue("@Amino", proteina[i].ToString());
                    can.Parameters.AddWithValue("@Prediz_T", Valore(Predic[i]));
                    can.Parameters.AddWithValue("@Prediz_TC", Valore(Predic2[i]));
                    can.Parameters.AddWithValue("@Prediz_TCP", Valore(Predic3[i]));
                    can.ExecuteNonQuery();
                }
                else {
                    can.CommandText = "INSERT INTO " + tabella 
                        + " (Indice,Amino,Strand,Helix,Loops,Prediz_T,Prediz_TC,Prediz_TCP) Values(@Indice,@Amino,"
                        + "@Strand,@Helix,@Loops,@Prediz_T,@Prediz_TC,@Prediz_TCP)";
                    can.Parameters.AddWithValue("@Indice", i);
                    can.Parameters.AddWithValue("@Amino", proteina[i].ToString());
                    can.Parameters.AddWithValue("@Strand", Valore(Strand[i - 2]));
                    can.Parameters.AddWithValue("@Helix", Valore(Helix[i - 2]));
                    can.Parameters.AddWithValue("@Loops", Valore(Loop[i - 2]));
                    can.Parameters.AddWithValue("@Prediz_T", Valore(Predic[i]));
                    can.Parameters.AddWithValue("@Prediz_TC", Valore(Predic2[i]));
                    can.Parameters.AddWithValue("@Prediz_TCP", Valore(Predic3[i]));
                    can.ExecuteNonQuery();
                }
            }
            conne.Close();
            Console.WriteLine("Tabella scritta");
        }
    }
}
