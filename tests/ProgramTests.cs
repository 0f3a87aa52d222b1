/*
 * Tests a command-line program end to end by starting it as a separate process, then checking its
 * exit code, its printed output and, through direct queries, rows in the pkdata table. Run and Sql
 * are shared helpers, and the del test seeds rows with Sql before it calls Run.
 */
using System.Diagnostics;
using MySql.Data.MySqlClient;
using Xunit;

public class ProgramTests
{
    // Starts the built program as a user does; fails, not hangs, when it runs past a minute.
    static (int, string) Run(string args)
    {
        var p = Process.Start(new ProcessStartInfo("dotnet", "Program.dll " + args) { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardOutput = true })!;
        // Reading the output asynchronously before waiting stops a full pipe from blocking the
        // child until the timeout.
        var output = p.StandardOutput.ReadToEndAsync();
        bool ended = p.WaitForExit(60000);
        if (!ended) p.Kill(true);
        Assert.True(ended);
        return (p.ExitCode, output.Result);
    }

    static object Sql(string sql, string id)
    {
        using var c = new MySqlConnection("server=localhost;database=pkdata;uid=vs;password=YOUR_PASSWORD");
        c.Open();
        var cmd = new MySqlCommand(sql, c);
        cmd.Parameters.AddWithValue("@id", id);
        return cmd.ExecuteScalar();
    }

    [Fact]
    public void DelRemovesThatKeyAloneAndFailsWithoutId()
    {
        // REPLACE lets reruns overwrite leftover test rows instead of failing on duplicate keys.
        Sql("REPLACE INTO pkdata VALUES (@id), ('PKtest-y')", "PKtest-x");
        Assert.Equal(200, Run("del PKtest-x").Item1);
        Assert.Equal(0L, Sql("SELECT COUNT(*) FROM pkdata WHERE ID = @id", "PKtest-x"));
        Assert.Equal(1L, Sql("SELECT COUNT(*) FROM pkdata WHERE ID = @id", "PKtest-y"));
        Assert.Equal(403 & 255, Run("del").Item1); // a Linux exit status keeps the low byte: 147
    }

    [Fact]
    public void InsPrintsANewKey()
    {
        var (code, output) = Run("ins");
        Assert.Equal(0, code);
        // Needs four numeric groups after PK, each optionally negative; for example
        // "PK12-34-56-78" matches as 12, -34, -56, -78.
        Assert.Matches("^PK(-?[0-9]+){4}$", output);
    }
}
