using System;

/// <summary>
/// Link between a primary and a secondary parameter. ApplyPrimary copies primary to secondary,
/// ApplySecondary the other way.
/// </summary>
public interface IBinding : IDisposable
{
    void ApplyPrimary();
    void ApplySecondary();
}
