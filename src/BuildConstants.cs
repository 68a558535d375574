/*
 * Holds fixed build information: the version string, release type, target platform, architecture,
 * distribution and a build timestamp. Everything is const or static readonly, so other code reads
 * these values without creating an instance, and changing one means rebuilding.
 */
using System;

public static class BuildConstants
{
    //PROCESS FOR NEW VERSION
    // 1. Update Version
    // 2. Check ReleaseType (only change to main if its the final release)
    // 3. Update platform on the last build (only needed for git commits, not per-commit)
    // 3a. update architecture for ^
    // 4. Update Distribution (if necessary)


    // VERSION AND BUILD DATE INFORMATION
    // Change this one entry to update all version information everywhere
    public const string version = "0.14.0.5.2";
    
    // Release type
    public const ReleaseType releaseType = ReleaseType.Main;
    
    
    /// <summary>
    /// DateTime cannot be const, so the timestamp is static readonly and built from a fixed tick
    /// count of 100-nanosecond intervals.
    /// </summary>
    public static readonly DateTime buildDate = new DateTime(638432609688623154L);

    /// <summary>
    /// None is listed first in each enum, so it is the value 0 and the default.
    /// </summary>
    public enum ReleaseType
    {
        None,
        Main
    }

    // PLATFORM INFORMATION 

    // Platform being built for
    public enum Platform
    {
        None,
        PC,
        macOS,
        Linux,
        iOS,
        Android,
        WebGL
    }

    // Architecture
    public enum Architecture
    {
        None,
        Windows_x86,
        macOS,
        Linux_x64,
        iOS,
        Android,
        WebGL
    }



    // Example: None, GamePass (Xbox Game Pass), Itch.io, EGS (Epic Game Store), Steam, GOG
    public enum Distribution
    {
        None
    }

    /// <summary>
    /// These pick one member of each enum above; compared values are fixed at compile time.
    /// </summary>
    public const Platform platform = Platform.iOS;
    public const Architecture architecture = Architecture.iOS;
    public const Distribution distribution = Distribution.None;

}
