using System;
using UnityEngine;

/// <summary>
/// Notabook versioning for compare with webservice versions
/// </summary>
public class NotebookVersion
{
    /// <summary>
    /// Notebook identifier
    /// </summary>
    private string identifier;

    /// <summary>
    /// Notebook identifier.
    /// </summary>
    /// <value>The identifier.</value>
    public string Identifier
    {
        get { return identifier; }
        set { identifier = value; }
    }
    
    /// <summary>
    /// Version number for release builds
    /// </summary>
    private double version;

    /// <summary>
    /// Gets or sets the version number for release builds.
    /// </summary>
    /// <value>The version.</value>
    public double Version
    {
        get { return version; }
        set { version = value; }
    }

    /// <summary>
    /// Version number for testing builds  (publicly available for tryouts)
    /// </summary>
    private double versionTesting;

    /// <summary>
    /// Gets or sets the version number for testing builds.
    /// </summary>
    /// <value>The version testing.</value>
    public double VersionTesting
    {
        get { return versionTesting; }
        set { versionTesting = value; }
    }
    
    /// <summary>
    /// Version number for debuging builds  (only available for developer and testers)
    /// </summary>
    private double versionDebug;

    /// <summary>
    /// Gets or sets the version number for debuging builds.
    /// </summary>
    /// <value>The version debug.</value>
    public double VersionDebug
    {
        get { return versionDebug; }
        set { versionDebug = value; }
    }
}
