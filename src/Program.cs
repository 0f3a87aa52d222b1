/*
 * Mints or deletes IDs in the pkdata table of a local MySQL database, chosen by the first
 * command-line argument. With "ins", Main prints an ID from GetUID, which builds a candidate and
 * retries until it matches no stored ID. With "del", it deletes the row whose ID equals the second
 * argument and reports the result through the exit code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MySql.Data.MySqlClient;

namespace ConsoleApp1
{
    class Constants
    {
        public static string Pk { get { return "PK-YOUR_KEY"; } }
        public static Guid PkGuid { get { return new Guid(Pk); } }
    }
    class Program
    {
        static string GetUID()
        {
           
            // The candidate joins up to four random signed integers in decimal, so minus signs can
            // appear; for example, 12 and -7 give "12-7".
            string u = "";
            for (ulong i = 0; i < 4; i++)
            {
                int x;//shitty encoding workaround
                x = new Random().Next(Int32.MinValue, Int32.MaxValue);
                // A draw equal to 39 is dropped, so the candidate then has fewer than four parts.
                if (!(x == 39))
                {
                    u += x;
                }
            }
            // the actual code now

            MySqlConnection myConnection = new MySqlConnection("Persist Security Info=False;server=localhost;database=pkdata;uid=vs;password=YOUR_PASSWORD");
            var myCommand = myConnection.CreateCommand();
            myCommand.CommandText = "SELECT * FROM pkdata";

            myConnection.Open();
            var reader = myCommand.ExecuteReader();
            var ids = new List<string>();
            while (reader.Read())
            {

                // Only the first column of each row is compared with the candidate.
                ids.Add(reader.GetString(0));
            }
            myConnection.Close();
            if (ids.Contains("PK" + u))
            {
                //if this triggers, somehow we forgot about a UID and we have to generate another UID to be safe.
                return GetUID();
            }
            else return "PK" + u;
        }
        static void Main()
        {
            // Index 0 is the program path, so index 1 is the first user argument; running with no
            // argument does nothing.
            if (Environment.GetCommandLineArgs().ElementAtOrDefault(1) == "ins")
            {
                // The ID is only printed here; nothing in this path adds it to the table.
                Console.Write(GetUID());
            }
            else if (Environment.GetCommandLineArgs().ElementAtOrDefault(1) == "del")
            {
                // A missing ID argument also throws inside this try, so it exits with 403 too; a
                // completed delete exits with 200.
                try
                {
                    MySqlConnection dConnection = new MySqlConnection("Persist Security Info=False;server=localhost;database=pkdata;uid=vs;password=YOUR_PASSWORD");
                    MySqlCommand dCmd = new MySqlCommand("DELETE from pkdata where ID = @id", dConnection);
                    dCmd.Parameters.AddWithValue("@id", Environment.GetCommandLineArgs()[2]);
                    dConnection.Open();
                    dCmd.ExecuteNonQuery();
                    Environment.Exit(200);
                }

                catch
                {
                    Environment.Exit(403);
                }
            }
        }
    }
}
