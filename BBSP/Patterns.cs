/*
 * Labels positions of the numeric profile idro by matching it against rows of pattern tables read
 * over MySQL, and writes one label per position into sequenza. Each of Strand, Helix and Loop
 * opens its own connection from PatternConnectionString and loads each table of one family
 * (S0–S56, H0–H57 or L0–L41) into parallel arrays. For each row whose type column is 1, it scans
 * idro and writes the row's trimmed amino text into any cell of a per-table match grid that still
 * reads "TT". It then resets sequenza to "O" and labels each run of three positions whose cells
 * read consecutive S-numbers. The methods share no state, and each rewrites the first idro.Length
 * entries of sequenza, so only the last call's labels remain.
 */
using System;
using MySql.Data.MySqlClient;

namespace BBSP
{
    /// <summary>
    /// Static methods only; nothing is kept between calls, and every call reads its pattern tables
    /// from the database again.
    /// </summary>
    class Patterns
    {
        public static void Strand(double[] idro, string[] sequenza)
        {
            // One row per S table and one column per idro position. "TT" marks a cell no pattern
            // row has claimed yet; only such cells are written, so the first row to match a
            // position keeps it.
            string[,] match = new string[57, idro.Length];
            MySqlConnection connection = new MySqlConnection();
            // Each call builds its own connection from the pattern database setting rather than
            // sharing one with the other methods.
            connection.ConnectionString = Properties.Settings.Default.PatternConnectionString;
            try
            {
                // If the connection fails to open, the message is printed and the exception is
                // rethrown, so the caller sees the failure and no match or sequenza entry is
                // touched.
                connection.Open();
                Console.WriteLine("Connessione a Pattern");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }

            MySqlCommand cmd;
            //parte per la ricerca dei pattern
            int count;
            /*diagonali massimo*/
            int diag = 0;
            int j;
            // i is reused: first as the row counter that sizes the arrays, then as the fill index,
            // and at the end as the S-number in the run search.
            int i;
            #region match initialization
            for (j = 0; j < 57; j++)
            {
                for (i = 0; i < idro.Length; i++)///deve cominciare da 1 fare un controllo in fase di guessing..
                {
                    match[j, i] = "TT";///inizializzo tutto a TT
                }
            }
            #endregion
            
            Console.WriteLine("Computation Pattern for Strand");
            //tutto lo scorrimento tra matrice, dataset e pattern va fatto alla fine
            cmd = connection.CreateCommand();
            // Table names are built by appending count to "S", so tables S0 through S56 are read
            // in that order, and row count of match becomes the table index.
            for (count = 0; count < 57; count++)
            {
                string query = "SELECT * FROM S"+count;
                cmd.CommandText = query;
                // This first pass only counts rows so the four arrays can be sized exactly. The
                // reader is closed before the same command runs again, because a MySQL connection
                // allows one open reader at a time.
                MySqlDataReader rd = cmd.ExecuteReader();
                i = 0;

                while (rd.Read())
                {
                    i = i + 1;
                }
                rd.Close();
                MySqlDataReader reader = cmd.ExecuteReader();

                double[] fi, psi;
                string[] amino;
                int[] type;
                // fi, psi, amino and type are parallel: index n holds the fields of the n-th row
                // returned by the second query.
                fi = new double[i];
                psi = new double[i];
                amino = new string[i];
                type = new int[i];
                i = 0;
                while (reader.Read())
                {
                    // Columns are read by position, so each table must list type, fi, psi and
                    // amino text as its first four columns in that order.
                    type[i] = Convert.ToInt16(reader[0]);
                    fi[i] = Convert.ToDouble(reader[1]);
                    psi[i] = Convert.ToDouble(reader[2]);
                    amino[i] = Convert.ToString(reader[3]);
                    i = i + 1;
                }
                reader.Close();

                // Rows are visited in the order the query returns them. That order matters twice:
                // neighbouring rows d-1 and d+1 supply the pattern's steps, and an earlier row
                // claims a cell before a later one can.
                for (int diaghedral = 0; diaghedral < fi.Length; diaghedral++)
                {
                    // Only rows with type 1 are tested against idro, but rows of any type still
                    // serve as the d-1 and d+1 neighbours in the step comparisons.
                    if (type[diaghedral] == 1)///guardo solo quando il type vale i 
                    {
                        // Runs from the second to the next-to-last position so that one_dihedral-1
                        // and one_dihedral+1 stay in range; the first and last positions never
                        // receive a match here, and an idro shorter than three elements gives no
                        // matches at all.
                        for (int one_dihedral = 1; one_dihedral < idro.Length - 1; one_dihedral++)
                        {
                            diag++;
                            //il confronto lo devo far solo se fi[diaghedral+1] e psi[diaghedral+1] sono diverse da fi[diaghedral] e psi[diaghedral]!!!
                            //allora...dato che nel csv sono i pattern di backbone_dihedral_dij..devo fare i vari tipi di pattern in modo
                            //tale da considerare gli stessi casi della stringa
                            //il controllo su type=0 credo che sia superfluo in quanto le diagonali con prob 0 saranno minori di quelle 
                            //con probabilità maggiore..devo comunque fargliele fare
                            if (psi[diaghedral] - fi[diaghedral - 1] > 0)//negativo
                            {
                                // The position's value must lie in the closed range fi[d]..psi[d].
                                // Example: fi[d]=0.35, psi[d]=0.5 accepts idro=0.4 but not 0.55;
                                // if fi[d] exceeds psi[d] nothing is accepted.
                                if (fi[diaghedral] <= idro[one_dihedral] && idro[one_dihedral] <= psi[diaghedral])
                                {
                                    // Pattern step into this row, psi[d]-fi[d-1], is positive
                                    // here, so the profile's step from the previous position may
                                    // rise no more than it. Example: fi[d-1]=0.2, psi[d]=0.5 gives
                                    // 0.3; idro going 0.3 to 0.4 steps 0.1 and passes.
                                    if (idro[one_dihedral] - idro[one_dihedral - 1] <= psi[diaghedral] - fi[diaghedral - 1])//negativo
                                    {
                                        //entrambi minori del pattern e del documento
                                        if (psi[diaghedral + 1] - fi[diaghedral] > 0)//negativo
                                        {
                                            /*allora in caso un punto sia successivo del primo ad esempio, devo prendere
                                             * in considerazione anche quello per valutare il trend al fine di scoprire 
                                             * se migliore del primo o del successivo*/
                                            if (idro[one_dihedral + 1] - idro[one_dihedral] <= psi[diaghedral + 1] - fi[diaghedral]) //negativo
                                                if (idro[one_dihedral + 1] - idro[one_dihedral] >= 0 || match[count, one_dihedral - 1] == amino[diaghedral - 1].Trim())
                                                {
                                                    // Outgoing step psi[d+1]-fi[d] is checked first;
                                                    // when it is positive, the profile's next step must
                                                    // not exceed it and must be zero or more, unless the
                                                    // previous cell already holds row d-1's amino text,
                                                    // which lets a chain of consecutive rows continue.
                                                    if (match[count, one_dihedral] == "TT")
                                                    {
                                                        // Trimmed so that later comparisons with
                                                        // amino[d-1].Trim() and with the "S"+number labels
                                                        // are not spoiled by surrounding spaces.
                                                        match[count, one_dihedral] = amino[diaghedral].Trim();
                                                    }
                                                }
                                        }
                                        else
                                        {
                                            // Outgoing pattern step is zero or negative, so the
                                            // test is mirrored: the profile's next step must be at
                                            // least that step and must be zero or less, unless the
                                            // previous cell already holds row d-1's amino text.
                                            // Example: pattern step -0.2 accepts a profile step of
                                            // -0.1 but not -0.3.
                                            if (idro[one_dihedral + 1] - idro[one_dihedral] >= psi[diaghedral + 1] - fi[diaghedral])//negativo
                                                if (idro[one_dihedral + 1] - idro[one_dihedral] <= 0 || match[count, one_dihedral - 1] == amino[diaghedral - 1].Trim())
                                                {
                                                    // Same first-writer rule: a cell claimed by an
                                                    // earlier row of this table is left as it is.
                                                    if (match[count, one_dihedral] == "TT")
                                                    {
                                                        match[count, one_dihedral] = amino[diaghedral].Trim();
                                                    }
                                                }
                                        }
                                    }
                                }
                            }
                            else//positivo
                            {
                                // Incoming pattern step psi[d]-fi[d-1] is zero or negative here;
                                // the range test on the current value is the same as in the other
                                // branch.
                                if (fi[diaghedral] <= idro[one_dihedral] && idro[one_dihedral] <= psi[diaghedral])
                                {
                                    // Profile's incoming step must be at least the pattern's, so
                                    // it may fall no further than the pattern does. Example:
                                    // pattern step -0.3 accepts a profile step of -0.1 and rejects
                                    // -0.4.
                                    if (idro[one_dihedral] - idro[one_dihedral - 1] >= psi[diaghedral] - fi[diaghedral - 1])//positivo
                                    {
                                        if (psi[diaghedral + 1] - fi[diaghedral] > 0)//negativo
                                        {
                                            // Outgoing step is tested exactly as in the rising
                                            // branch: the sign of psi[d+1]-fi[d] picks the
                                            // direction, independently of the incoming step.
                                            if (idro[one_dihedral + 1] - idro[one_dihedral] <= psi[diaghedral + 1] - fi[diaghedral]) //negativo
                                                if (idro[one_dihedral + 1] - idro[one_dihedral] >= 0 || match[count, one_dihedral - 1] == amino[diaghedral - 1].Trim())
                                                {
                                                    if (match[count, one_dihedral] == "TT")
                                                    {
                                                        match[count, one_dihedral] = amino[diaghedral].Trim();
                                                    }
                                                }
                                        }
                                        else
                                        {
                                            // Mirrored outgoing test for a non-positive next
                                            // pattern step, as in the rising branch above.
                                            if (idro[one_dihedral + 1] - idro[one_dihedral] >= psi[diaghedral + 1] - fi[diaghedral])//negativo
                                                if (idro[one_dihedral + 1] - idro[one_dihedral] <= 0 || match[count, one_dihedral - 1] == amino[diaghedral - 1].Trim())
                                                {
                                                    if (match[count, one_dihedral] == "TT")
                                                    {
                                                        match[count, one_dihedral] = amino[diaghedral].Trim();
                                                    }
                                                }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Every position up to idro.Length is reset to "O" before runs are marked, so sequenza
            // must be at least as long as idro; entries beyond that length are left untouched.
            for (count = 0; count < idro.Length; count++)
            {
                sequenza[count] = "O";
            }
            for(count=0;count<57;count++)
            {
                // j skips the first and last positions so j-1 and j+1 are in range for the
                // three-cell window.
                for (j = 1; j < idro.Length - 1; j++)
                {
                    // i from 1 to 11 means a window must read S(i-1), S(i), S(i+1), so only labels
                    // S0 to S12 can form a run. Example: cells "S3","S4","S5" at j-1, j, j+1 match
                    // with i=4.
                    for (i = 1; i < 12; i++)
                    {
                        ///dal secondo al penultimo
                        if (match[count, j] == "S" + i && match[count, j-1] == "S" + (i - 1) && match[count, j + 1] == "S" + (i + 1))
                        {
                            // All three positions of the window are marked. Windows from every
                            // table and overlapping windows add up, and nothing sets a position
                            // back to "O" once marked.
                            sequenza[j - 1] = "S";
                            sequenza[j] = "S";
                            sequenza[j + 1] = "S";
                        }
                    }
                }
            }

            // Closed only on normal completion; an exception from a query or conversion leaves
            // this method before reaching this line.
            connection.Close();
        }
        ///////////////////////////////////////////////Helix
        public static void Helix(double[] idro, string[] sequenza)
        {
            // Same procedure as Strand, but with one match row for each of the 58 H tables.
            string[,] match = new string[58, idro.Length];
            MySqlConnection connection = new MySqlConnection();
            connection.ConnectionString = Properties.Settings.Default.PatternConnectionString;
            try
            {
                // On failure the message is printed and the exception rethrown before any match or
                // sequenza entry is touched.
                connection.Open();
                Console.WriteLine("Connessione a Pattern");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }

            MySqlCommand cmd;
            //parte per la ricerca dei pattern
            int count;
            /*diagonali massimo*/
            int diag = 0;
            int j;
            int i;
            #region match initialization
            for (j = 0; j < 58; j++)
            {
                for (i = 0; i < idro.Length; i++)///deve cominciare da 1 fare un controllo in fase di guessing..
                {
                    match[j, i] = "TT";///inizializzo tutto a TT
                }
            }
            #endregion

            Console.WriteLine("Computation Pattern for Helix");
            //tutto lo scorrimento tra matrice, dataset e pattern va fatto alla fine
            cmd = connection.CreateCommand();
            // Reads tables H0 through H57; names are built by appending count to "H".
            for (count = 0; count < 58; count++)
            {
                string query = "SELECT * FROM H" + count;
                cmd.CommandText = query;
                // Counting pass used to size the arrays; closed before the command runs again,
                // since the connection allows one open reader.
                MySqlDataReader rd = cmd.ExecuteReader();
                i = 0;

                while (rd.Read())
                {
                    i = i + 1;
                }
                rd.Close();
                MySqlDataReader reader = cmd.ExecuteReader();

                double[] fi, psi;
                string[] amino;
                int[] type;
                fi = new double[i];
                psi = new double[i];
                amino = new string[i];
                type = new int[i];
                i = 0;
                while (reader.Read())
                {
                    // Same positional column layout as the S tables: type, fi, psi, amino text.
                    type[i] = Convert.ToInt16(reader[0]);
                    fi[i] = Convert.ToDouble(reader[1]);
                    psi[i] = Convert.ToDouble(reader[2]);
                    amino[i] = Convert.ToString(reader[3]);
                    i = i + 1;
                }
                reader.Close();

                for (int diaghedral = 0; diaghedral < fi.Length; diaghedral++)
                {
                    if (type[diaghedral] == 1)///guardo solo quando il type vale i 
                    {
                        // Same scan as in Strand: interior positions only, so first and last
                        // positions are never matched.
                        for (int one_dihedral = 1; one_dihedral < idro.Length - 1; one_dihedral++)
                        {
                            diag++;
                            //il confronto lo devo far solo se fi[diaghedral+1] e psi[diaghedral+1] sono diverse da fi[diaghedral] e psi[diaghedral]!!!
                            //allora...dato che nel csv sono i pattern di backbone_dihedral_dij..devo fare i vari tipi di pattern in modo
                            //tale da considerare gli stessi casi della stringa
                            //il controllo su type=0 credo che sia superfluo in quanto le diagonali con prob 0 saranno minori di quelle 
                            //con probabilità maggiore..devo comunque fargliele fare
                            if (psi[diaghedral] - fi[diaghedral - 1] > 0)//negativo
                            {
                                // Rising incoming pattern step; the range test and step tests
                                // match those in Strand line for line.
                                if (fi[diaghedral] <= idro[one_dihedral] && idro[one_dihedral] <= psi[diaghedral])
                                {
                                    if (idro[one_dihedral] - idro[one_dihedral - 1] <= psi[diaghedral] - fi[diaghedral - 1])//negativo
                                    {
                                        //entrambi minori del pattern e del documento
                                        if (psi[diaghedral + 1] - fi[diaghedral] > 0)//negativo
                                        {
                                            /*allora in caso un punto sia successivo del primo ad esempio, devo prendere
                                             * in considerazione anche quello per valutare il trend al fine di scoprire 
                                             * se migliore del primo o del successivo*/
                                            if (idro[one_dihedral + 1] - idro[one_dihedral] <= psi[diaghedral + 1] - fi[diaghedral]) //negativo
                                                if (idro[one_dihedral + 1] - idro[one_dihedral] >= 0 || match[count, one_dihedral - 1] == amino[diaghedral - 1].Trim())
                                                {
                                                    if (match[count, one_dihedral] == "TT")
                                                    {
                                                        // First row to satisfy the tests claims the cell;
                                                        // later rows of the same table cannot overwrite it.
                                                        match[count, one_dihedral] = amino[diaghedral].Trim();
                                                    }
                                                }
                                        }
                                        else
                                        {
                                            if (idro[one_dihedral + 1] - idro[one_dihedral] >= psi[diaghedral + 1] - fi[diaghedral])//negativo
                                                if (idro[one_dihedral + 1] - idro[one_dihedral] <= 0 || match[count, one_dihedral - 1] == amino[diaghedral - 1].Trim())
                                                {
                                                    if (match[count, one_dihedral] == "TT")
                                                    {
                                                        match[count, one_dihedral] = amino[diaghedral].Trim();
                                                    }
                                                }
                                        }
                                    }
                                }
                            }
                            else//positivo
                            {
                                // Falling or flat incoming pattern step; mirrored comparison as in
                                // Strand.
                                if (fi[diaghedral] <= idro[one_dihedral] && idro[one_dihedral] <= psi[diaghedral])
                                {
                                    if (idro[one_dihedral] - idro[one_dihedral - 1] >= psi[diaghedral] - fi[diaghedral - 1])//positivo
                                    {
                                        if (psi[diaghedral + 1] - fi[diaghedral] > 0)//negativo
                                        {
                                            if (idro[one_dihedral + 1] - idro[one_dihedral] <= psi[diaghedral + 1] - fi[diaghedral]) //negativo
                                                if (idro[one_dihedral + 1] - idro[one_dihedral] >= 0 || match[count, one_dihedral - 1] == amino[diaghedral - 1].Trim())
                                                {
                                                    if (match[count, one_dihedral] == "TT")
                                                    {
                                                        match[count, one_dihedral] = amino[diaghedral].Trim();
                                                    }
                                                }
                                        }
                                        else
                                        {
                                            if (idro[one_dihedral + 1] - idro[one_dihedral] >= psi[diaghedral + 1] - fi[diaghedral])//negativo
                                                if (idro[one_dihedral + 1] - idro[one_dihedral] <= 0 || match[count, one_dihedral - 1] == amino[diaghedral - 1].Trim())
                                                {
                                                    if (match[count, one_dihedral] == "TT")
                                                    {
                                                        match[count, one_dihedral] = amino[diaghedral].Trim();
                                                    }
                                                }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Resets the first idro.Length entries to "O", discarding any labels a previous call
            // left there.
            for (count = 0; count < idro.Length; count++)
            {
                sequenza[count] = "O";
            }
            for (count = 0; count < 58; count++)
            {
                for (j = 1; j < idro.Length - 1; j++)
                {
                    // i from 1 to 19, so runs are recognised among labels S0 to S20. Example:
                    // "S10","S11","S12" matches with i=11.
                    for (i = 1; i < 20; i++)
                    {
                        ///dal secondo al penultimo

                        if (match[count, j] == "S" + i && match[count, j-1] == "S" + (i - 1) && match[count, j + 1] == "S" + (i + 1))
                        {
                            // Window positions become "H"; as in Strand, marks from different
                            // tables and overlapping windows accumulate.
                            sequenza[j-1] = "H";
                            sequenza[j] = "H";
                            sequenza[j+1] = "H";
                        }
                    }
                }
            }
            // Reached only when every query and conversion succeeded.
            connection.Close();
        }
        ///////////////////////////////////////////////////Loop
        public static void Loop(double[] idro, string[] sequenza)
        {///con i loop la precisione è molto bassa..
            // Same grid and "TT" rule as the other methods, with one row for each of the 42 L
            // tables.
            string[,] match = new string[42, idro.Length];
            MySqlConnection connection = new MySqlConnection();
            connection.ConnectionString = Properties.Settings.Default.PatternConnectionString;
            try
            {
                // Same open-or-rethrow handling as the other methods.
                connection.Open();
                Console.WriteLine("Connessione a Pattern");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }

            MySqlCommand cmd;
            //parte per la ricerca dei pattern
            int count;
            /*diagonali massimo*/
            int diag = 0;
            int j;
            int i;
            // pass marks whether this table's first type-1 row has been handled; it picks which of
            // two matching rules a row gets.
            int pass = 0;
            #region match initialization
            for (j = 0; j < 42; j++)
            {
                for (i = 0; i < idro.Length; i++)///deve cominciare da 1 fare un controllo in fase di guessing..
                {
                    match[j, i] = "TT";///inizializzo tutto a TT
                }
            }
            #endregion
           
            Console.WriteLine("Computation Pattern for Loop");
            //tutto lo scorrimento tra matrice, dataset e pattern va fatto alla fine
            cmd = connection.CreateCommand();
            // Reads tables L0 through L41.
            for (count = 0; count < 42; count++)
            {
                string query = "SELECT * FROM L" + count;
                cmd.CommandText = query;
                // Counting pass to size the arrays; closed before the command runs again.
                MySqlDataReader rd = cmd.ExecuteReader();
                i = 0;

                while (rd.Read())
                {
                    i = i + 1;
                }
                rd.Close();
                MySqlDataReader reader = cmd.ExecuteReader();

                double[] fi, psi;
                string[] amino;
                int[] type;
                fi = new double[i];
                psi = new double[i];
                amino = new string[i];
                type = new int[i];
                i = 0;
                while (reader.Read())
                {
                    type[i] = Convert.ToInt16(reader[0]);
                    fi[i] = Convert.ToDouble(reader[1]);
                    psi[i] = Convert.ToDouble(reader[2]);
                    amino[i] = Convert.ToString(reader[3]);
                    i = i + 1;
                }
                reader.Close();
                // Reset for each table, so each table's first type-1 row always takes the
                // forward-only branch.
                pass = 0;
                for (int diaghedral = 0; diaghedral < fi.Length; diaghedral++)
                {
                    if (type[diaghedral] == 1)///guardo solo quando il type vale i 
                    {
                        // First type-1 row of the table: it is compared only with the step toward
                        // row d+1 and never reads row d-1, so it also works when that row is the
                        // table's first.
                        if (pass == 0)
                        {
                            pass = 1;
                            // Position 0 is included and the last position is skipped, since the
                            // test reads one_dihedral+1.
                            for (int one_dihedral = 0; one_dihedral < idro.Length - 1; one_dihedral++)
                            {
                                diag++;
                                if (fi[diaghedral] <= idro[one_dihedral] && idro[one_dihedral] <= psi[diaghedral])
                                {
                                    // Outgoing pattern step psi[d+1]-fi[d] decides the direction.
                                    // Example: a step of 0.3 accepts a profile step between 0 and
                                    // 0.3; a step of -0.3 accepts one between -0.3 and 0.
                                    if (psi[diaghedral + 1] - fi[diaghedral] > 0)
                                    {
                                        if (idro[one_dihedral + 1] - idro[one_dihedral] <= psi[diaghedral + 1] - fi[diaghedral])
                                            if (idro[one_dihedral + 1] - idro[one_dihedral] >= 0)
                                                if (match[count, one_dihedral] == "TT")
                                                {
                                                    // No check on the previous cell here, unlike later
                                                    // rows; only the "TT" rule keeps an earlier claim.
                                                    match[count, one_dihedral] = amino[diaghedral].Trim();
                                                }
                                    }
                                    else
                                    {
                                        // Outgoing step is zero or negative: the profile's next
                                        // step must lie between that step and zero.
                                        if (idro[one_dihedral + 1] - idro[one_dihedral] >= psi[diaghedral + 1] - fi[diaghedral])
                                            if (idro[one_dihedral + 1] - idro[one_dihedral] <= 0)
                                                if (match[count, one_dihedral] == "TT")
                                                {
                                                    match[count, one_dihedral] = amino[diaghedral].Trim();
                                                }
                                    }
                                }

                            }
                        }
                        else
                        {
                            // Later type-1 rows look back instead: one_dihedral starts at 1 so
                            // one_dihedral-1 is valid, and the last position can be matched since
                            // nothing ahead is read.
                            for (int one_dihedral = 1; one_dihedral < idro.Length; one_dihedral++)
                            {
                                diag++;
                                // Same closed-range test on the current value as in the other
                                // branch.
                                if (fi[diaghedral] <= idro[one_dihedral] && idro[one_dihedral] <= psi[diaghedral])
                                {
                                    if (psi[diaghedral] - fi[diaghedral - 1] > 0)
                                    {

                                        // Pattern's incoming step is positive: the profile's step
                                        // from the previous position must be at most that step and
                                        // non-negative, unless the previous cell already holds row
                                        // d-1's trimmed amino text.
                                        if (idro[one_dihedral] - idro[one_dihedral - 1] <= psi[diaghedral] - fi[diaghedral - 1])
                                            if (idro[one_dihedral] - idro[one_dihedral - 1] >= 0 || match[count, one_dihedral - 1] == amino[diaghedral - 1].Trim())
                                                if (match[count, one_dihedral] == "TT")
                                                {
                                                    match[count, one_dihedral] = amino[diaghedral].Trim();
                                                }
                                    }
                                    else
                                    {
                                        // Incoming pattern step is zero or negative: mirrored
                                        // bounds, with the same exception when the previous cell
                                        // continues the chain from row d-1.
                                        if (idro[one_dihedral] - idro[one_dihedral - 1] >= psi[diaghedral] - fi[diaghedral - 1])
                                            if (idro[one_dihedral] - idro[one_dihedral - 1] <= 0 || match[count, one_dihedral - 1] == amino[diaghedral - 1].Trim())
                                                if (match[count, one_dihedral] == "TT")
                                                {
                                                    match[count, one_dihedral] = amino[diaghedral].Trim();
                                                }
                                    }
                                }
                            }
                        }

                    }
                }
            }
            // Resets the first idro.Length entries to "O", discarding labels from any earlier
            // call.
            for (count = 0; count < idro.Length; count++)
            {
                sequenza[count] = "O";
            }
            for (count = 0; count < 42; count++)
            {
                for (j = 1; j < idro.Length - 1; j++)
                {
                    // i from 1 to 13, so runs are recognised among labels S0 to S14. Example:
                    // "S0","S1","S2" matches with i=1.
                    for (i = 1; i < 14; i++)
                    {
                        ///dal secondo al penultimo

                        if (match[count, j] == "S" + i && match[count, j - 1] == "S" + (i - 1) && match[count, j + 1] == "S" + (i + 1))
                        {
                            // Window positions become "L"; marks from all tables accumulate and
                            // are never cleared.
                            sequenza[j - 1] = "L";
                            sequenza[j] = "L";
                            sequenza[j + 1] = "L";
                        }
                    }
                }
            }
            // Reached only if no query or conversion threw.
            connection.Close();
        }
          
    }
}
