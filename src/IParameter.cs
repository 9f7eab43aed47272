/// <summary>
/// Named value with typed readers; OnChange is raised on every assignment of Value.
/// </summary>
public interface IParameter
{
    event OnChangeParameterEvent OnChange;

    string Name { get; }
    object Value { get; set; }

    bool IsString { get; }
    bool IsInteger { get; }
    bool IsFloat { get; }
    bool IsBoolean { get; }

    string ValueAsString { get; }
    int ValueAsInteger { get; }
    float ValueAsFloat { get; }
    bool ValueAsBoolean { get; }
}
