/*
 * A case defaults to a fresh 32-hex-digit GUID as its Id and to an empty project; CaseManager
 * lists the cases and the current one, which may be null.
 */
using System;
using System.Collections.Generic;

namespace ScageBusinessLibrary.Cases;

public interface IScageCase
{
    string Id { get; set; }
    string Name { get; set; }
    IScageProject ScageProject { get; set; }
}

public class ScageCase : IScageCase
{
    public string Id { get; set; } = Guid.NewGuid().ToString("N");
    public string Name { get; set; } = "";
    public IScageProject ScageProject { get; set; } = new ScageProject();
}

public class CaseManager
{
    public List<IScageCase> Cases { get; set; } = new();
    public IScageCase? CurrentCase { get; set; }
}
