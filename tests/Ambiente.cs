/*
 * Supports the tests: the static constructor copies the HCAM and BBSP settings from the test
 * configuration, NuovaCartella moves the whole process into a new empty temporary directory, and
 * Query runs SQL over MySQL and returns every row as an object array. The working directory is
 * shared by all tests, which is why parallel runs are disabled.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using MySql.Data.MySqlClient;
using Xunit;

//I programmi lavorano nella cartella corrente: i test non girano in parallelo
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    //Cartella di lavoro temporanea e accesso ai database dei test
    static class Ambiente
    {
        //Mono, senza assembly d'ingresso, non legge le impostazioni da Tests.dll.config: le copio io
        static Ambiente()
        {
            Carica(HCAM.Properties.Settings.Default, "HCAM.Properties.Settings");
            Carica(BBSP.Properties.Settings.Default, "BBSP.Properties.Settings");
        }

        static void Carica(ApplicationSettingsBase impostazioni, string sezione)
        {
            // Each setting's XML text is written by name into the settings object; a missing
            // section makes GetSection return null and the loop throw.
            ClientSettingsSection valori = (ClientSettingsSection)ConfigurationManager.GetSection("applicationSettings/" + sezione);
            foreach (SettingElement valore in valori.Settings)
                impostazioni[valore.Name] = valore.Value.ValueXml.InnerText;
        }

        public static void NuovaCartella()
        {
            string cartella = Path.Combine(Path.GetTempPath(), "hcam-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(cartella);
            Directory.SetCurrentDirectory(cartella);
        }

        public static List<object[]> Query(string connessione, string sql)
        {
            // Rows are read fully before the connection closes; statements without a result set,
            // such as the DELETE and INSERT batches, return an empty list.
            List<object[]> righe = new List<object[]>();
            using (MySqlConnection cn = new MySqlConnection(connessione))
            {
                cn.Open();
                MySqlCommand cmd = cn.CreateCommand();
                cmd.CommandText = sql;
                using (MySqlDataReader rdr = cmd.ExecuteReader())
                    while (rdr.Read())
                    {
                        object[] riga = new object[rdr.FieldCount];
                        rdr.GetValues(riga);
                        righe.Add(riga);
                    }
            }
            return righe;
        }
    }
}
