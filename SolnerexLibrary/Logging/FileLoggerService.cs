// SolnerexLibrary (written from the Scage callers): ILoggerService appending dated lines to a file.
using System;
using System.IO;

namespace SolnerexLibrary.Logging;

/// <summary>
/// Appends one line per call, "yyyy-MM-dd HH:mm:ss LEVEL message", to the given file.
/// </summary>
public class FileLoggerService : ILoggerService
{
    private readonly object _lock = new();
    private readonly string _path;

    public FileLoggerService(string path)
    {
        _path = Path.GetFullPath(path);
        var directory = Path.GetDirectoryName(_path);
        if (!string.IsNullOrEmpty(directory)) Directory.CreateDirectory(directory);
    }

    public void Debug(string? message) => Write("DEBUG", message);

    public void Info(string? message) => Write("INFO", message);

    public void Error(string? message) => Write("ERROR", message);

    private void Write(string level, string? message)
    {
        var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {level} {message}{Environment.NewLine}";
        lock (_lock)
        {
            File.AppendAllText(_path, line);
        }
    }
}
