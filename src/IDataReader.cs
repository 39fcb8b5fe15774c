using System;

/// <summary>
/// A missing property leaves the ref value unchanged and does not call the setter.
/// </summary>
public interface IDataReader
{
    void ReadProperty(string name, ref string value);
    void ReadProperty(string name, ref bool value);
    void ReadProperty(string name, ref int value);
    void ReadProperty(string name, ref DateTime value);
    void ReadProperty(string name, Action<string> setter);
}
