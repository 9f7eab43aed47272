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
        Data data = Data.GetFromString("version=3;\ntable Top(string Name, int Score)\n{\nBob, 10;\nAnn;\n};\n");

        Data.Table table = data.Tables.Single();
        Assert.Equal(new[] { "Name", "Score" }, table.Columns.Select(c => c.Name));
        Assert.Equal(2, table.Rows.Count());
        IParameter parameter = data.Parameters.Single();
        Assert.Equal("version", parameter.Name);
        Assert.Equal("3", parameter.ValueAsString);
        Assert.Contains(Debug.Messages, m => m.StartsWith("Error: Data.Row - amount of properties"));
    }
}
