// Replacement of the INIParser that src/NetworkConfig.cs reads net.conf with: only the calls it makes,
// handing the parsing on to the ini-parser-netstandard package.
using System.IO;
using IniParser;
using IniParser.Model;

public class INIParser
{
    IniData data;

    public void Open(string path)
    {
        data = File.Exists(path) ? new FileIniDataParser().ReadFile(path) : null;
    }

    /// <summary>
    /// A missing file, section or key gives the default.
    /// </summary>
    public string ReadValue(string section, string key, string defaultValue)
    {
        return data?[section][key] ?? defaultValue;
    }

    public int ReadValue(string section, string key, int defaultValue)
    {
        return int.TryParse(ReadValue(section, key, null), out int value) ? value : defaultValue;
    }
}
