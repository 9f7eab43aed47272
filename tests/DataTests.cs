/*
 * Checks that Data reads name=value parameters and typed tables from text, logging an error for a
 * short row while still keeping it. It also checks that a table fetched from a URL sets its
 * texture row onto a UITexture, with a local HttpListener serving a table whose texture value
 * points back at the same server.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Data: tables and name=value parameters read from a text source.</summary>
public class DataTests
{
    [Fact]
    public void ReadsTablesAndParametersAndRefusesAMalformedRow()
    {
        Engine.Reset();
        // The row "Ann;" holds one value for two columns: it logs the error checked below yet
        // still counts among the two rows.
        Data data = Data.GetFromString("version=3;\ntable Top(string Name, int Score)\n{\nBob, 10;\nAnn;\n};\n");

        Data.Table table = data.Tables.Single();
        Assert.Equal(new[] { "Name", "Score" }, table.Columns.Select(c => c.Name));
        Assert.Equal(2, table.Rows.Count());
        IParameter parameter = data.Parameters.Single();
        Assert.Equal("version", parameter.Name);
        Assert.Equal("3", parameter.ValueAsString);
        Assert.Contains(Debug.Messages, m => m.StartsWith("Error: Data.Row - amount of properties"));
        Assert.Equal(new[] { "Top table", "3" }, Data.GetFromString("title=Top table;\r\nversion=3;\r\n").Parameters.Select(p => p.ValueAsString));

        // A local server answering every request with a table of one texture row at its own address.
        string url;
        // The first server is opened only to obtain a free address in url and is closed at once.
        Scenes.Server(out url).Close();
        System.Net.HttpListener server = Scenes.Server(url, "table Top(texture Picture)\n{\n" + url + "picture.png;\n};\n");
        Data.Row row = Data.GetFromUrl(url).Tables.Single().Rows.Single();
        row.Update();
        UITexture picture = new GameObject("Picture").AddComponent<UITexture>();
        row.Set(picture.gameObject);
        Assert.Equal(url + "picture.png", picture.mainTexture.name);
        server.Close();
    }
}
