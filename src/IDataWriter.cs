using System;

/// <summary>
/// The Func form writes the text the getter returns.
/// </summary>
public interface IDataWriter
{
    void WriteProperty(string name, string value);
    void WriteProperty(string name, bool value);
    void WriteProperty(string name, int value);
    void WriteProperty(string name, DateTime value);
    void WriteProperty(string name, Func<string> getter);
}
